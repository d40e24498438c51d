// Stand-in of the Unity engine (no Unity on this machine): Renderer (nothing is drawn; materials and bounds only).
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material shared;
		bool ownsMaterial;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return shared; }
			set
			{
				shared = value;
				ownsMaterial = false;
			}
		}

		// This renderer's own copy, made on first use (as Unity does).
		public Material material
		{
			get
			{
				if (!ownsMaterial)
				{
					shared = shared != null ? shared.Copy() : new Material(Shader.Find("Default"));
					ownsMaterial = true;
				}
				return shared;
			}
		}

		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		internal override void AfterClone() { ownsMaterial = false; }
	}
}
