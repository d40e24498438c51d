/*
 * One tally for CountData: a def ID, a type number and its count, stored under its guid.
 */
namespace BVModels
{
	public class CountState
	{
		public int guid;
		public string defID;
		public int typeID;
		public int count;
	}
}
