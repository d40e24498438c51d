/*
 * Collects messages sent by the server (dictionaries keyed by short codes) and applies each one to
 * the matching game system, such as gifts, the daily bonus, runtime settings, URLs and asset
 * bundle checks. queueClientMessages stores the messages, and they are parsed only when
 * RequestParseMessages starts a pass. That pass runs at once, or after a 2.5-second delay once the
 * game is fully loaded. While a pass runs, the processing flag sends newly queued messages into a
 * pending list, which a follow-up pass then parses. When nothing remains, every callback
 * registered through RequestParseMessages runs once and the flag is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerMessagesControl : MonoSingletonNoCreate<ServerMessagesControl> {
	/// <summary>
	/// When true, the support URL taken from a support message gets "/hc/" appended.
	/// </summary>
	public bool useHelpCenter = false;	

  /// <summary>
  /// Messages waiting for the next parse pass; after each pass the list is replaced with a new one
  /// rather than cleared.
  /// </summary>
  private List<object> _clientMessages;
  /// <summary>
  /// Messages that arrived while processing was true; they move into _clientMessages when the
  /// current pass finishes, so the list being iterated is never changed mid-loop.
  /// </summary>
  private List<object> _pendingMessagesFromLock;

	private bool processing = false;	// This keeps a waiting popup from stacking on do processController() calls (since it is potentially very delayed now).
	/// <summary>
	/// Set by a new-client message that carries fR; once it is set, later new-client messages are
	/// ignored until Reset.
	/// </summary>
	private bool waitingForInput = false;	//just the new game message for now
	
	/// <summary>
	/// Callbacks to run once the queue is fully drained; RequestParseMessages creates the list
	/// lazily, and it is swapped for a new list after the callbacks run.
	/// </summary>
	private List<Action> _processCallBacks;
	/// <summary>
	/// Static, so other code can read it without the instance; it is set when a new-client message
	/// with reason ncA is handled.
	/// </summary>
	public static bool newClientAvailable = false;
	
	
	
	/// <summary>
	/// Runs Reset when the singleton is set up, so both message lists exist before the first queue
	/// call.
	/// </summary>
	public override void InitFromSingleton() {
		Reset();
	}
  
  /// <summary>
  /// Clears the flags and replaces both message lists; _processCallBacks is left as it is.
  /// </summary>
  public void Reset() {
		newClientAvailable = false;
		processing = false;
		waitingForInput = false;
    _clientMessages = new List<object>();
    _pendingMessagesFromLock = new List<object>();
  }
  
  /// <summary>
  /// Adds messages to the live queue or, during a pass, to the pending list. It never starts a pass
  /// itself, so RequestParseMessages must follow. Each element must be a Dictionary&lt;string,
  /// object&gt; or null, as the foreach cast requires, and an empty list is ignored.
  /// </summary>
  public void queueClientMessages(List<object> newMessages) {
    if(newMessages.Count > 0) {
      if(!processing) {
        foreach(Dictionary<string, object> msg in newMessages) {
          _clientMessages.Add(msg);
        }
      }
		  else {
        foreach(Dictionary<string, object> msg in newMessages) {
          _pendingMessagesFromLock.Add(msg);
        }
      }
    }
  }
  
  /// <summary>
  /// Registers callBack and starts a pass if none is running; if a pass is already running, only
  /// the callback is added, and it runs when that pass drains the queue.
  /// </summary>
  public void RequestParseMessages(Action callBack=null, bool delay=true) {
		if(_processCallBacks == null) {
			_processCallBacks = new List<Action>();
		}
    if(callBack != null ) {
			// Delegate equality compares target and method, so the same handler on the same object
			// is registered only once per pass.
			if(!_processCallBacks.Contains(callBack)) {
				_processCallBacks.Add(callBack);
			}
    }
		if(!processing) {
			processing = true;
			// The delay applies only once the game is fully loaded; during loading, or with delay
			// false, parsing runs synchronously inside this call.
			if(delay && SceneControl.gameFullyLoaded) {
				StartCoroutine(delayProcess());
			} else {
				parseServerMessages();
			}
		}
  }
  
  private IEnumerator delayProcess() {
    yield return new WaitForSeconds(2.5f);
    parseServerMessages();
  }
  
  private void parseServerMessages() {
		// Each message is handled inside its own try, so a malformed message is logged and the
		// loop moves on to the next one.
		if(_clientMessages != null && _clientMessages.Count > 0) {
    foreach(Dictionary<string, object> obj in _clientMessages) {
      try {
        if(obj != null && obj.ContainsKey("cMt") && obj["cMt"] != null) {
          // cMt holds the message type as a number or a numeric string; messages typed -1 are
          // skipped.
          int typeCol = int.Parse(obj["cMt"].ToString());
          if(typeCol == -1) continue;
          
          switch((ClientMessageTypeEnum)typeCol) {
						case ClientMessageTypeEnum.MESSAGE_TYPE_GEM_BONUS:
							MonoSingleton<GemSpawner>.instance.gemSpawnBonus = true;
							break;
						case ClientMessageTypeEnum.MESSAGE_TYPE_STARS_TO_GIVE:
							// The payload cMm must be a dictionary containing cMnS, the number
							// passed to addAward.
							if(obj["cMm"] is Dictionary<string, object> && (obj["cMm"] as Dictionary<string, object>).ContainsKey("cMnS")) {
								int numToGiveStars = int.Parse((obj["cMm"] as Dictionary<string, object>)["cMnS"].ToString());
        				MonoSingletonNoCreate<GiftingControl>.instance.addAward(numToGiveStars);
							}
							break;
						case ClientMessageTypeEnum.MESSAGE_TYPE_DAILY_BONUS:
							if(obj["cMm"] is Dictionary<string, object> && (obj["cMm"] as Dictionary<string, object>).ContainsKey("cMBl")) {
								try{
									// cMBl is shifted down by one, so cMBl 3 calls
									// ShowDailyBonus(2); failures here go to the debug manager's
									// silent handler instead of the outer log.
									DailyBonusControl.ShowDailyBonus(int.Parse((obj["cMm"] as Dictionary<string, object>)["cMBl"].ToString()) - 1);
                }catch(Exception ex){ 
                  MonoSingletonNoCreate<DebugManager>.instance.handleClientSilentlyException(ex, this);
                }
							}
							break;
						case ClientMessageTypeEnum.MESSAGE_TYPE_SHARE_SCREEN_SHOT_BONUS:
							if(obj["cMm"] is Dictionary<string, object> && (obj["cMm"] as Dictionary<string, object>).ContainsKey("cMBl")) {
								int numToRedeem = int.Parse((obj["cMm"] as Dictionary<string, object>)["cMBl"].ToString());
                // The star amount in the queued popup comes from gift definition "721"; cMBl only
                // has to be present.
                GiftDef giftDef = MonoSingleton<QuestData>.instance.GetGiftDefWithID("721");
                int amount = giftDef.giveStars;
								SequentialPopupItem spi = new SequentialPopupItem();
								spi.seqType = SequentialPopupType.StarRewardFromFacebookLike;
								spi.value = amount;
								spi.titleText = LocalizationData.GetString("4291");
								spi.dialogText = LocalizationData.GetString("4234");
								MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(spi);
							}
							break;
						case ClientMessageTypeEnum.MESSAGE_TYPE_GIFT:
							// The whole cMm dictionary is handed to GiftingControl; processGifts
							// runs at the end of the pass once the game is fully loaded.
							if(obj["cMm"] is Dictionary<string, object>) {
								MonoSingletonNoCreate<GiftingControl>.instance.addGift(obj["cMm"] as Dictionary<string, object>);
							}
							break;
						case ClientMessageTypeEnum.MESSAGE_TYPE_SYSTEM_PROPERTIES:
						if(obj != null) {
							// cMm must be a dictionary. Flags are unboxed with (bool), so they
							// must arrive as real booleans, while interval values go through
							// ToString and int.Parse. Unknown keys are ignored, and an exception
							// here drops the remaining keys of this message.
							foreach(KeyValuePair<string, object> kvp in (Dictionary<string, object>)obj["cMm"]) {
								switch(kvp.Key) {
									case "sePA":
										MonoSingletonNoCreate<DebugManager>.instance.showServerErrorPopups =(bool)kvp.Value;
										break;
									case "cePA":
										MonoSingletonNoCreate<DebugManager>.instance.showClientErrorPopups = (bool)kvp.Value;
										break;
									case "chPA":
										MonoSingletonNoCreate<DebugManager>.instance.showCheaterPopups = (bool)kvp.Value;
										break;
									case "afA":
										AnalyticsControl.recordAnalytics = (bool)kvp.Value;
										break;
									case "mfA":
										LoggingControl.recordMetrics = (bool)kvp.Value;
										break;
									case "svToDsk":
										MonoSingleton<DataStateControl>.instance.toggleDiskIntervalRate(int.Parse(kvp.Value.ToString()));
										break;
									case "svToNet":
										MonoSingleton<DataStateControl>.instance.toggleNetworkIntervalRate(int.Parse(kvp.Value.ToString()));
										break;
									case "svToStat":
										MonoSingleton<DataStateControl>.instance.toggleMetricAnalyticIntervalRate(int.Parse(kvp.Value.ToString()));
										break;
									case "biRt":
										// Both buddy expiry settings call SetBuddyIntervals right
										// after assignment, so the new value is applied
										// immediately.
										BuddyControl.BI_EXPIRE_TIME = int.Parse(kvp.Value.ToString());
										MonoSingleton<BuddyControl>.instance.SetBuddyIntervals();
										break;
									case "blRt":
										BuddyControl.FULL_LIST_EXPIRE_TIME = int.Parse(kvp.Value.ToString());
										MonoSingleton<BuddyControl>.instance.SetBuddyIntervals();
										break;
									case "disPImg":
										BuddyControl.SOCIAL_PROFILE_IMAGES_DISABLED = int.Parse(kvp.Value.ToString());
										break;
									}
								}
							}
							break;
						case ClientMessageTypeEnum.MESSAGE_TYPE_GIFT_BLACKLIST:
							if(obj != null && obj.ContainsKey("cMm") && obj["cMm"] is List<object>) {
								MonoSingletonNoCreate<GiftingControl>.instance.setGiftingPermissionsBlackList((List<object>)obj["cMm"]);
							}
					    break;
						case ClientMessageTypeEnum.MESSAGE_TYPE_ASSET_BUNDLES:
              // Checked only for the player's own den, and only once the asset version table has
              // been loaded.
              if(UserControl.IsMyDen && obj != null && MonoSingleton<AssetBundleControl>.instance.assetVersions != null) {
                bool garbageCollectCache = false;
							  foreach(KeyValuePair<string, object> kvp2 in (Dictionary<string, object>)obj["cMm"]) {
							    string fullKeyName = MonoSingleton<AssetBundleControl>.instance.translateAssetName(kvp2.Key);
							    
							    Debug.Log("***XX  fullKeyName=" + fullKeyName + "   kvp2.Key=" + kvp2.Key );
							    
							    // A bundle is in sync when its stored version equals the
							    // translated name followed by the server value: if
							    // translateAssetName gives "tiles" and the server sends 7,
							    // assetVersions["tiles"] must equal "tiles7"; a missing or
							    // different entry marks a desync.
							    if( !(MonoSingleton<AssetBundleControl>.instance.assetVersions.ContainsKey(fullKeyName) && MonoSingleton<AssetBundleControl>.instance.assetVersions[fullKeyName] == (fullKeyName + kvp2.Value) ) ) {
							      bool contains = MonoSingleton<AssetBundleControl>.instance.assetVersions.ContainsKey(fullKeyName);
							      string assetVersion = contains ? MonoSingleton<AssetBundleControl>.instance.assetVersions[fullKeyName] : string.Empty;
  							    Debug.LogError("*** ERROR ERROR ERROR --- TAKE SCREENSHOT!!!!  ---  count=" + MonoSingleton<AssetBundleControl>.instance.assetVersions.Count + "  contains=" + contains + "  assetVersion=" + assetVersion + "  fullKeyName=" + fullKeyName + "  kvp2.Value=" + kvp2.Value);
  							    garbageCollectCache = true;
							    }
							  }  
							  // If there were any asset bundle desyncs, collect the caches and warn the user.
							  if(garbageCollectCache) {
							    // One warning covers every desync in the message. Its OK button
							    // calls reloadState, and nothing is shown if the prefab lookup
							    // returns null.
							    Popup_OK_Dialog popup = (Popup_OK_Dialog)HUDManager.instance.GetPopupPrefabWithName("Warning");
							    
							    if(popup != null) {
							      popup.dialogText = "An update to Tunnel Town has been downloaded.  Your game has been saved and will now restart.";
							      popup.okReleasedCallBack = reloadState;
							    
  							    HUDManager.instance.ShowPopup("Warning", false);
							    }
							  }
              }
						  break;
						  
						case ClientMessageTypeEnum.MESSAGE_TYPE_NEWSPAPER:
						  if(obj != null) {
						    Debug.Log ("Newspaper URL is rotated monthly, server newspaper version is no longer necessary!");
  						  // The newspaper is shown only once the game is fully loaded; the message
  						  // payload is not read.
  						  if(SceneControl.gameFullyLoaded) {
                HTMLManager.showNewspaperIfNew();
							  }
						  }
						  break;
						case ClientMessageTypeEnum.MESSAGE_TYPE_FEEDBACK:
						  // The (string) cast throws for a non-string cMm, and the outer catch
						  // logs it; a null or empty value keeps the previous URL.
						  if(obj != null && !string.IsNullOrEmpty((string) obj["cMm"])) {
						    ConfControl.FeedbackURL = (string) obj["cMm"];
						  }
						  break;
						case ClientMessageTypeEnum.MESSAGE_TYPE_FACE_BOOK_SHARE_IMAGE:
						  if(obj != null && !string.IsNullOrEmpty((string) ((Dictionary<string,object>)obj["cMm"])["cMFSiHtml"])) {
								// The HTML in cMFSiHtml is URL-unescaped before it is written to
								// the share file.
								ScreenshotManager.WriteFacebookShareFile(WWW.UnEscapeURL((string) ((Dictionary<string,object>)obj["cMm"])["cMFSiHtml"]));
						  }
						  break;
						case ClientMessageTypeEnum.MESSAGE_TYPE_SUPPORT:
						  if(obj != null && !string.IsNullOrEmpty((string) obj["cMm"])) {
						    ConfControl.SupportURL = (string) obj["cMm"];
							if(useHelpCenter){
								ConfControl.SupportURL += "/hc/";
							}
						  }
						  break;
							
						case ClientMessageTypeEnum.MESSAGE_TYPE_NEW_CLIENT:
							// Ignored while the game is still loading or while an earlier
							// new-client prompt is waiting.
							if(SceneControl.gameFullyLoaded && !waitingForInput && obj != null) {
								// This and a few others are not your typical parseServerMessages() items due to their timing and conditions
								Dictionary<string, object> msgDict = obj["cMm"] as Dictionary<string, object>;
								if(msgDict.ContainsKey("fR")) {
									// waitingForInput is set for any fR value, not only ncA, so
									// any such message blocks later ones.
									waitingForInput = true;
									if((string) msgDict["fR"] == "ncA") {
										if(msgDict.ContainsKey("aU")) {
											ConfControl.AppUpdateURL = (string) msgDict["aU"];
										}
										MonoSingletonNoCreate<SplashScreen>.instance.Show(true);
										newClientAvailable = true;

										SequentialPopupItem spi = new SequentialPopupItem();
										spi.seqType = SequentialPopupType.SplashSingleButton;
										spi.titleText = LocalizationData.GetString("4399");
										spi.dialogText = LocalizationData.Format("4400",new string[]{"App Store"});
										spi.buttonText = LocalizationData.GetString("4190");
										// The popup is neither saved nor closed by its button, so
										// the splash stays up and each press calls
										// OnNewVersionClicked.
										spi.okReleasedCallback = OnNewVersionClicked;
										spi.saveMe = false;
										spi.closeOnOkReleased = false;

										MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(spi, true);
										// Returning here ends the pass at once: the remaining
										// messages, the pending list and the callbacks are left as
										// they are, and processing stays true.
										return;
									}
								}
							}
							break;
							
            default:
						    break;
					    }
          }
        }
        catch(Exception e) {
          Debug.LogError ("ServerMessagesControl.parseServerMessages msg: " + e.Message + "/nstack:" + e.StackTrace + " \ne: " + e);
        }
      }
      // Pending messages are moved in and parsed by a recursive pass, so callbacks run only on the
      // pass that finds nothing pending.
      _clientMessages = new List<object>();
		if(_pendingMessagesFromLock != null && _pendingMessagesFromLock.Count > 0) {
			foreach(Dictionary<string, object> msg in _pendingMessagesFromLock) {
          _clientMessages.Add(msg);
				}
				_pendingMessagesFromLock = new List<object>();
				parseServerMessages();
			} else if(_processCallBacks != null) {
			foreach(Action callback in _processCallBacks) {
					callback();
				}
				_processCallBacks = new List<Action>();
				processing = false;
			}
			// processGifts runs after every pass, including each recursive one, but only once the
			// game is fully loaded.
			if(SceneControl.gameFullyLoaded) {
    		MonoSingletonNoCreate<GiftingControl>.instance.processGifts();
			}
		} else if(_pendingMessagesFromLock != null && _pendingMessagesFromLock.Count > 0) {
			// Messages that arrived during the delay wait in the pending list.
			_clientMessages = _pendingMessagesFromLock;
			_pendingMessagesFromLock = new List<object>();
			parseServerMessages();
		} else if(_processCallBacks != null) {
			foreach(Action callback in _processCallBacks) {
				callback();
			}
			_processCallBacks = new List<Action>();
			processing = false;
		}
	}
		
	/// <summary>
	/// OK callback of the asset-bundle warning; it loads the main menu scene.
	/// </summary>
	private void reloadState() {
		SceneControl.LoadScene(TTScene.MainMenu);
	}
	
  /// <summary>
  /// Opens the URL stored from the aU field, or whatever AppUpdateURL already held if aU was
  /// absent.
  /// </summary>
  private void OnNewVersionClicked() {
    Application.OpenURL(ConfControl.AppUpdateURL);
  }
}
