/*
 * One bug collection entry: its guid, pattern ID and how many are owned.
 */
namespace BVModels
{
	public class BugCollectableState
	{
		public int guid;
		public int patternID;
		public int ownedNumber;
	}
}
