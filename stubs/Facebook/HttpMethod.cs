// Stand-in of the Facebook SDK for Unity: the HTTP method of a Graph API call.
namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET
	}
}
