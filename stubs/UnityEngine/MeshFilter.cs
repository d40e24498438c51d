// Stand-in of the Unity engine (no Unity on this machine): MeshFilter.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		Mesh shared;
		bool ownsMesh;

		public Mesh sharedMesh
		{
			get { return shared; }
			set
			{
				shared = value;
				ownsMesh = false;
			}
		}

		// This filter's own copy, made on first use (as Unity does).
		public Mesh mesh
		{
			get
			{
				if (!ownsMesh)
				{
					shared = shared != null ? shared.Copy() : new Mesh();
					ownsMesh = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				ownsMesh = true;
			}
		}
	}
}
