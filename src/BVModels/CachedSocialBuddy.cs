/*
 * A buddy's social account type, social ID and alias, cached in the PlayerDataObj buddy lists.
 */
namespace BVModels
{
	public class CachedSocialBuddy
	{
		public string socialAccountType;
		public string socialId;
		public string alias;
	}
}
