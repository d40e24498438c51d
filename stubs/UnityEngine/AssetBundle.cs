// Stand-in of the Unity engine (no Unity on this machine): AssetBundle (named assets handed in by whoever loads it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets;

		public AssetBundle(Dictionary<string, Object> assets)
		{
			this.assets = new Dictionary<string, Object>(assets, StringComparer.OrdinalIgnoreCase);
		}

		public Object LoadAsset(string name, Type type)
		{
			Object asset;
			return assets.TryGetValue(name, out asset) && type.IsInstanceOfType(asset) ? asset : null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object asset in assets.Values)
					DestroyImmediate(asset);
			}
			assets.Clear();
		}
	}
}
