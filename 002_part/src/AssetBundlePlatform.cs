public enum AssetBundlePlatform
{
	Android
}
