// Stand-in of the Unity engine (no Unity on this machine): WWWForm (url-encoded, or multipart when it holds binary data).
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<KeyValuePair<string, KeyValuePair<string, byte[]>>> files = new List<KeyValuePair<string, KeyValuePair<string, byte[]>>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			files.Add(new KeyValuePair<string, KeyValuePair<string, byte[]>>(fieldName, new KeyValuePair<string, byte[]>(fileName, contents)));
		}

		internal HttpContent ToContent()
		{
			if (files.Count == 0)
				return new FormUrlEncodedContent(fields);
			MultipartFormDataContent content = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> f in fields)
				content.Add(new StringContent(f.Value), f.Key);
			foreach (KeyValuePair<string, KeyValuePair<string, byte[]>> f in files)
			{
				ByteArrayContent data = new ByteArrayContent(f.Value.Value ?? new byte[0]);
				data.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
				content.Add(data, f.Key, f.Value.Key ?? "file.dat");
			}
			return content;
		}
	}
}
