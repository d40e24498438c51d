/// <summary>
/// Two quality levels for asset bundles, SD and HD.
/// </summary>
public enum AssetBundleQuality
{
	SD,
	HD
}
