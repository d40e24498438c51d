/*
 * Holds, in static fields, who is playing: the player's id, social id and network, save alias, and
 * social accounts by network, plus whose den is being viewed. SetCurrentUserDataFromSaveFile loads
 * these from a save, while ClearAllUserData and SwitchFromSocialToLocalOnlyAccount reset them.
 * ProcessServerSocialIdentities replaces the accounts with the server's list. The getSecToken
 * methods turn the current ids and a per-device id into tokens through ServerData and
 * SocialTTIdentity.
 */
using System;
using System.Collections.Generic;
using BVModels;
using skCollisionDetectors;
using UnityEngine;

/// <summary>
/// Who is playing: the current player's ids, save alias and social accounts, and whose den is being
/// viewed.
/// </summary>
public static class UserControl
{
	private static string _bvIdOfCurrentPlayer = string.Empty;

	public static string socialIdOfCurrentPlayer = string.Empty;
	public static string socialAccountTypeOfCurrentPlayer = string.Empty;
	public static string saveAliasOfCurrentPlayer = string.Empty;
	public static string bvIdOfUserWhoIsVisitingBuddy = string.Empty;
	public static SocialAccount socialAccountOfPlayerBeingVisited = new SocialAccount();
	public static bool isLoadingExistingSocialAccountFromServer;
	public static GlobalStateSaveData cachedSaveFileOfCurrPlayer;
	public static int numTTOpenOrResume;

	// The current player's social accounts by network.
	private static Dictionary<string, SocialAccount> _socialAccounts = new Dictionary<string, SocialAccount>();

	public static string bvIdOfCurrentPlayer
	{
		get { return _bvIdOfCurrentPlayer; }
		set
		{
			_bvIdOfCurrentPlayer = value;
			// Every assignment also sets URIObj.playerBVIdentifier, so clearing or switching the
			// player through this setter keeps both in step.
			URIObj.playerBVIdentifier = value;
		}
	}

	public static bool IsVisitingBuddy
	{
		// Visiting depends only on a non-empty social id on the visited account;
		// bvIdOfUserWhoIsVisitingBuddy plays no part. A null account, or one with an empty id,
		// means the player's own den.
		get { return socialAccountOfPlayerBeingVisited != null && !string.IsNullOrEmpty(socialAccountOfPlayerBeingVisited.socialId); }
	}

	public static bool IsMyDen
	{
		get { return !IsVisitingBuddy; }
	}

	public static string SaveAliasOfDenBeingViewed
	{
		get { return IsVisitingBuddy ? socialAccountOfPlayerBeingVisited.userName : saveAliasOfCurrentPlayer; }
	}

	/// <summary>
	/// A player with no social account plays on this device only.
	/// </summary>
	public static bool isCurrentPlayerLocalOnly
	{
		// Either a stored account or a social id makes the player non-local.
		get { return _socialAccounts.Count == 0 && string.IsNullOrEmpty(socialIdOfCurrentPlayer); }
	}

	public static Dictionary<string, SocialAccount> socialAccounts
	{
		// The live dictionary is returned, so callers' changes alter the player's accounts. The
		// reset methods replace the field rather than clear it, so a reference held from before a
		// reset no longer reflects the player's accounts.
		get { return _socialAccounts; }
	}

	public static Dictionary<string, string> SocialAccountsAlias
	{
		get
		{
			// A fresh copy is built on each call, mapping each network to its user name.
			Dictionary<string, string> aliases = new Dictionary<string, string>();
			foreach (KeyValuePair<string, SocialAccount> pair in _socialAccounts)
				aliases[pair.Key] = pair.Value.userName;
			return aliases;
		}
	}

	public static void SetCurrentUserDataFromSaveFile(GlobalStateSaveData inSave)
	{
		GlobalState state = inSave.globalState;
		cachedSaveFileOfCurrPlayer = inSave;
		bvIdOfCurrentPlayer = state.bvId;
		// A null alias or social id becomes an empty string.
		saveAliasOfCurrentPlayer = state.saveAlias ?? string.Empty;
		socialIdOfCurrentPlayer = state.socialId ?? string.Empty;
		socialAccountTypeOfCurrentPlayer = string.Empty;
		// The dictionary is copied, so later additions here don't change the save's own
		// dictionary, though the SocialAccount objects are shared. A null dictionary gives an
		// empty one.
		_socialAccounts = new Dictionary<string, SocialAccount>(state.socialAccounts ?? new Dictionary<string, SocialAccount>());

		foreach (KeyValuePair<string, SocialAccount> pair in _socialAccounts)
		{
			// The current network is the key whose account id matches the social id. With several
			// matches the last one enumerated wins, and with none it stays empty.
			if (pair.Value.socialId == socialIdOfCurrentPlayer)
				socialAccountTypeOfCurrentPlayer = pair.Key;
		}
	}

