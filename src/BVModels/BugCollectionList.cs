/*
 * Bug collection entries keyed by int, in a dictionary that starts empty rather than null.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class BugCollectionList
	{
		public Dictionary<int, BugCollectableState> serializableItems = new Dictionary<int, BugCollectableState>();
	}
}
