/*
 * The tagged zone grid entries, keyed by int in a dictionary created empty.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class ZoneGridTaggedList
	{
		public Dictionary<int, ZoneGridTag> serializableItems = new Dictionary<int, ZoneGridTag>();
	}
}
