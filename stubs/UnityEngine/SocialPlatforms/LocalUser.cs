// Stand-in of the Unity engine (no Unity on this machine): the signed-in player of the platform's sign-in, the one Host.gameCenterId names.
using System;

namespace UnityEngine.SocialPlatforms
{
	public class LocalUser
	{
		public bool authenticated { get; private set; }
		public string id { get; private set; }
		public string userName { get; private set; }
		public Texture2D image { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = Host.gameCenterId != null;
			id = Host.gameCenterId;
			userName = Host.gameCenterName;
			image = null;
			if (authenticated && Host.gameCenterPicture != null)
			{
				image = new Texture2D(0, 0);
				image.LoadImage(Host.gameCenterPicture);
			}
			callback(authenticated);
		}
	}
}
