/*
 * An egg's guid, the guid of its dance floor, an int state and its species ID.
 */
namespace BVModels
{
	public class EggState
	{
		public int guid;
		public int danceFloorGuid;
		public int state;
		public string speciesId;
	}
}
