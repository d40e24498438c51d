// Stand-in of the Facebook SDK for Unity: the answer to a Graph API call.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IGraphResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
	}
}
