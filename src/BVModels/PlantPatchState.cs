/*
 * A plant patch's plant def, its growth, pick and bonus times, the time since planting and a
 * reserved food guid.
 */
namespace BVModels
{
	public class PlantPatchState
	{
		public int guid;
		public string plantDefId;
		public int growthTime;
		public int pickTime;
		public int bonusTime;
		public double timeSincePlanted;
		public int reservedFoodGuid;
	}
}
