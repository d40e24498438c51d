// Stand-in of the Facebook SDK for Unity: one answer (sign-in, Graph call or app request), its JSON text and parsed form.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class FacebookResult : ILoginResult, IGraphResult, IAppRequestResult
	{
		public string Error { get; private set; }
		public string RawResult { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }

		public FacebookResult(object result, string error)
		{
			Error = error;
			RawResult = MiniJSON.Json.Serialize(result);
			ResultDictionary = MiniJSON.Json.Deserialize(RawResult) as IDictionary<string, object>;
		}
	}
}
