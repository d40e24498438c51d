// Stand-in of the Unity engine (no Unity on this machine): TouchScreenKeyboard, the phone's on-screen keyboard; its
// text is what the host types into the keyboard open last (Host.Type).
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard open;

		public string text { get; set; }

		public static TouchScreenKeyboard Open(string text)
		{
			open = new TouchScreenKeyboard { text = text };
			return open;
		}
	}
}
