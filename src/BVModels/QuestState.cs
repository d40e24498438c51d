/*
 * A quest's guid, def ID and progress, with its completed, complete-when-unlocked and collected
 * flags.
 */
namespace BVModels
{
	public class QuestState
	{
		public int guid;
		public string defID;
		public int progress;
		public bool isCompleted;
		public bool completeWhenUnlocked;
		public bool isCollected;
	}
}
