/*
 * The game state's quests, keyed by int in a dictionary created empty.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class QuestStateList
	{
		public Dictionary<int, QuestState> serializableItems = new Dictionary<int, QuestState>();
	}
}
