/*
 * The last guid handed out by each counter: general, singleton, zone grid and plant patch.
 */
namespace BVModels
{
	public class GuidControl
	{
		public int lastAssignedGUID;
		public int lastAssignedSingletonGUID;
		public int lastAssignedZoneGridGUID;
		public int lastAssignedPlantPatchGridGUID;
	}
}
