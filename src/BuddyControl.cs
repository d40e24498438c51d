/*
 * Holds the player's friends and keeps them in step with the server. Assigning a new network list
 * replaces only the "fb" entries, caches their id and alias on FacebookControl, and asks the
 * server about every friend at once. After SetBuddyIntervals, the same request repeats every
 * BI_EXPIRE_TIME. Replies are matched back to friends and the popup UI is redrawn.
 */
using System.Collections;
using System.Collections.Generic;
using BVModels;
using UnityEngine;

/// <summary>
/// The player's friends: the social network's list, with what the server knows of their games
/// ("bi"), refreshed on intervals.
/// </summary>
public class BuddyControl : MonoSingleton<BuddyControl>
{
	public static int SOCIAL_PROFILE_IMAGES_DISABLED = 0;
	public static int FULL_LIST_EXPIRE_TIME = 24 * 60 * 60;
	/// <summary>
	/// 60 * 60 = 3600, the period that SetBuddyIntervals registers for RefreshBuddyInfo.
	/// </summary>
	public static int BI_EXPIRE_TIME = 60 * 60;

	public Texture defImage;
	public List<BVBuddy> buddyList = new List<BVBuddy>();

	/// <summary>
	/// A new friend list from the network: kept as the friends, cached for offline use, and sent to
	/// the server for their games.
	/// </summary>
	public List<FacebookPlayerObj> facebookBuddies
	{
		set
		{
			// Only entries of type "fb" are dropped, so friends from other account types stay in
			// the list beside the new ones.
			buddyList.RemoveAll(b => b.socialAccountType == "fb");
			List<CachedSocialBuddy> cache = new List<CachedSocialBuddy>();
			foreach (FacebookPlayerObj player in value)
			{
				buddyList.Add(new BVBuddy(player));
				cache.Add(new CachedSocialBuddy { socialAccountType = "fb", socialId = player.socialId, alias = player.alias });
			}
			if (MonoSingletonNoCreate<FacebookControl>.instance != null)
				MonoSingletonNoCreate<FacebookControl>.instance.cachedBuddyList = cache;
			RequestBuddyInfo(true);
		}
	}

	public void PurgeFacebookCacheList()
	{
		buddyList.RemoveAll(b => b.socialAccountType == "fb");
	}

	public void SetBuddyIntervals()
	{
		IntervalControl.registerTimeCallBack(RefreshBuddyInfo, BI_EXPIRE_TIME, false);
	}

	private void RefreshBuddyInfo(float inElapsed)
	{
		RequestBuddyInfo(false);
	}

	private void RequestBuddyInfo(bool inFirstRequest)
	{
		// With zero friends or no NetworkControl instance, no request is made and OnBuddyInfo
		// never runs.
		if (buddyList.Count == 0 || MonoSingletonNoCreate<NetworkControl>.instance == null)
			return;
		MonoSingletonNoCreate<NetworkControl>.instance.loadBuddyData(buddyList, inFirstRequest, OnBuddyInfo);
	}

	private void OnBuddyInfo(object inDataObj, string inBinary)
	{
		Dictionary<string, object> reply = inDataObj as Dictionary<string, object>;
		if (reply == null || !reply.ContainsKey("bud"))
			return;

		foreach (object item in (List<object>)reply["bud"])
		{
			Dictionary<string, object> info = (Dictionary<string, object>)item;
			// A reply entry must match both the network ("dSiNet") and the social id ("dSiD").
			// Entries for friends not in the list are skipped.
			BVBuddy buddy = buddyList.Find(b => b.socialAccountType == info["dSiNet"].ToString() && b.socialId == info["dSiD"].ToString());
			if (buddy == null)
				continue;

			buddy.hasBVille = (bool)info["hasBV"];
			buddy.level = System.Convert.ToInt32(info["lvl"]);
			// A null "pN" becomes an empty string, so saveAlias is never null after a reply.
			buddy.saveAlias = info["pN"] != null ? info["pN"].ToString() : string.Empty;
		}
		SocialControl.RefreshBuddyListPopupUI();
	}
}
