/*
 * A gem in the world, with its guid, gem ID and position.
 */
namespace BVModels
{
	public class GemState
	{
		public int guid;
		public int gemId;
		public BVVector3 position;
	}
}
