// Stand-in of the Unity engine (no Unity on this machine): Mesh (arrays kept as set).
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int vertexCount { get { return vertices.Length; } }

		public Mesh Copy()
		{
			return new Mesh { vertices = (Vector3[])vertices.Clone(), triangles = (int[])triangles.Clone(), uv = (Vector2[])uv.Clone(), colors = (Color[])colors.Clone() };
		}

		public void RecalculateBounds()
		{
		}
	}
}
