// Stand-in of the Unity engine (no Unity on this machine): SystemLanguage.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		Chinese,
		Dutch,
		English,
		French,
		German,
		Italian,
		Japanese,
		Korean,
		Portuguese,
		Russian,
		Spanish,
		Unknown
	}
}
