/*
 * CountState entries keyed by guid; CountData assigns the keys 1, 2, 3 in turn.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class CountStateList
	{
		public Dictionary<int, CountState> serializableItems = new Dictionary<int, CountState>();
	}
}
