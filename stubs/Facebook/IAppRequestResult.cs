// Stand-in of the Facebook SDK for Unity: the answer to an app request (invite) dialog.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IAppRequestResult
	{
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		string Error { get; }
	}
}
