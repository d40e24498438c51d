/*
 * Inventory items kept in order in a plain list rather than keyed, created empty.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class InventoryList
	{
		public List<InventoryItemObj> serializableItems = new List<InventoryItemObj>();
	}
}
