/*
 * Serializable descriptions of an asset bundle and the assets inside it: public fields carry
 * inspector settings, and [NonSerialized] fields hold runtime state. StartDownload fetches the
 * bundle file through BundleLoader, then LoadAssetItems pulls each asset out by file name and type
 * into the loaded fields. AssetBundleControl later hands those fields to their targets and clears
 * them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class AssetBundleAssetItem
{
    public string fileName;
    public AssetBundleAssetItemType itemType;

    public TextAsset localTextAsset;
    public Texture2D  localTexture2DAsset;
    public AudioClip  localAudioClipAsset;

    public Material targetTexture2DMaterial;
    public string targetTexture2DMaterialParam = "_MainTex";
    public exAtlas targetTexture2DAtlas;
    public bool textureResize;
    [NonSerialized] public int textureOldSize;
    /// <summary>
    /// Compared against string.Empty by AssetBundleControl, so the empty default means no audio
    /// item receives this clip.
    /// </summary>
    public string targetAudioClipControllerID = string.Empty;

    [NonSerialized] public TextAsset  loadedTextAsset;
    [NonSerialized] public Texture2D  loadedTexture2DAsset;
    [NonSerialized] public AudioClip  loadedAudioClipAsset;
}

[Serializable]
public class AssetBundleItem
{
    public string name = string.Empty;
    public AssetBundlePlatform platform;
    public AssetBundleQuality quality;
    public bool enabled = true;
    public string fileName = string.Empty;
    public string splashDescription = string.Empty;
    public List<AssetBundleAssetItem> assets = new List<AssetBundleAssetItem>();

    /// <summary>
    /// Unlike finishedLoad, this flag is serialized, so it keeps its value;
    /// AssetBundleControl.deInit clears it.
    /// </summary>
    public bool failedLoading;
    [NonSerialized] public bool finishedLoad;
    [NonSerialized] public AssetBundle bundle;
    [NonSerialized] public BundleDownloadHandle handle;

    /// <summary>
    /// Downloads from assetBundleURL + fileName + ".unity3d", e.g. "Audio12.unity3d" after
    /// reloadVersions. Both outcomes set finishedLoad and clear handle, so UpdateBundleList can
    /// tell success from failure only through failedLoading.
    /// </summary>
    public IEnumerator StartDownload()
    {
        Debug.Log("Starting network download of AssetBundleItem: " + name + " from URL=" + NetworkControl.instance.assetBundleURL + fileName + ".unity3d");

        handle = BundleLoader.Instance.Download(NetworkControl.instance.assetBundleURL + fileName + ".unity3d", true);
        while (handle.state == BundleDownloadState.Downloading) 
        {
            yield return new WaitForEndOfFrame();
            // The bundle's splash text is shown only while the file is not already cached.
            if (!handle.IsCached())
            {
                SplashScreen.instance.SetText(splashDescription);
            }
        }

        if (handle.state == BundleDownloadState.Success)
        {
            SplashScreen.instance.SetText(LocalizationData.GetString("4419"));
            finishedLoad = true;
            failedLoading = false;
            bundle = handle.asset;
            handle = null;
            LoadAssetItems();
        }
        else
        {
            finishedLoad = true;
            failedLoading = true;
            handle = null;
        }        
    }

    /// <summary>
    /// Items that already hold a loaded asset of their type are not loaded again.
    /// </summary>
    void LoadAssetItems()
    {
        foreach (AssetBundleAssetItem assetItem in assets)
        {
            switch (assetItem.itemType)
            {
                case AssetBundleAssetItemType.TextAsset:
                    if (assetItem.loadedTextAsset == null)
                    {
                        assetItem.loadedTextAsset = (TextAsset)bundle.LoadAsset(assetItem.fileName, typeof(TextAsset));
                    }
                    break;
                case AssetBundleAssetItemType.Texture2D:
                    if (assetItem.loadedTexture2DAsset == null)
                    {
                        assetItem.loadedTexture2DAsset = (Texture2D)bundle.LoadAsset(assetItem.fileName, typeof(Texture2D));
                    }
                    break;
                case AssetBundleAssetItemType.AudioClip:
                    if (assetItem.loadedAudioClipAsset == null)
                    {
                        assetItem.loadedAudioClipAsset = (AudioClip)bundle.LoadAsset(assetItem.fileName, typeof(AudioClip));
                    }
                    break;
            }

            // Logs when none of the three loaded fields is set, whatever the item's type.
            if (assetItem.loadedTextAsset == null && assetItem.loadedTexture2DAsset == null && assetItem.loadedAudioClipAsset == null)
            {
                Debug.LogError("Failed to load asset: " + assetItem.fileName + " from bundle: " + name);
            }
        }
    }
};
