/*
 * Bunnies held in GameState.bunnyInteractingList, keyed by int, with the same shape as
 * BunnyStateList.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class BunnyInteractingList
	{
		public Dictionary<int, BunnyState> serializableItems = new Dictionary<int, BunnyState>();
	}
}
