/*
 * Keeps a list of asset bundles, downloads them, hands their loaded textures and audio clips to
 * materials, atlases and audio items, and loads the chart text files. init stores the success and
 * failure callbacks. updateAssetVersionNumbersFromServer then gets version names from the network
 * layer. reloadVersions writes those names into the bundle file names and versions.txt, and starts
 * ProcessCSVFiles. UpdateBundleList downloads each bundle in turn, and ProcessLoadedAssets hands
 * out the assets. The chart pass and the bundle pass both end by calling the stored success
 * callback, and csvDic holds the chart texts that GetCSVData returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleControl : MonoSingleton<AssetBundleControl>
{
	/// <summary>
	/// Set by init and cleared by deInit; while it is set, a call to init re-applies the assets and
	/// calls back at once instead of storing callbacks.
	/// </summary>
	private bool _initted;
    public List<AssetBundleItem> bundleList = new List<AssetBundleItem>();
    public bool reloadVersionNumbersFromServer;
	public string[] csvFiles;
	/// <summary>
	/// Maps a chart name to its text. It is rebuilt by each ProcessCSVFiles run and is null until
	/// the first run, which GetCSVData uses to tell editor use from play.
	/// </summary>
	private Dictionary<string, string> csvDic;
	/// <summary>
	/// Parsed from the CSVCharts entry handed to reloadVersions; when it differs from
	/// localCSV_Version, the charts are fetched from the server.
	/// </summary>
	public int serverCSV_Version;
	public int localCSV_Version;
	public string localCSV_Month;
    	
	private System.Action _failureCallBack;
	private System.Action _successCallBack;
	public AudioController audioController;

	/// <summary>
	/// The last dictionary passed to reloadVersions, exposed through assetVersions.
	/// </summary>
	private Dictionary<string, string> _assetVersions;

	/// <summary>
	/// Clears the failedLoading flags because UpdateBundleList stops at any bundle still flagged;
	/// finishedLoad is left as it is.
	/// </summary>
	public void deInit()
	{
		_initted = false;

		foreach (AssetBundleItem cAssetBundleItem in bundleList) 
		{
			cAssetBundleItem.failedLoading = false;
		}
	}

    /// <summary>
    /// On the second call the assets already handed to their targets stay and the callback runs at
    /// once. On the first call only the callbacks are stored, and loading starts elsewhere.
    /// </summary>
    public void init(System.Action callBack, System.Action failureCallBack, bool offLine)
    {
		if (_initted)
		{
			ProcessLoadedAssets(false);
			callBack();
			return;
		}

        _successCallBack = callBack;
		_failureCallBack = failureCallBack;
		// gotNewAssetVersionsFromServerFail calls _failureCallBack without a null check, so init
		// must have stored a callback before a version request can fail.
		_initted = true;
    }



	public void updateAssetVersionNumbersFromServer()
	{
		MonoSingletonNoCreate<NetworkControl>.instance.reloadAssetBundles(gotNewAssetVersionsFromServer, gotNewAssetVersionsFromServerFail);
	}

	/// <summary>
	/// Each key under "aV" is a short code that translateAssetName turns into a bundle name, and
	/// the value becomes that name plus the version. For example, "abA" with 12 gives "Audio" →
	/// "Audio12", which reloadVersions uses as the file name. A reply without "aV" ends here and
	/// calls no callback.
	/// </summary>
	private void gotNewAssetVersionsFromServer(object dataObj=null, string binary="")
	{
		Dictionary<string, object> reply = (Dictionary<string, object>)dataObj;
		if (reply.ContainsKey("aV"))
		{
			Dictionary<string, string> newVersions = new Dictionary<string, string>();

			foreach(KeyValuePair<string, object> keyPair in reply["aV"] as Dictionary<string, object>)
			{
				string key = MonoSingleton<AssetBundleControl>.instance.translateAssetName(keyPair.Key);
				newVersions[key] = key + string.Empty + keyPair.Value.ToString();
			}

			MonoSingleton<AssetBundleControl>.instance.reloadVersions(newVersions);
			startLoadingAssetBundlesFromCDN();
		}
	}

	private void gotNewAssetVersionsFromServerFail(object dataObj=null, string binary="")
	{
		Debug.Log("AssetBundleControl : Failed to get the new asset version from the server");
		_failureCallBack();
	}

	private void startLoadingAssetBundlesFromCDN()
	{
		base.StartCoroutine(UpdateBundleList());
	}

	/// <summary>
	/// Linear search that returns the first bundle with this exact name, or null.
	/// </summary>
	public AssetBundleItem GetAssetBundleItem(string inName)
	{
		foreach (AssetBundleItem cAssetBundleItem in bundleList)
		{
			if (cAssetBundleItem.name == inName)
			{
				return cAssetBundleItem;
			}
		}

		return null;
	}

	/// <summary>
	/// Only enabled bundles are touched. The break leaves only the inner loop, so every audio
	/// category is still searched and the first match in each loses its clip.
	/// </summary>
	public void ClearTargetAssets()
	{
		foreach (AssetBundleItem cAssetBundleItem in bundleList)
		{
			if (cAssetBundleItem.enabled)
			{
				foreach (AssetBundleAssetItem cAssetItem in cAssetBundleItem.assets)
				{
					if (cAssetItem.targetTexture2DMaterial != null)
					{
						cAssetItem.targetTexture2DMaterial.SetTexture(cAssetItem.targetTexture2DMaterialParam, null);
						if (cAssetItem.targetTexture2DAtlas != null)
						{
							cAssetItem.targetTexture2DAtlas.texture = null;
						}
					}
					
					if (cAssetItem.targetAudioClipControllerID != string.Empty)
					{
						foreach (AudioCategory audioCategory in audioController.AudioCategories)
						{
							//Search through all the audio items 
							foreach (AudioItem audioItem in audioCategory.AudioItems)
							{
								if (audioItem.Name == cAssetItem.targetAudioClipControllerID)
								{
									//found the target
									audioItem.subItems[0].Clip = null;
									break;
								}
							}
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Skipped in play mode when either debug flag is set. Outside play mode it always runs.
    /// </summary>
    public void ProcessLoadedAssets(bool inUseLocal)
    {
		if (Application.isPlaying)
		{
			if (MonoSingletonNoCreate<DebugManager>.instance.dontUseAssetBundles || MonoSingletonNoCreate<DebugManager>.instance.dontLoadFromDatabaseOrUseLocalStorage)
			{
				return;
			}
		}

		foreach (AssetBundleItem cAssetBundleItem in bundleList) 
        {
            foreach (AssetBundleAssetItem cAssetItem in cAssetBundleItem.assets)
            {
                if (cAssetItem.loadedTexture2DAsset != null)
				{
                    // Assumes a material is set whenever a texture was loaded for the item.
                    cAssetItem.targetTexture2DMaterial.SetTexture(cAssetItem.targetTexture2DMaterialParam, cAssetItem.loadedTexture2DAsset);
				}

				// Clips already handed out stay with their items; a later pass has none to give.
				if (cAssetItem.targetAudioClipControllerID != string.Empty && cAssetItem.loadedAudioClipAsset != null)
				{
					AudioController audioController = SingletonMonoBehaviour<AudioController>.Instance;

					if(audioController != null)
					{
						foreach(AudioCategory audioCategory in audioController.AudioCategories)
						{
							//Search through all the audio items 
							foreach(AudioItem audioItem in audioCategory.AudioItems)
							{
								if(audioItem.Name == cAssetItem.targetAudioClipControllerID)
								{
									//found the target
									audioItem.subItems[0].Clip = cAssetItem.loadedAudioClipAsset;
									break;
								}
							}
						}
					}
				}
				
				if (cAssetBundleItem.bundle != null)
				{
					// Unload(false) releases the bundle but keeps the textures and clips already
					// loaded from it, so the assignments above stay valid.
					cAssetBundleItem.bundle.Unload(false);
				}
			}			

			// Dropping the loaded references means a later call, such as one from init, leaves the
			// textures and clips set here in place.
			foreach (AssetBundleAssetItem cAssetItem in cAssetBundleItem.assets)
			{
				cAssetItem.loadedTexture2DAsset = null;
				cAssetItem.loadedAudioClipAsset = null;
			}
		}
    }

    /// <summary>
    /// When dontUseAssetBundles is set, returns the asset stored locally on the item instead of the
    /// one loaded from the bundle. A missing bundle returns null silently; a missing asset is
    /// logged first.
    /// </summary>
    public TextAsset GetBundledTextAsset(string inBundleName, string inAssetName)
    {
        AssetBundleItem cAssetBundle = GetAssetBundleItem(inBundleName);
        if (cAssetBundle != null)
        {
            foreach (AssetBundleAssetItem cAssetItem in cAssetBundle.assets)
            {
                if (cAssetItem.fileName == inAssetName)
                {
                    if (MonoSingletonNoCreate<DebugManager>.instance.dontUseAssetBundles == true)
					{
						return cAssetItem.localTextAsset;
					}
					else
					{
						return cAssetItem.loadedTextAsset;
					}
                }
            }
            Debug.LogError("Unable to find asset entry " + inAssetName + " in bundle entry " + inBundleName);
            return null;
        }
        return null;
    }	

	/// <summary>
	/// Reads "name=value" lines into a dictionary; a later line with the same name overwrites an
	/// earlier one. With reload false, only localCSV_Version and localCSV_Month are refreshed,
	/// which is how reloadVersions reads the previous file without calling itself again.
	/// </summary>
	public bool loadLastUsedVersions(bool reload = true)
	{
		List<string> versionList = MonoSingletonNoCreate<SaveLoadManager>.instance.readFile(Application.persistentDataPath + "/versions.txt");
		if (versionList == null)
		{
			Debug.LogError("*** no versions.txt file exists and is required in offline mode or on server failure!");
			return false;
		}

		Dictionary<string, string> verDic = new Dictionary<string, string>();
		foreach (string cFileEntry in versionList)
		{
			if (cFileEntry.Contains("="))
			{
				string[] splitByEqual = cFileEntry.Split(new char[]{'='});
				if (splitByEqual[0] != null && splitByEqual[1] != null)
				{
					verDic[splitByEqual[0]] = splitByEqual[1];
				}
			}
		}

		if (verDic.ContainsKey("CSVCharts"))
		{
			// Strips the bundle name to leave the number, e.g. "CSVCharts7" → 7; int.Parse throws
			// if the rest is not numeric.
			string csvFileNumStr = verDic["CSVCharts"].Replace("CSVCharts", string.Empty);
			localCSV_Version = int.Parse(csvFileNumStr);
		}

		if (verDic.ContainsKey("MonthlyChartVersion"))
		{
			localCSV_Month = verDic["MonthlyChartVersion"];
		}

		if (reload == true)
		{
			reloadVersions(verDic);
		}

		return true;
	}

	/// <summary>
	/// Any code not listed returns an empty string, so the caller stores that entry under an empty
	/// key.
	/// </summary>
	public string translateAssetName(string strIn)
	{
		string returnStr = string.Empty;
		switch(strIn)
		{
		case "abCC":
			returnStr = "CSVCharts";
			break;

		case "abAsd":
			returnStr = "AtlasesSD";
			break;

		case "abAhd":
			returnStr = "AtlasesHD";
			break;

		case "abA":
			returnStr = "Audio";
			break;

		case "abALq":
			returnStr = "Audio_LQ";
			break;
		}

		return returnStr;
	}

	public Dictionary<string, string> assetVersions
	{
		get{return _assetVersions;}
	}

	/// <summary>
	/// A value of "0" leaves that bundle's previous fileName in place and keeps it out of
	/// versions.txt. The CSVCharts line is saved only if bundleList holds a bundle of that name.
	/// </summary>
	public void reloadVersions(Dictionary<string, string> inAssetVersions)
	{
		if (inAssetVersions == null)
			return;

		_assetVersions = inAssetVersions;

		List<string> saveList = new List<string>();
		foreach (AssetBundleItem cAssetBundleItem in bundleList)
		{
			if (inAssetVersions.ContainsKey(cAssetBundleItem.name))
			{
				if (inAssetVersions[cAssetBundleItem.name] != "0")
				{
					cAssetBundleItem.fileName = inAssetVersions[cAssetBundleItem.name];
					saveList.Add(cAssetBundleItem.name + "=" + cAssetBundleItem.fileName);
				}
			}
		}

		if (inAssetVersions.ContainsKey("CSVCharts"))
		{
			string csvFileNumStr = inAssetVersions["CSVCharts"].Replace("CSVCharts", string.Empty);
			serverCSV_Version = int.Parse(csvFileNumStr);
		}

		// Must run before the file is rewritten below, so that the local values come from the
		// previous session and not from the versions just received.
		loadLastUsedVersions(false);

		string currMonth = MonthlyChartCycleModel.GetCurrMonth();

		// Example: local 6, server 7 → true, so the charts are downloaded. When called from
		// loadLastUsedVersions, both versions come from the same file, so only a month change can
		// cause a refresh.
		bool refreshCSV = (localCSV_Version != serverCSV_Version || localCSV_Month != MonthlyChartCycleModel.GetCurrMonth());

		Debug.Log("ReloadChartVersions: Local Monthly Chart version = " + localCSV_Month + " vs conf Monthly chart version =" + MonoSingletonNoCreate<ConfControl>.instance.GetMonthlyVersion());
		Debug.Log("Device month settings: " + currMonth);

		// versions.txt is rewritten each time, so new bundle names are kept even when the charts
		// do not refresh.
		saveList.Add("MonthlyChartVersion=" + currMonth);
		MonoSingletonNoCreate<SaveLoadManager>.instance.saveFile(Application.persistentDataPath + MonoSingletonNoCreate<SaveLoadManager>.instance.dirSlash + "versions.txt", saveList.ToArray(), false);

		StartCoroutine(ProcessCSVFiles(refreshCSV));
	}

    /// <summary>
    /// Each pass starts at most one download, waits for it, and rescans. With bundles A, B and C,
    /// pass one loads A, pass two skips A and loads B, pass three loads C, and pass four finds none
    /// unfinished. The enabled flag is not checked, so every bundle is fetched.
    /// </summary>
    private IEnumerator UpdateBundleList()
    {
        foreach (AssetBundleItem cAssetBundleItem in bundleList)
        {
            if (cAssetBundleItem.bundle != null)
            {
                cAssetBundleItem.bundle.Unload(false);
            }
        }

        bool foundUndownloadedAssetItem = true;
		bool failedLoading = false;
		while (foundUndownloadedAssetItem)
        {
            foundUndownloadedAssetItem = false;
            foreach (AssetBundleItem cAssetBundleItem in bundleList)
            {
                if (cAssetBundleItem.finishedLoad == false)
                {
                    foundUndownloadedAssetItem = true;

                    if (cAssetBundleItem.handle == null)
                    {
                        // found one undowloaded asset bundle item, kick off the download please
                        yield return base.StartCoroutine(cAssetBundleItem.StartDownload());
                        break;
                    }
                    else
                    {
                        //if we're still downloading or the last download failed, bail here!
						if (cAssetBundleItem.handle.state == BundleDownloadState.Downloading || cAssetBundleItem.handle.state == BundleDownloadState.Failure)
						{
                            break;
                        }
                    }
                }

				// Checked for finished bundles too, so a failure left from an earlier run stops
				// the loop. finishedLoad is reset so that a later run retries that bundle.
				if (cAssetBundleItem.failedLoading == true)
				{
					cAssetBundleItem.finishedLoad = false;
					failedLoading = true;
					foundUndownloadedAssetItem = false;
					break;
				}
            }

            // Waits one frame between passes.
            yield return null;
        }

		if (failedLoading == false)
		{
			ProcessLoadedAssets(false);
			_successCallBack();
		}
		else
		{
			if (_failureCallBack != null)
			{
				_failureCallBack();
			}
		}
    }

	/// <summary>
	/// Charts load one at a time in csvFiles order. csvDic is new each run, so a repeated run does
	/// not hit existing keys, but a name repeated within csvFiles makes Add throw.
	/// </summary>
	private IEnumerator ProcessCSVFiles(bool downloadFromServer)
	{
		csvDic = new Dictionary<string, string> ();
		if (downloadFromServer) 
		{
			Debug.Log ("+++++++ Download Server CSV ++++++");
		} else 
		{
			Debug.Log ("+++++++ Download Local CSV ++++++");
		}

		foreach (string csv in csvFiles)
		{
			if (downloadFromServer)
			{
				yield return base.StartCoroutine(downloadCSV(csv));
			}
			else
			{
				yield return base.StartCoroutine(downloadLocalCSV(csv));
			}
		}

		_successCallBack();
	}

	/// <summary>
	/// A successful download is also written to Charts/&lt;name&gt;Chart.txt under
	/// persistentDataPath, the same path downloadLocalCSV reads, so the next local load gets this
	/// copy.
	/// </summary>
	private IEnumerator downloadCSV(string csv)
	{
		string url = ConfControl.AssetURL + "/" + ConfControl.VersionFolder + "/charts/" + csv + "Chart.txt";

		print ("Download Server CSV: " + csv);
		WWW www = new WWW (url);
		yield return www;

		// A failed download keeps the chart cached on the device.
		if (!string.IsNullOrEmpty(www.error))
		{
			yield return base.StartCoroutine(downloadLocalCSV(csv));
			yield break;
		}

		csvDic.Add (csv, www.text);

		MonoSingletonNoCreate<SaveLoadManager>.instance.saveFile(Application.persistentDataPath + MonoSingletonNoCreate<SaveLoadManager>.instance.dirSlash + "Charts" + MonoSingletonNoCreate<SaveLoadManager>.instance.dirSlash + csv + "Chart.txt", www.text, false);
	}

	private IEnumerator downloadLocalCSV(string csv)
	{
		string url = "file://" + Application.persistentDataPath + MonoSingletonNoCreate<SaveLoadManager>.instance.dirSlash + "Charts" + MonoSingletonNoCreate<SaveLoadManager>.instance.dirSlash + csv + "Chart.txt";

		WWW www = new WWW (url);
		yield return www;

		csvDic.Add (csv, www.text);
		yield return true;
	}

	/// <summary>
	/// In play mode, returns an empty string when the chart is absent (logged) or when no chart
	/// pass has run yet (silent).
	/// </summary>
	public string GetCSVData(string csv)
	{
		string returnStr = string.Empty;

		if (csvDic != null)
		{
			if(csvDic.ContainsKey(csv))
			{
				returnStr = csvDic[csv];
			}
			else
			{
				Debug.LogError("No CSV: " + csv);
			}
		}
		else
		{
			if (Application.isPlaying == false)
			{
				// This path is for executing code within the editor. 
				csvDic = new Dictionary<string, string> ();

				// Outside play nothing runs coroutines, so the read is driven here until the file is in.
				IEnumerator localCSV = downloadLocalCSV(csv);
				// The first Current is the WWW request, which is spun on until done. The later
				// value is true, which the cast turns into null.
				while (localCSV.MoveNext())
				{
					WWW www = localCSV.Current as WWW;
					while (www != null && !www.isDone)
					{
					}
				}
				if (csvDic.ContainsKey(csv))
					returnStr = csvDic[csv];
				else
					Debug.LogError("No CSV: " + csv);

				// Destroys this component's GameObject after one editor read, so every editor call
				// starts with a null csvDic.
				DestroyImmediate(this.gameObject);
			}
		}

		return returnStr;
	}    
}
