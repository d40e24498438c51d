using System;
using System.Text;

namespace skCollisionDetectors
{
	/// <summary>
	/// Ids exchanged with the server: Base64 of their text.
	/// </summary>
	public static class ServerData
	{
		public static string Process(string inData)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(inData ?? string.Empty));
		}

		public static string DeProcess(string inData)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(inData ?? string.Empty));
		}
	}
}
