/*
 * One bunny's guid, experience, energy, species def ID, name, position, and the furniture guid and
 * node index it interacts with.
 */
namespace BVModels
{
	public class BunnyState
	{
		public int guid;
		public int experience;
		public float energy;
		public string bunnyDefID;
		public string name;
		public BVVector3 position;
		public int interactFurnitureGuid;
		public int interactiveNodeIdx;
	}
}
