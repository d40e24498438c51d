/*
 * The game state's bugs, keyed by int in a dictionary created empty.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class BugStateList
	{
		public Dictionary<int, BugState> serializableItems = new Dictionary<int, BugState>();
	}
}
