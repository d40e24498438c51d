// Stand-in of the Unity engine (no Unity on this machine): Social, the platform's social sign-in (Game Center).
namespace UnityEngine
{
	public static class Social
	{
		public static SocialPlatforms.LocalUser localUser = new SocialPlatforms.LocalUser();
	}
}
