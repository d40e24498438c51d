/// <summary>
/// Kinds of asset an asset bundle item can hold: text, texture or audio.
/// </summary>
public enum AssetBundleAssetItemType
{
	TextAsset,
	Texture2D,
	AudioClip
}
