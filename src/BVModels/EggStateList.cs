/*
 * The game state's eggs, keyed by int in a dictionary created empty.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class EggStateList
	{
		public Dictionary<int, EggState> serializableItems = new Dictionary<int, EggState>();
	}
}
