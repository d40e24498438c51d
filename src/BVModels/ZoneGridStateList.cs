/*
 * The game state's zone grid entries, keyed by int in a dictionary created empty.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class ZoneGridStateList
	{
		public Dictionary<int, ZoneGridState> serializableItems = new Dictionary<int, ZoneGridState>();
	}
}
