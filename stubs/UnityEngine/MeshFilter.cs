// Stand-in of the Unity engine (no Unity on this machine): MeshFilter.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		Mesh current;

		public Mesh mesh
		{
			get { return current != null ? current : (current = new Mesh()); }
			set { current = value; }
		}
	}
}
