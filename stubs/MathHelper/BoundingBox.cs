// Stand-in of a small math helper plug-in: MathHelper's BoundingBox, an axis-aligned box from its corners.
using UnityEngine;

namespace MathHelper
{
	public struct BoundingBox
	{
		public Vector3 Min;
		public Vector3 Max;

		public BoundingBox(Vector3 min, Vector3 max)
		{
			Min = min;
			Max = max;
		}
	}
}
