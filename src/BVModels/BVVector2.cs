/*
 * A plain two-float vector, used for the game camera's position.
 */
namespace BVModels
{
	public class BVVector2
	{
		public float x;
		public float y;
	}
}
