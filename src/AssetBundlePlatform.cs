/// <summary>
/// Target platforms for asset bundles; Android is the only value.
/// </summary>
public enum AssetBundlePlatform
{
	Android
}
