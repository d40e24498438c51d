using System.IO;
using UnityEngine;

/// <summary>
/// Downloads asset bundles, keeping them on the device so the next start needs no download.
/// </summary>
public class BundleLoader
{
	private static BundleLoader _instance;

	public static BundleLoader Instance
	{
		get
		{
			if (_instance == null)
				_instance = new BundleLoader();
			return _instance;
		}
	}

	public BundleDownloadHandle Download(string inUrl, bool inUseCache)
	{
		string cachePath = Path.Combine(Application.persistentDataPath, "Bundles", Path.GetFileName(inUrl));
		return new BundleDownloadHandle(inUrl, cachePath, inUseCache);
	}
}
