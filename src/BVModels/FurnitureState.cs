/*
 * A placed furniture item: its def ID, tile position, game rotation and quaternion rotation, gem
 * amount and two quest flags.
 */
namespace BVModels
{
	public class FurnitureState
	{
		public int guid;
		public string furnitureDefID;
		public BVVector3 tilePos;
		public float gameRotation;
		public BVQuaternion rotation;
		public double currentGems;
		public bool didSetPlaceQuest;
		public bool didSetInteractQuest;
	}
}
