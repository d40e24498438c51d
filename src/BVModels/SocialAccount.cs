/*
 * A linked social account's type, social ID and user name, which GlobalState keys by string. The
 * empty constructor leaves all three fields null, while the other constructor sets all three.
 */
namespace BVModels
{
	public class SocialAccount
	{
		public string accountType;
		public string socialId;
		public string userName;

		public SocialAccount()
		{
		}

		public SocialAccount(string accountType, string socialId, string userName)
		{
			this.accountType = accountType;
			this.socialId = socialId;
			this.userName = userName;
		}
	}
}
