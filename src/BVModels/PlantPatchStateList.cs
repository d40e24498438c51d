/*
 * The game state's plant patches, keyed by int in a dictionary created empty.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class PlantPatchStateList
	{
		public Dictionary<int, PlantPatchState> serializableItems = new Dictionary<int, PlantPatchState>();
	}
}
