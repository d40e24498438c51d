/*
 * Holds inspector-set debug switches and, when the singleton initialises, either resets them to
 * shipping values or applies them. Applying them toggles the debug button object, sets up the
 * debug helper for FPS and on-screen log, starts copying every log message into two lists, and
 * mutes audio. The exception handlers build a message that includes a trimmed call stack from
 * getStackFrame. Depending on environment and settings, they may show a popup. Both handlers pass
 * the error to LoggingControl.logErrorAction. In production the popup offers a reload, and
 * showingError keeps it to one at a time until reloadState clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DebugManager : MonoSingletonNoCreate<DebugManager>
{	
	/// <summary>
	/// When set, InitFromSingleton overwrites most of the switches below with shipping values and
	/// returns before any debug setup runs.
	/// </summary>
	public bool				releaseMode = false;
	public bool 			forceEditorFakeSocialUser;
	public bool 			forceEditorAutoCreate;

	public string			forceAccountAlias;
	public string 			fakePlayerAlias;
	public string 			fakePlayerSocialAccountType;
	public string 			fakePlayerSocialId;


	public bool				noSound = false;
	public bool				noMusic = false;
	public bool				giveEverything = false;
	public bool 			skipTutorial = false;
	public bool				freeEnergy = false;
	public float			timeMultiplier = 1.0f;
	
	public bool				showDebugButton = false;
	public bool				showDebugFPS = false;
	public bool				showDebugLog = false;
	public bool				ezDig = false;

	public bool 			dontReloadCSVs = true;

	public bool 			dontUseAssetBundles = true;
	public bool 			useLocalAssetBundles = true;
	public bool 			dontLoadFromDatabaseOrUseLocalStorage = false;
	public bool 			dontProcessLocalData = false;
	public bool 			dontLogMetrics = false;
	public bool 			dontAutoSaveOnExit = false;
	public bool 			dontSaveOnInterval = false;

	public bool 			createDefaultUser = false;
	public bool 			showBunnyStates = false;

	public bool				showCheaterPopups = true;
	public bool				showClientErrorPopups = true;
	public bool				showServerErrorPopups = true;

	public bool 			forceChoseServerState = false;

	public bool				useLocalUser = false;

	public bool				fakeNoInternet;


	public bool 			fakeTimeCheat;

	public bool 			runBreedSpeciesComboPercentageCheck;
	
	public List<string>		logs;
	public List<string> 	logsWithStackTraces;
	
	public GameObject		objectDebug;
	
	public exDebugHelper	debugHelper;

	/// <summary>
	/// Set while the production reload popup is up, so further exceptions log and report without
	/// opening another popup; cleared in reloadState.
	/// </summary>
	private bool showingError = false;

	//---------------------
	public override void InitFromSingleton()
	{
		// The reset comes before the early return, so the public fields hold shipping values even
		// though the debug setup below is skipped.
		if (releaseMode)
		{
			noSound = false;
			noMusic = false;
			giveEverything = false;
			skipTutorial = false;
			freeEnergy = false;
			timeMultiplier = 1.0f;
			showDebugButton = false;
			showDebugFPS = false;
			showDebugLog = false;
			ezDig = false;
			dontReloadCSVs = false;
			dontUseAssetBundles = false;
			useLocalAssetBundles = false;
			dontLoadFromDatabaseOrUseLocalStorage = false;
			dontProcessLocalData = false;
			dontLogMetrics = false;
			dontAutoSaveOnExit = false;
			createDefaultUser = false;
			showBunnyStates = false;
			showClientErrorPopups = true;
			showServerErrorPopups = true;
			forceChoseServerState = false;
			useLocalUser = false;
			forceEditorFakeSocialUser = false;
			forceEditorAutoCreate = false;
		}
	
		// In release mode no log handler is registered and the log lists are not replaced.
		if (releaseMode)
			return;

		if (showDebugButton)
		{
			// objectDebug and debugHelper are used without null checks, so both must be assigned
			// whenever release mode is off.
			objectDebug.SetActive(true);		
		}
		else
		{
			objectDebug.SetActive(false);		
		}
		
		if (showDebugFPS || showDebugLog)
		{
			debugHelper.showFps = showDebugFPS;
			debugHelper.showScreenLog = showDebugLog;
			debugHelper.gameObject.SetActive(true);		
		}
		else
		{
			debugHelper.gameObject.SetActive(false);		
		}
		
		// The lists are created before subscribing so the handler's null check passes from the
		// first message; nothing here trims them.
		logs				= new List<string>();
		logsWithStackTraces = new List<string>();
		Application.logMessageReceived += OnLogMessageReceived;
		
		if (noSound)
		{
			AudioListener.volume = 0.0f;
		}
	}

	// Each line the game logs, while the lists exist.
	private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
	{
		// Messages that arrive while either list is unset are dropped instead of throwing.
		if (logs == null || logsWithStackTraces == null)
			return;
		// Each message adds one entry to each list, the bare text and the text plus its stack
		// trace, so the same index in both lists refers to the same message.
		logs.Add(condition + "\n");
		logsWithStackTraces.Add(condition + "\n" + stackTrace + "\n");
	}

	public void enableDebugOptions(bool enable){
		// The chained assignments keep the manager's flags and the helper's flags equal, and one
		// call turns FPS and screen log on or off together.
		debugHelper.showScreenLog = showDebugLog = enable;
		debugHelper.showFps = showDebugFPS = enable;
		if(debugHelper.gameObject.activeSelf != enable){
			debugHelper.gameObject.SetActive(enable);
		}
	}

	public void handleClientSilentlyException(Exception e, object errorObj){
		// Suppresses every popup; the error is still logged and reported, tagged
		// ErrorType.ClientErrorSilent.
		handleClientException(e, errorObj, ":", ":", true);
	}
	
	public void handleClientException(Exception e, object errorObj, string classStr = ":", string methodStr = ":", bool silentToUser = false)
	{
		Debug.Log("*** handleException");
		
		string errorMessage = "ERROR=";
		// The message starts with "ERROR=STACK TRACE:" and the frame list, then adds the
		// exception's message and full ToString, then its source, each part skipped when null.
		errorMessage += "STACK TRACE:" + getStackFrame();
		if ( e != null && e.Message != null )
		{
			errorMessage += ",\r\n\r\n Error : " + e.Message + " ,\r\n StackTrace: " + e.ToString();
		}

		if (e != null && e.Source != null)
		{
			errorMessage += " ,\r\n Source : " + e.Source.ToString();
		}
		
		Debug.Log("*** handleException: errorMessage=" + errorMessage);
		
		if ( ! silentToUser )
		{
			// Production users get a generic message whose OK runs reloadState; other environments
			// show the full error text only when showClientErrorPopups is on.
			if ( ConfControl.Environment == "prod" )
			{
				if (!showingError)
				{
					showingError = true;
					string userMsg = @"We're sorry, but Tunnel Town has encountered an error.  Tap OK to Reload your last saved game.";
					// While the splash screen is shown, the "Warning" prefab is filled in and
					// shown directly; if the lookup returns null, no popup appears.
					if (SplashScreen.instance.IsShown())
					{
						Debug.Log("*** handleException A)");
						
						Popup_OK_Dialog okDialog = (Popup_OK_Dialog) HUDManager.instance.GetPopupPrefabWithName("Warning");
						if (okDialog != null)
						{
							okDialog.dialogText = userMsg;
							okDialog.okReleasedCallBack = reloadState;
							HUDManager.instance.ShowPopup("Warning", false, true);
						}
					}
					else
					{
						Debug.Log("*** handleException B)");
						
						HUDManager.instance.ShowOkPopup("Error", userMsg, "OK", reloadState);
					}
				}
			}
			else if ( instance.showClientErrorPopups )
			{
				Popup_Error_Dialog errorDialog = (Popup_Error_Dialog) HUDManager.instance.GetPopupPrefabWithName("Error_Dialog");
				errorDialog.dialogText = errorMessage.Replace(@"\", " " + @"\");  //Need this to get the stack trace newlines to work, not sure why
				HUDManager.instance.ShowPopup("Error_Dialog", false, true);
			}
		}
		
		// Every path, silent or not, ends by logging the error and reporting it; the stack trace
		// argument falls back to an empty string when the exception or its trace is null.
		Debug.LogError("Exception : " + errorMessage);

		LoggingControl.logErrorAction ( silentToUser ? ErrorType.ClientErrorSilent : ErrorType.ClientError, errorObj, errorMessage, (e != null && e.StackTrace != null) ? e.StackTrace : string.Empty );
	}
	
	//---------------------
	public void handleErrorPrevention( string errorStr, object errorObj )
	{
		// Unlike handleClientException, this shows no popup and sends getStackFrame's frame list
		// as the trace.
		errorStr = @"[Error Prevented] " + errorStr;
		
		Debug.LogError(errorStr);
		
		LoggingControl.logErrorAction( ErrorType.ClientErrorPrevention, errorObj, errorStr, getStackFrame() );
	}
	
	//---------------------
	private string getStackFrame()
	{
		// Walks frames from depth 10 down to 1 (frame 0 is this method), skipping frames without a
		// method or declaring type and storing the rest under keys 0, 1, 2… in that order.
		int firstFrame = 10;
		Dictionary<int, string> stackDict = new Dictionary<int, string>();
	
		for ( int frameNum = firstFrame; frameNum > 0; frameNum-- )
		{
			System.Diagnostics.StackFrame frame = new System.Diagnostics.StackFrame(frameNum);
		
			if (frame != null && frame.GetMethod() != null && frame.GetMethod().DeclaringType != null)
			{
				stackDict[stackDict.Count] = @"Frame" + frameNum + @":" + frame.GetMethod().DeclaringType.ToString() + @":" + frame.GetMethod().ToString();
			}
		}
		
		string returnStr = string.Empty;
		// Starting at Count-2 drops the last stored entry, frame 1, which is the DebugManager
		// method that called this one. With all ten frames present, keys 8 down to 0 give frames 2
		// through 10, nearest caller first. Each entry is prefixed " :: ", and ",\r\n" separates
		// entries.
		for ( int i = stackDict.Count-2; i >= 0; i-- )
		{
			if (i < stackDict.Count - 2)
				returnStr += ",\r\n";

			returnStr += " :: " + stackDict[i];
		}
		
		return returnStr;
	}
	
	//---------------------
	private void reloadState()
	{
		// Clearing the flag first lets the next production error show its popup again.
		showingError = false;
		
		SceneControl.LoadScene(TTScene.MainMenu, false, false); 
	}
}
