/*
 * The player's progress: gems, stars, experience, inventory, bug collection, star gifts, tutorial
 * state, flags, the news version seen and the buddy lists. The three buddy lists start empty,
 * while inventory and bugCollectionList start null until assigned.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class PlayerDataObj
	{
		public int gems;
		public int stars;
		public int experience;
		public InventoryList inventory;
		public BugCollectionList bugCollectionList;
		public int starGifts;
		public bool tutorialCompleted;
		public int playerFlags;
		public string newsVersionSeen;
		public int numTTOpenOrResume;
		public List<GCBuddy> gcBuddyList = new List<GCBuddy>();
		public List<CachedSocialBuddy> cachedFacebookBuddyList = new List<CachedSocialBuddy>();
		public List<CachedSocialBuddy> cachedGameCenterBuddyList = new List<CachedSocialBuddy>();
	}
}
