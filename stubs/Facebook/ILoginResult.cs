// Stand-in of the Facebook SDK for Unity: the answer to a sign-in (the game reads FB.IsLoggedIn instead).
namespace Facebook.Unity
{
	public interface ILoginResult
	{
	}
}
