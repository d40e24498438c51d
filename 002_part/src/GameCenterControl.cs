/// <summary>
/// Game Center: no player is ever signed in to it here, so its profile stays empty.
/// </summary>
public class GameCenterControl : MonoSingletonNoCreate<GameCenterControl>
{
	public bool useGC7Icon = true;

	public SocialProfile profile
	{
		get { return new SocialProfile("gc", new System.Collections.Generic.Dictionary<string, object>()); }
	}

	public void GetSocialAccountProfileImage(delegateTextureLoaded inCallBack, string inSocialId)
	{
		inCallBack(null);
	}
}
