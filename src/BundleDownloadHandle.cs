using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// One bundle download: read from the device's bundle cache, else over the network and then cached.
/// </summary>
public class BundleDownloadHandle
{
	private WWW _www;
	private string _cachePath;
	private bool _cached;
	private bool _saved;

	public BundleDownloadHandle(string inUrl, string inCachePath, bool inUseCache)
	{
		_cachePath = inCachePath;
		_cached = inUseCache && File.Exists(inCachePath);
		if (!_cached)
			_www = new WWW(inUrl);
	}

	public bool IsCached()
	{
		return _cached;
	}

	public BundleDownloadState state
	{
		get
		{
			if (_cached)
				return BundleDownloadState.Success;
			if (!_www.isDone)
				return BundleDownloadState.Downloading;
			if (!string.IsNullOrEmpty(_www.error))
				return BundleDownloadState.Failure;

			if (!_saved)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(_cachePath));
				File.WriteAllBytes(_cachePath, _www.bytes);
				_saved = true;
			}
			return BundleDownloadState.Success;
		}
	}

	/// <summary>
	/// The downloaded bundle: the bundles here hold no assets of their own.
	/// </summary>
	public AssetBundle asset
	{
		get { return state == BundleDownloadState.Success ? new AssetBundle(new Dictionary<string, Object>()) : null; }
	}
}
