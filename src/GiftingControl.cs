/*
 * Tracks which friends the player may give stars to, spends and grants the player's giftable
 * stars, and turns received gifts into stars once the server confirms them. Friends are keyed by
 * network and social id joined with a bar. The server's list replaces the whole set, and single
 * additions add to it. Received gifts wait in _pendingGifts until processGifts sends their ids for
 * verification. Reset empties both collections.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Star gifts between friends: the stars the player may give, who the player may give to now, and
/// the gifts received, credited once the server verifies them.
/// </summary>
public class GiftingControl : MonoSingletonNoCreate<GiftingControl>
{
	private HashSet<string> _blackList = new HashSet<string>();
	private List<Dictionary<string, object>> _pendingGifts = new List<Dictionary<string, object>>();

	private static string Key(string inNetwork, string inSocialId)
	{
		// Example: Key("gc", "42") gives "gc|42", the same key whether it comes from the server
		// list or from a single addition.
		return inNetwork + "|" + inSocialId;
	}

	public void Reset()
	{
		_blackList.Clear();
		_pendingGifts.Clear();
	}

	public bool canGiftToPlayer(string inNetwork, string inSocialId)
	{
		return !_blackList.Contains(Key(inNetwork, inSocialId));
	}

	public void addToPermissionsBlackList(string inNetwork, string inSocialId)
	{
		_blackList.Add(Key(inNetwork, inSocialId));
	}

	/// <summary>
	/// The friends the server says may not be given to now ({dSiNet, dSiD} each).
	/// </summary>
	public void setGiftingPermissionsBlackList(List<object> inBlackList)
	{
		_blackList.Clear();
		foreach (object item in inBlackList)
		{
			Dictionary<string, object> entry = item as Dictionary<string, object>;
			// Entries that are not dictionaries or lack either key are skipped; duplicates
			// collapse in the set.
			if (entry != null && entry.ContainsKey("dSiNet") && entry.ContainsKey("dSiD"))
				_blackList.Add(Key(entry["dSiNet"].ToString(), entry["dSiD"].ToString()));
		}
	}

	public void sendGift(string inNetwork, string inSocialId, GiftTypes inType, int inValue)
	{
		// The balance drops before the request is sent, without waiting for any reply.
		PlayerData.instance.starGifts -= inValue;
		MonoSingletonNoCreate<NetworkControl>.instance.sendGift(inNetwork, inSocialId, (int)inType, inValue);
	}

	public void addAward(int inStarGifts)
	{
		PlayerData.instance.starGifts += inStarGifts;
		SequentialPopupItem item = new SequentialPopupItem();
		item.seqType = SequentialPopupType.StarGiftToShare;
		item.value = inStarGifts;
		MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(item);
	}

	private static string FriendName(Dictionary<string, object> inGift)
	{
		BVBuddy buddy = MonoSingleton<BuddyControl>.instance.buddyList.Find(b => inGift.ContainsKey("gFromSid") && b.socialId == inGift["gFromSid"].ToString());
		// Falls back to a localized text when the gift has no gFromSid or no buddy has that social
		// id.
		return buddy != null ? buddy.alias : LocalizationData.GetString("4549");
	}

	public void addGift(Dictionary<string, object> inGift)
	{
		_pendingGifts.Add(inGift);
	}

	/// <summary>
	/// Asks the server to verify the gifts received; each verified one gives its stars and is shown.
	/// </summary>
	public void processGifts()
	{
		if (_pendingGifts.Count == 0)
			return;

		// The pending list is copied and emptied before the request, so gifts added while it is in
		// flight wait for the next call.
		List<Dictionary<string, object>> gifts = new List<Dictionary<string, object>>(_pendingGifts);
		_pendingGifts.Clear();
		Hashtable[] toVerify = new Hashtable[gifts.Count];
		for (int i = 0; i < gifts.Count; i++)
		{
			toVerify[i] = new Hashtable();
			// Only each gift's gId is sent; the rest of the gift stays local for use when the
			// reply arrives.
			toVerify[i]["gId"] = gifts[i]["gId"];
		}

		MonoSingletonNoCreate<NetworkControl>.instance.verifyGifts(toVerify, (dataObj, binary) =>
		{
			Dictionary<string, object> reply = dataObj as Dictionary<string, object>;
			if (reply == null || !reply.ContainsKey("g"))
				return;

			List<object> verified = (List<object>)reply["g"];
			foreach (Dictionary<string, object> gift in gifts)
			{
				// Ids in the reply are compared as strings; a gift the reply does not list gives
				// nothing.
				if (!verified.Contains(gift["gId"].ToString()))
					continue;

				int stars = System.Convert.ToInt32(gift["gV"]);
				PlayerData.instance.AddStars(stars);
				SequentialPopupItem item = new SequentialPopupItem();
				item.seqType = SequentialPopupType.StarGiftFromFriend;
				item.value = stars;
				item.dialogText = LocalizationData.Format("4548", FriendName(gift), stars);
				item.saveMe = false;
				MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(item);
			}
		});
	}
}
