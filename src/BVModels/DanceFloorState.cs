/*
 * A dance floor's guid, int state, species ID and the guid of the egg it reserves.
 */
namespace BVModels
{
	public class DanceFloorState
	{
		public int guid;
		public int state;
		public string speciesId;
		public int eggReservedGuid;
	}
}
