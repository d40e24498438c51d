/*
 * A bug in the world, with its guid, pattern ID and position.
 */
namespace BVModels
{
	public class BugState
	{
		public int guid;
		public int patternID;
		public BVVector3 position;
	}
}
