/*
 * The camera's position as a two-float vector, plus a zoom value.
 */
namespace BVModels
{
	public class GameCamera
	{
		public BVVector2 position;
		public float zoom;
	}
}
