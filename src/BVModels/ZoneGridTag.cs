/*
 * A tagged zone grid entry: its guid and a position.
 */
namespace BVModels
{
	public class ZoneGridTag
	{
		public int guid;
		public BVVector3 position;
	}
}
