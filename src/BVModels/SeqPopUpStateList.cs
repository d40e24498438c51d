/*
 * The game state's popup records, keyed by int in a dictionary created empty.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class SeqPopUpStateList
	{
		public Dictionary<int, SeqPopUpState> serializableItems = new Dictionary<int, SeqPopUpState>();
	}
}
