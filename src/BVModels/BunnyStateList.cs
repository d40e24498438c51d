/*
 * All bunnies in the game state, keyed by int in a dictionary created empty.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class BunnyStateList
	{
		public Dictionary<int, BunnyState> serializableItems = new Dictionary<int, BunnyState>();
	}
}
