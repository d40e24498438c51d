// Stand-in of a small math helper plug-in: MathHelper's CollisionHelper, the overlap test of two boxes.
namespace MathHelper
{
	public static class CollisionHelper
	{
		// Boxes that only touch at a face do not intersect.
		public static bool BoxIntersectsBox(ref BoundingBox a, ref BoundingBox b)
		{
			return a.Min.x < b.Max.x && b.Min.x < a.Max.x
				&& a.Min.y < b.Max.y && b.Min.y < a.Max.y
				&& a.Min.z < b.Max.z && b.Min.z < a.Max.z;
		}
	}
}
