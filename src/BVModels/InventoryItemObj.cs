/*
 * An inventory entry: its def ID and number owned, plus fields for a bunny's name, energy and
 * experience.
 */
namespace BVModels
{
	public class InventoryItemObj
	{
		public int guid;
		public string defID;
		public int ownedNumber;
		public string bunnyName;
		public float bunnyEnergy;
		public int bunnyExperience;
	}
}
