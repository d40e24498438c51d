/*
 * The game state's gems, keyed by int in a dictionary created empty.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class GemStateList
	{
		public Dictionary<int, GemState> serializableItems = new Dictionary<int, GemState>();
	}
}
