/*
 * The game state's dance floors, keyed by int in a dictionary created empty.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class DanceFloorStateList
	{
		public Dictionary<int, DanceFloorState> serializableItems = new Dictionary<int, DanceFloorState>();
	}
}
