// Stand-in of the Unity engine (no Unity on this machine): MeshRenderer.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
