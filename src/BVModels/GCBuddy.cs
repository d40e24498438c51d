/*
 * A buddy's player ID, alias and network string, listed in PlayerDataObj.gcBuddyList.
 */
namespace BVModels
{
	public class GCBuddy
	{
		public string playerId;
		public string alias;
		public string network;
	}
}
