/*
 * A plain x, y, z, w quaternion, stored as FurnitureState.rotation.
 */
namespace BVModels
{
	public class BVQuaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;
	}
}
