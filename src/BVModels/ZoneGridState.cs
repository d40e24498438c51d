/*
 * A zone grid entry's state and props values, its wallpaper, floor and pipe IDs, and hp.
 */
namespace BVModels
{
	public class ZoneGridState
	{
		public int guid;
		public int state;
		public int props;
		public string wallPaperId;
		public string floorId;
		public string pipeId;
		public float hp;
	}
}