	public static void ClearAllUserData()
	{
		bvIdOfCurrentPlayer = string.Empty;
		socialIdOfCurrentPlayer = string.Empty;
		socialAccountTypeOfCurrentPlayer = string.Empty;
		saveAliasOfCurrentPlayer = string.Empty;
		cachedSaveFileOfCurrPlayer = null;
		// socialAccountOfPlayerBeingVisited and bvIdOfUserWhoIsVisitingBuddy are left as they are.
		isLoadingExistingSocialAccountFromServer = false;
		_socialAccounts = new Dictionary<string, SocialAccount>();
	}

	public static bool VerifySocialAccount(string inAccountType, string inSocialId = null)
	{
		SocialAccount account = GetSocialAccountByType(inAccountType);
		// A null inSocialId only checks that the network is linked; otherwise the stored id must
		// equal inSocialId.
		return account != null && (inSocialId == null || account.socialId == inSocialId);
	}

	public static SocialAccount GetSocialAccountByType(string inAccountType)
	{
		SocialAccount account;
		return _socialAccounts.TryGetValue(inAccountType, out account) ? account : null;
	}

	public static string GetSocialAccountAliasByType(string inAccountType)
	{
		SocialAccount account = GetSocialAccountByType(inAccountType);
		return account != null ? account.userName : string.Empty;
	}

	public static void UpdateAliasOfSocialAccount(string inAccountType, string inAlias, string inSocialId)
	{
		SocialAccount account = GetSocialAccountByType(inAccountType);
		// The alias changes only when the stored id matches, so a reply for a different account is
		// ignored.
		if (account != null && account.socialId == inSocialId)
			account.userName = inAlias;
	}

	/// <summary>
	/// The server turned the player into a local-only account with a new id.
	/// </summary>
	public static void SwitchFromSocialToLocalOnlyAccount(string inNewBvId)
	{
		bvIdOfCurrentPlayer = inNewBvId;
		socialIdOfCurrentPlayer = string.Empty;
		socialAccountTypeOfCurrentPlayer = string.Empty;
		// saveAliasOfCurrentPlayer and cachedSaveFileOfCurrPlayer are kept.
		_socialAccounts = new Dictionary<string, SocialAccount>();
	}

	/// <summary>
	/// The social accounts the server knows for the player (dSiNet, dSiD, dSA) replace the local ones.
	/// </summary>
	public static void ProcessServerSocialIdentities(List<object> inIdentities)
	{
		Dictionary<string, SocialAccount> accounts = new Dictionary<string, SocialAccount>();
		foreach (object item in inIdentities)
		{
			Dictionary<string, object> identity = item as Dictionary<string, object>;
			// Entries that are not string-keyed dictionaries, or that lack a network or an id, are
			// skipped. A missing or null dSA gives an empty alias, and a later entry for the same
			// network replaces an earlier one.
			if (identity == null || !identity.ContainsKey("dSiNet") || !identity.ContainsKey("dSiD"))
				continue;

			string accountType = identity["dSiNet"].ToString();
			string alias = identity.ContainsKey("dSA") && identity["dSA"] != null ? identity["dSA"].ToString() : string.Empty;
			accounts[accountType] = new SocialAccount(accountType, identity["dSiD"].ToString(), alias);
		}
		// The whole set is replaced, so a network missing from the server's list is dropped
		// locally; the current social id is left unchanged.
		_socialAccounts = accounts;
	}

	public static string getSecTokenSId()
	{
		// Each token passes its input to ServerData.Process or SocialTTIdentity.Process; the SDId
		// and STTDId tokens use the device id.
		return ServerData.Process(socialIdOfCurrentPlayer);
	}

	public static string getSecTokenSDId()
	{
		return ServerData.Process(GetDeviceId());
	}

	public static string getSecTokenSTTId()
	{
		Dictionary<string, string> identity = new Dictionary<string, string>();
		// The STT tokens carry the player id under ConstantDef.BV_ID, and the device variant adds
		// deviceId.
		identity[ConstantDef.BV_ID] = bvIdOfCurrentPlayer;
		return SocialTTIdentity.Process(identity);
	}

	public static string getSecTokenSTTDId()
	{
		Dictionary<string, string> identity = new Dictionary<string, string>();
		identity[ConstantDef.BV_ID] = bvIdOfCurrentPlayer;
		identity["deviceId"] = GetDeviceId();
		return SocialTTIdentity.Process(identity);
	}

	/// <summary>
	/// An id made once for this device and kept in its preferences.
	/// </summary>
	private static string GetDeviceId()
	{
		// A GUID in format N (32 hex digits) is stored the first time and returned on every later
		// call until the preferences are cleared.
		if (!PlayerPrefs.HasKey("DeviceId"))
			PlayerPrefs.SetString("DeviceId", Guid.NewGuid().ToString("N"));
		return PlayerPrefs.GetString("DeviceId");
	}
}
