/*
 * The game state's furniture, keyed by int in a dictionary created empty.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class FurnitureStateList
	{
		public Dictionary<int, FurnitureState> serializableItems = new Dictionary<int, FurnitureState>();
	}
}
