// Stand-in of the Unity engine (no Unity on this machine): TextMesh.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}
