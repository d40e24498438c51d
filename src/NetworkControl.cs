/*
 * Builds form posts to the gateway URL for each server command and routes each reply back to its
 * caller. sendData stamps the caller's Hashtable with app, player, social and session fields,
 * moves bulky fields ("d", "dMb", "idba") into their own form parts, and serializes the rest as
 * JSON under "j", with a running query id and the command under "c". The success callback is
 * stored under that query id and the failure callback under the WWW object. WaitForRequest parses
 * the reply's '&'-joined pairs and invokes one of the two callbacks. Both callback tables are
 * created only by Reset, which InitFromSingleton calls, so Reset has to run before any send.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BVModels;
using System.Diagnostics;
using UnityEngine;

public class NetworkControl : MonoSingletonNoCreate<NetworkControl>
{
	public static int sessionId = 0;

	public string gatewayURL = string.Empty;

	public string assetBundleURL = string.Empty;

	/// <summary>
	/// Static, so it outlives Reset and any new instance; once set, every later "li" sends "isSl"
	/// false.
	/// </summary>
	private static bool _sentInitialLoginRequest;

	/// <summary>
	/// Holds only the latest ping callback. A second pingCheck before the first ends replaces it,
	/// and WaitForPingRequest clears it after one call.
	/// </summary>
	private static Action _pingCallBack;

	/// <summary>
	/// Seconds of summed frame time WaitForPingRequest waits before calling back anyway.
	/// </summary>
	private const float MAX_PING_WAIT_TIME = 2f;

	private static bool _performingPingCheck;

	private static bool _pingCheckOnlineStatus;

	/// <summary>
	/// Counts replies whose handling threw. It is incremented before the prod check, so only the
	/// first two consecutive failures force offline mode.
	/// </summary>
	private int _consecutiveServerErrors;

	public GUIDControl guidControl;

	/// <summary>
	/// Bumped for every request, pings included, and echoed back as "qId" so a reply can find its
	/// success callback.
	/// </summary>
	private int queryId;

	/// <summary>
	/// Keys are boxed ints. Hashtable compares them by value, so the reply's "qId" must be parsed
	/// to int, because the string "7" would not match 7.
	/// </summary>
	private Hashtable queryCallBack;

	/// <summary>
	/// Keyed by the request object itself, since a failed or unparsable reply may carry no usable
	/// qId.
	/// </summary>
	private Dictionary<WWW, delegateNetworkData> queryFailCallBack;

	private bool _sendingErrorMessage;

	public string userMediaURL
	{
		get
		{
			// Swaps the script name in the gateway path; a gatewayURL without "TunnelTown.php"
			// comes back unchanged.
			return gatewayURL.Replace("TunnelTown.php", "UserImageFetch.php");
		}
	}

	private void Awake()
	{
	}

	private void Start()
	{
	}

	public override void InitFromSingleton()
	{
		Reset();
	}

	/// <summary>
	/// Replaces both callback tables, so replies to requests sent before a Reset find no callback
	/// of either kind.
	/// </summary>
	public void Reset()
	{
		guidControl = new GUIDControl();
		queryCallBack = new Hashtable();
		queryFailCallBack = new Dictionary<WWW, delegateNetworkData>();
		gatewayURL = ConfControl.GatewayURL;
		assetBundleURL = ConfControl.AssetURL + "assetBundles/";
		// Gives AssetURL + "assetBundles/Android/".
		assetBundleURL += "Android/";
	}

	/// <summary>
	/// Returns at once. The outcome arrives later through callBack(replyData, body) or
	/// failCallBack(null, ""). dataObj is edited in place, so each call needs its own Hashtable. An
	/// exception while building goes to DebugManager and no callback runs.
	/// </summary>
	public void sendData(string command, Hashtable dataObj, delegateNetworkData callBack = null, delegateNetworkData failCallBack = null)
	{
		UnityEngine.Debug.Log("**^^^^^ sending " + command + " to SERVER " + gatewayURL);
		try
		{
			// Local-only players never send these five commands; the call is dropped and neither
			// callback runs.
			if (UserControl.isCurrentPlayerLocalOnly && (command == "ld" || command == "sd" || command == "bi" || command == "id" || command == "li"))
			{
				UnityEngine.Debug.LogError("BLOCK " + command + " CALL");
			}
			else if (!InternetConnectionControl.canAttemptServerCall())
			{
				UnityEngine.Debug.Log("NOT SENDING DATA because canAttemptServerCall() is false");
				// This failure callback runs synchronously, before sendData returns, unlike the
				// network failures.
				if (failCallBack != null)
				{
					failCallBack(null, string.Empty);
				}
			}
			else
			{
				WWWForm form = new WWWForm();
				// Pre-increment, so the first request carries 1 and the id stored for callBack
				// matches the one posted.
				queryId++;
				dataObj["appV"] = ConfControl.AppVersion;
				dataObj["dt"] = MonoSingletonNoCreate<PlatformManager>.instance.deviceModel;
				dataObj["dst"] = "stg";
				dataObj["idDidFA"] = "googleplay";
				// Only "vb" sends the alias of the den being viewed; all other commands send the
				// current player's alias.
				dataObj["pN"] = ((!(command == "vb")) ? UserControl.saveAliasOfCurrentPlayer : UserControl.SaveAliasOfDenBeingViewed);
				// The "d" payload must be present, or ToString throws into the catch below. It is
				// URL-escaped into form field "b" and blanked in the JSON, so it is sent only
				// once.
				if (command == "lSocAcc" || command == "sd")
				{
					if (command == "sd")
					{
						if (!MonoSingletonNoCreate<DebugManager>.instance.dontLoadFromDatabaseOrUseLocalStorage)
						{
							MonoSingletonNoCreate<BatchManagerControl>.instance.addToSettingsBatchControl(new string[1] { "0" });
						}
						// Pre-incremented shared counter, so the value sent already counts this
						// save.
						dataObj["cOs"] = ++MonoSingleton<DataStateControl>.instance.consecOnlineSaves;
					}
					form.AddField("b", WWW.EscapeURL(dataObj["d"].ToString()));
					dataObj["d"] = string.Empty;
				}
				if (dataObj.ContainsKey("idba"))
				{
					// The bytes go as a binary form part and the JSON keeps an empty string in
					// their place.
					byte[] data = dataObj["idba"] as byte[];
					form.AddBinaryData("idba", data, "imageName");
					dataObj["idba"] = string.Empty;
				}
				if (command == "sd" || command == "ap" || command == "ali" || command == "lSocAcc")
				{
					// A snapshot of level, stars, gems, experience and tutorial state rides along
					// with these four commands only.
					Hashtable playerData = new Hashtable();
					playerData["pdL"] = PlayerData.instance.level;
					playerData["pdS"] = PlayerData.instance.stars;
					playerData["pdG"] = PlayerData.instance.gems;
					playerData["pdE"] = PlayerData.instance.experience;
					playerData["pdT"] = MonoSingleton<TutorialManager>.instance.GetTutorialStateInt();
					dataObj["pdO"] = playerData;
				}
				if (command == "sde")
				{
					// Same move as "d" above: "dMb" travels escaped in "b" and is blanked in the
					// JSON.
					form.AddField("b", WWW.EscapeURL(dataObj["dMb"].ToString()));
					dataObj["dMb"] = string.Empty;
				}
				if (command == "li")
				{
					UnityEngine.Debug.Log("**** SENDING LOGIN   playerName=" + dataObj["pN"] + " nameCurrViewingPlayer=" + UserControl.SaveAliasOfDenBeingViewed + " socialid=" + UserControl.socialIdOfCurrentPlayer);
					// True only for the first "li" of the process whose alias equals the den being
					// viewed. Example: first own-den login sends true, and every login after it
					// sends false.
					if (!_sentInitialLoginRequest && dataObj["pN"] != null && (string)dataObj["pN"] == UserControl.SaveAliasOfDenBeingViewed)
					{
						dataObj["isSl"] = true;
						_sentInitialLoginRequest = true;
					}
					else
					{
						dataObj["isSl"] = false;
					}
				}
				if (UserControl.isCurrentPlayerLocalOnly)
				{
					dataObj["iLp"] = true;
					// "lSocAcc" always reports true; other commands report whether a cached save
					// file exists.
					dataObj["lpHs"] = command == "lSocAcc" || UserControl.cachedSaveFileOfCurrPlayer != null;
				}
				// The caller's "dSiNet"/"dSA" pair is added first, then the stored aliases.
				// Dictionary.Add throws on a repeated network key, which sends the whole call to
				// the catch with no request made.
				if ((UserControl.SocialAccountsAlias != null && UserControl.SocialAccountsAlias.Count > 0) || (dataObj["dSA"] != null && !string.IsNullOrEmpty(dataObj["dSA"].ToString()) && !string.IsNullOrEmpty(dataObj["dSiNet"].ToString())))
				{
					dataObj["sAUsAccAl"] = new Dictionary<string, string>();
					if (dataObj["dSA"] != null && !string.IsNullOrEmpty(dataObj["dSA"].ToString()) && !string.IsNullOrEmpty(dataObj["dSiNet"].ToString()))
					{
						(dataObj["sAUsAccAl"] as Dictionary<string, string>).Add(dataObj["dSiNet"].ToString(), dataObj["dSA"].ToString());
					}
					if (UserControl.SocialAccountsAlias != null)
					{
						foreach (KeyValuePair<string, string> item in UserControl.SocialAccountsAlias)
						{
							(dataObj["sAUsAccAl"] as Dictionary<string, string>).Add(item.Key, item.Value);
						}
					}
				}
				if (UserControl.IsVisitingBuddy && command == "vb")
				{
					// Chained assignment: both "sId" and "sNet" become "vb", and the visited
					// buddy's id and type go in "dSiD"/"dSiNet".
					dataObj["sId"] = (dataObj["sNet"] = "vb");
					dataObj["dSiD"] = UserControl.socialAccountOfPlayerBeingVisited.socialId;
					dataObj["dSiNet"] = UserControl.socialAccountOfPlayerBeingVisited.accountType;
					UnityEngine.Debug.LogWarning("*** VISITING BUDDY socialId=" + UserControl.socialAccountOfPlayerBeingVisited.socialId + "  socialAccountType=" + UserControl.socialAccountOfPlayerBeingVisited.accountType);
				}
				else
				{
					dataObj["sNet"] = UserControl.socialAccountTypeOfCurrentPlayer;
					dataObj["sId"] = UserControl.socialIdOfCurrentPlayer;
				}
				// The token and id from the social login singleton are attached only when both are
				// non-empty.
				if (MonoSingletonNoCreate<FacebookControl>.instance != null && !string.IsNullOrEmpty(MonoSingletonNoCreate<FacebookControl>.instance.auth_token) && !string.IsNullOrEmpty(MonoSingletonNoCreate<FacebookControl>.instance.socialId))
				{
					dataObj["stSAT"] = MonoSingletonNoCreate<FacebookControl>.instance.auth_token;
					dataObj["stSID"] = MonoSingletonNoCreate<FacebookControl>.instance.socialId;
				}
				if (DataStateControl.applicationClosing || DataStateControl.applicationPausing)
				{
					dataObj["cMS"] = true;
				}
				// A timestamp supplied by the caller is kept; otherwise current UTC epoch seconds
				// are used.
				if (dataObj["ts"] == null)
				{
					dataObj["ts"] = (int)EpochUtils.getNowUTCSeconds();
				}
				dataObj["numSesh"] = UserControl.numTTOpenOrResume;
				// Security tokens travel as separate form fields, outside the JSON.
				form.AddField("stS", UserControl.getSecTokenSId());
				form.AddField("stSD", UserControl.getSecTokenSDId());
				form.AddField("stST", UserControl.getSecTokenSTTId());
				form.AddField("stSTD", UserControl.getSecTokenSTTDId());
				if (callBack != null)
				{
					queryCallBack[queryId] = callBack;
				}
				// Serialized after every edit above, so blanked fields travel as empty strings in
				// "j".
				form.AddField("j", MiniJSON.Json.Serialize(dataObj));
				form.AddField("qId", queryId);
				form.AddField("c", command);
				UnityEngine.Debug.Log("qId = " + queryId);
				WWW request = new WWW(gatewayURL, form);
				// Registering after construction is enough, because the coroutine reads this table
				// only once the request has completed.
				if (failCallBack != null)
				{
					queryFailCallBack[request] = failCallBack;
				}
				StartCoroutine(WaitForRequest(request));
			}
		}
		catch (Exception handleException)
		{
			MonoSingletonNoCreate<DebugManager>.instance.handleClientException(handleException, this);
		}
	}

	/// <summary>
	/// Waits for completion. A transport error forces offline mode and calls the fail callback.
	/// Otherwise the body is parsed, a few reply keys trigger side effects, and the success
	/// callback found by "qId" runs.
	/// </summary>
	private IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			try
			{
				Hashtable reply = new Hashtable();
				// A literal '=' arrives as ":EQUALS:" and is restored after splitting. Example:
				// "qId=7&a=x:EQUALS:y" yields qId 7 and a "x=y".
				foreach (string pair in www.text.Split('&'))
				{
					string[] splitPair = pair.Split('=');
					// One malformed pair aborts the whole reply: the fail callback runs, and the
					// success callback is never called.
					if (splitPair.Length != 2)
					{
						UnityEngine.Debug.LogError("ERROR: Server response with invalid pair length: " + splitPair.Length + " pair=" + pair);
						for (int j = 0; j < splitPair.Length; j++)
						{
							UnityEngine.Debug.LogError("*** splitPair[" + j + "]=" + splitPair[j]);
						}
						if (queryFailCallBack.ContainsKey(www) && queryFailCallBack[www] != null)
						{
							queryFailCallBack[www](null, string.Empty);
							queryFailCallBack.Remove(www);
						}
						yield break;
					}
					if (splitPair[0].Contains(":EQUALS:"))
					{
						splitPair[0] = splitPair[0].Replace(":EQUALS:", "=");
					}
					if (splitPair[1].Contains(":EQUALS:"))
					{
						splitPair[1] = splitPair[1].Replace(":EQUALS:", "=");
					}
					reply[splitPair[0]] = splitPair[1];
					if (splitPair[0] == "qId")
					{
						reply[splitPair[0]] = int.Parse(reply[splitPair[0]].ToString());
					}
				}
				if (reply != null)
				{
					// Only ever sets the flag true here; it is never cleared by a reply.
					if (reply.ContainsKey("fc2cSs") && reply["fc2cSs"] != null && reply["fc2cSs"].ToString() == "true")
					{
						MonoSingleton<DataStateControl>.instance.forceChooseServerState = true;
					}
					// Non-empty "cM" lists are queued and parsed at once.
					if (reply.ContainsKey("cM") && reply["cM"] != null)
					{
						object message = MiniJSON.Json.Deserialize(reply["cM"].ToString());
						if (message is List<object> && (message as List<object>).Count > 0)
						{
							MonoSingletonNoCreate<ServerMessagesControl>.instance.queueClientMessages(message as List<object>);
							MonoSingletonNoCreate<ServerMessagesControl>.instance.RequestParseMessages(null, true);
						}
					}
					// Social identities are applied only while viewing the player's own den.
					if (UserControl.IsMyDen && reply.ContainsKey("idSAccs") && reply["idSAccs"] != null)
					{
						object identities = MiniJSON.Json.Deserialize(reply["idSAccs"].ToString());
						if (identities is List<object>)
						{
							UserControl.ProcessServerSocialIdentities(identities as List<object>);
						}
					}
				}
				// A reply without "qId" makes this lookup throw on the null key, which takes the
				// error path below.
				if (queryCallBack[reply["qId"]] != null)
				{
					object replyData = null;
					// With "j" present the callback gets its deserialized JSON; otherwise it gets
					// the whole pair table.
					if (reply["j"] != null)
					{
						replyData = MiniJSON.Json.Deserialize(reply["j"].ToString());
					}
					else
					{
						replyData = reply;
					}
					string body = string.Empty;
					if (reply["b"] != null)
					{
						body = reply["b"].ToString();
					}
					(queryCallBack[reply["qId"]] as delegateNetworkData)(replyData, body);
					queryCallBack.Remove(reply["qId"]);
					// Dropped after success so the fail callback can never also fire for this
					// request.
					if (queryFailCallBack.ContainsKey(www) && queryFailCallBack[www] != null)
					{
						queryFailCallBack.Remove(www);
					}
					_sendingErrorMessage = false;
				}
			}
			catch (Exception ex)
			{
				// Any throw above lands here, including one from the success callback itself, so
				// the fail callback can run after a success callback.
				_consecutiveServerErrors++;
				string errorText = "SERVER ERROR!!!!! consecutive:" + _consecutiveServerErrors + " most likely a 500 : " + ex.Message;
				UnityEngine.Debug.Log(errorText);
				UnityEngine.Debug.Log("Stack Trace: " + ex.StackTrace);
				UnityEngine.Debug.LogError(errorText);
				// Prod may switch offline silently; other environments show a popup instead, if
				// popups are enabled.
				if (ConfControl.Environment == "prod")
				{
					if (MonoSingletonNoCreate<DebugManager>.instance.showServerErrorPopups && _consecutiveServerErrors < 3)
					{
						InternetConnectionControl.forceOfflineMode();
					}
				}
				else if (MonoSingletonNoCreate<DebugManager>.instance.showServerErrorPopups)
				{
					string dialogText = "Server Error:" + ex.Message;
					// Names the methods in stack frames 1 to 3 of the current call, for the dialog
					// text.
					StackFrame stackFrame = new StackFrame(1);
					System.Reflection.MethodBase method = stackFrame.GetMethod();
					StackFrame stackFrame2 = new StackFrame(2);
					System.Reflection.MethodBase method2 = stackFrame2.GetMethod();
					StackFrame stackFrame3 = new StackFrame(3);
					System.Reflection.MethodBase method3 = stackFrame3.GetMethod();
					dialogText += ",\r\n STACK TRACE:";
					if (method != null)
					{
						dialogText = dialogText + ",\r\nFrame1:" + method.DeclaringType.ToString() + ":" + method.ToString();
					}
					if (method2 != null)
					{
						dialogText = dialogText + ",\r\nFrame2:" + method2.DeclaringType.ToString() + ":" + method2.ToString();
					}
					if (method3 != null)
					{
						dialogText = dialogText + ",\r\n,\r\nFrame3:" + method3.DeclaringType.ToString() + ":" + method3.ToString();
					}
					if (ex != null && ex.Message != null)
					{
						dialogText = dialogText + ",\r\n\r\n Error : " + ex.Message + " ,\r\n StackTrace: " + ex.ToString();
					}
					if (ex.Source != null)
					{
						dialogText = dialogText + " ,\r\n Source : " + ex.Source.ToString();
					}
					Popup_Error_Dialog errorDialog = (Popup_Error_Dialog)HUDManager.instance.GetPopupPrefabWithName("Error_Dialog");
					errorDialog.dialogText = dialogText;
					HUDManager.instance.ShowPopup("Error_Dialog", false, false);
					errorDialog.dialogText = dialogText.Replace("\\", " \\");
				}
				if (queryFailCallBack.ContainsKey(www) && queryFailCallBack[www] != null)
				{
					queryFailCallBack[www](null, string.Empty);
					queryFailCallBack.Remove(www);
				}
			}
			yield break;
		}
		// Transport failure: the client is forced offline before the fail callback runs.
		InternetConnectionControl.forceOfflineMode();
		UnityEngine.Debug.Log("WWW Error (so forcing offline): " + www.error);
		if (queryFailCallBack.ContainsKey(www) && queryFailCallBack[www] != null)
		{
			queryFailCallBack[www](null, string.Empty);
			queryFailCallBack.Remove(www);
		}
	}

	/// <summary>
	/// Calls the ping callback when the request finishes, reports an error, or runs past
	/// MAX_PING_WAIT_TIME. The callback gets no result either way.
	/// </summary>
	private IEnumerator WaitForPingRequest(WWW www)
	{
		float pingElapsedTime = 0f;
		// A request already done skips the loop, and the callback runs synchronously inside
		// StartCoroutine.
		if (!www.isDone)
		{
			while (true)
			{
				pingElapsedTime += Time.deltaTime;
				if (!string.IsNullOrEmpty(www.error))
				{
					break;
				}
				if (pingElapsedTime > MAX_PING_WAIT_TIME)
				{
					break;
				}
				if (www.isDone)
				{
					break;
				}
				// Time is summed once per frame from Time.deltaTime, so a stalled frame counts
				// fully.
				yield return new WaitForEndOfFrame();
			}
		}
		if (_pingCallBack != null)
		{
			_pingCallBack();
			_pingCallBack = null;
		}
	}

	/// <summary>
	/// Posts "pi" directly, bypassing sendData: no blocking checks, no token fields, no reply
	/// parsing, though it still consumes a query id.
	/// </summary>
	public void pingCheck(Action callBack)
	{
		_pingCallBack = callBack;
		Hashtable dataObj = new Hashtable();
		dataObj["appV"] = ConfControl.AppVersion;
		WWWForm form = new WWWForm();
		queryId++;
		form.AddField("j", MiniJSON.Json.Serialize(dataObj));
		form.AddField("qId", queryId);
		form.AddField("c", "pi");
		WWW www = new WWW(gatewayURL, form);
		UnityEngine.Debug.LogError("*****^ pingCheck www.isDone=" + www.isDone);
		StartCoroutine(WaitForPingRequest(www));
	}

	/// <summary>
	/// Normally queues [now seconds, stateId, text] on the batch control and sends nothing. Only
	/// with dontLoadFromDatabaseOrUseLocalStorage set does it send "sd" itself, and then "gSid" is
	/// always 1 whatever stateId is.
	/// </summary>
	public void saveGlobalState(string key, GlobalState globalState, int stateId)
	{
		string text = SerializerUtil.serializeGlobalState(globalState);
		if (!MonoSingletonNoCreate<DebugManager>.instance.dontLoadFromDatabaseOrUseLocalStorage)
		{
			string[] globalStateElement = new string[3]
			{
				EpochUtils.getNowUTCSeconds().ToString(),
				stateId.ToString(),
				text
			};
			MonoSingletonNoCreate<BatchManagerControl>.instance.addToGlobalStateBatchControl(globalStateElement);
			return;
		}
		Hashtable dataObj = new Hashtable();
		if (!MonoSingletonNoCreate<DebugManager>.instance.dontProcessLocalData)
		{
			text = skCollisionDetectors.LocalState.Process(text, UserControl.SaveAliasOfDenBeingViewed);
		}
		dataObj["d"] = text;
		dataObj["k"] = key;
		dataObj["gSid"] = 1;
		sendData("sd", dataObj);
	}

	public void login(delegateNetworkData callBack = null, delegateNetworkData failCallBack = null)
	{
		Hashtable dataObj = new Hashtable();
		// Viewing another den sends "vb", which picks that den's alias and the visited buddy's
		// social fields in sendData.
		sendData((!UserControl.IsMyDen) ? "vb" : "li", dataObj, callBack, failCallBack);
	}

	public void anonymousLogin(delegateNetworkData callBack = null, delegateNetworkData failCallBack = null)
	{
		UnityEngine.Debug.Log("*** send anonymous login");
		Hashtable dataObj = new Hashtable();
		sendData("ali", dataObj, callBack, failCallBack);
	}

	public void createAccount(delegateNetworkData callBack = null, delegateNetworkData failCallBack = null)
	{
		UnityEngine.Debug.Log("*** CREATE ACCOUNT()");
		Hashtable dataObj = new Hashtable();
		sendData("ca", dataObj, callBack, failCallBack);
	}

	public void anonymousPing(delegateNetworkData callBack = null, delegateNetworkData failCallBack = null)
	{
		Hashtable dataObj = new Hashtable();
		sendData("ap", dataObj, callBack, failCallBack);
	}

	/// <summary>
	/// The batched global state's "data" becomes "d", which sendData moves into form field "b". The
	/// socialId is processed and then URL-escaped.
	/// </summary>
	public void linkAccountToSocial(string socialAccountType, string socialId, string socialAlias, delegateNetworkData callBack = null, delegateNetworkData failCallBack = null)
	{
		UnityEngine.Debug.Log("** linkAccountToSocial()  socialNetwork=" + socialAccountType + "socialId=" + socialId + " socialAlias=" + socialAlias);
		Hashtable dataObj = MonoSingletonNoCreate<BatchManagerControl>.instance.globalStateBatchControl.getDataObject();
		Hashtable linkData = new Hashtable();
		linkData["d"] = dataObj["data"];
		linkData["dSiNet"] = socialAccountType;
		linkData["dSiD"] = WWW.EscapeURL(skCollisionDetectors.ServerData.Process(socialId));
		linkData["dSA"] = socialAlias;
		sendData("lSocAcc", linkData, callBack, failCallBack);
	}

	public void doesSocialAccountExist(string socialAccountType, string socialId, delegateNetworkData callBack = null, delegateNetworkData failCallBack = null)
	{
		UnityEngine.Debug.Log(" doesSocialAccountExist() " + socialAccountType + " " + socialId);
		Hashtable dataObj = new Hashtable();
		dataObj["dSiNet"] = socialAccountType;
		dataObj["dSiD"] = WWW.EscapeURL(skCollisionDetectors.ServerData.Process(socialId));
		sendData("dsAe", dataObj, callBack, failCallBack);
	}

	public void resetData(delegateNetworkData callBack = null, string resetType = "")
	{
		Hashtable dataObj = new Hashtable();
		dataObj[resetType] = true;
		sendData("rp", dataObj, callBack);
	}

	public void unlinkSocialAccount(string socialAccountType, string socialId, delegateNetworkData callBack = null, delegateNetworkData failCallBack = null)
	{
		Hashtable dataObj = new Hashtable();
		dataObj["dSiNet"] = socialAccountType;
		dataObj["dSiD"] = WWW.EscapeURL(skCollisionDetectors.ServerData.Process(socialId));
		sendData("unLkS", dataObj, callBack, failCallBack);
	}

	public void sendIAPTransactionReceipt(string productIdentifier, string transactionIdentifier, string base64EncodedTransactionReceipt, delegateNetworkData callBack = null)
	{
		Hashtable hashtable = new Hashtable();
		hashtable["iapPd"] = productIdentifier;
		hashtable["iapTid"] = transactionIdentifier;
		hashtable["iapR"] = base64EncodedTransactionReceipt;
		hashtable["iapS"] = true;
		// Local-only players send "aCr", others "cr"; no fail callback is passed.
		sendData((!UserControl.isCurrentPlayerLocalOnly) ? "cr" : "aCr", hashtable, callBack);
	}

	public void sendIAPTransactionReceiptFromUnibill(string productIdentifier, string transactionReceipt, delegateNetworkData callBack = null, string userId = null)
	{
		// A null receipt returns without a request or callback.
		if (transactionReceipt == null)
		{
			return;
		}
		Hashtable hashtable = new Hashtable();
		hashtable["iapPd"] = productIdentifier;
		hashtable["iapR"] = transactionReceipt;
		hashtable["iapS"] = true;
		sendData((!UserControl.isCurrentPlayerLocalOnly) ? "cr" : "aCr", hashtable, callBack);
	}

	/// <summary>
	/// One entry per buddy with its network and id. "bi" is among the commands sendData drops for
	/// local-only players.
	/// </summary>
	public void loadBuddyData(List<BVBuddy> buddyList, bool isFirstBuddyRequest, delegateNetworkData callBack = null, delegateNetworkData failCallBack = null)
	{
		Hashtable dataObj = new Hashtable();
		List<Hashtable> buddyEntries = new List<Hashtable>();
		foreach (BVBuddy buddy in buddyList)
		{
			Hashtable buddyEntry = new Hashtable();
			buddyEntry["dSiNet"] = buddy.socialAccountType;
			buddyEntry["dSiD"] = buddy.socialId;
			buddyEntries.Add(buddyEntry);
		}
		dataObj["bud"] = buddyEntries;
		if (isFirstBuddyRequest)
		{
			dataObj["cMS"] = true;
		}
		sendData("bi", dataObj, callBack, failCallBack);
	}

	public void addActionLog(string entry)
	{
		// Only queued on the metrics batch; nothing is sent from here.
		if (!MonoSingletonNoCreate<DebugManager>.instance.dontLogMetrics)
		{
			MonoSingletonNoCreate<BatchManagerControl>.instance.addToMetricsBatchControl(entry);
		}
	}

	public void sendGift(string toNetwork, string toSocialId, int giftType, int value, delegateNetworkData callBack = null)
	{
		Hashtable dataObj = new Hashtable();
		dataObj["gToNet"] = toNetwork;
		dataObj["gToSid"] = toSocialId;
		dataObj["gT"] = giftType;
		dataObj["gV"] = value;
		sendData("sg", dataObj, callBack);
	}

	public void reloadAssetBundles(delegateNetworkData callBack = null, delegateNetworkData failCallBack = null)
	{
		Hashtable dataObj = new Hashtable();
		sendData("reAs", dataObj, callBack, failCallBack);
	}

	public void verifyGifts(Hashtable[] gifts, delegateNetworkData callBack = null, delegateNetworkData failCallBack = null)
	{
		Hashtable dataObj = new Hashtable();
		dataObj["g"] = gifts;
		sendData("vg", dataObj, callBack, failCallBack);
	}

	public void getScreenshotAwardStatus(delegateNetworkData callBack = null, delegateNetworkData failCallBack = null)
	{
		Hashtable dataObj = new Hashtable();
		sendData("sSsS", dataObj, callBack, failCallBack);
	}

	public void getScreenshotAward(delegateNetworkData callBack = null, delegateNetworkData failCallBack = null)
	{
		Hashtable dataObj = new Hashtable();
		sendData("sSsA", dataObj, callBack, failCallBack);
	}

	/// <summary>
	/// Sends two separate "sde" requests, plain logs then stack traces, each concatenated with no
	/// separator.
	/// </summary>
	public void sendDebugLogToDevs()
	{
		Hashtable dataObj = new Hashtable();
		string text = string.Empty;
		foreach (string log in MonoSingletonNoCreate<DebugManager>.instance.logs)
		{
			text += log;
		}
		dataObj["dMb"] = text;
		dataObj["dMt"] = "LOGS";
		sendData("sde", dataObj);
		dataObj = new Hashtable();
		text = string.Empty;
		foreach (string logsWithStackTrace in MonoSingletonNoCreate<DebugManager>.instance.logsWithStackTraces)
		{
			text += logsWithStackTrace;
		}
		dataObj["dMb"] = text;
		dataObj["dMt"] = "STACK TRACES";
		sendData("sde", dataObj);
	}
}
