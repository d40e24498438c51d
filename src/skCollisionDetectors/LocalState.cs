using System;
using System.Text;

namespace skCollisionDetectors
{
	/// <summary>
	/// A saved state as it travels to the server: Base64 of its text. The den's alias is not used.
	/// </summary>
	public class LocalState
	{
		public static string Process(string inData, string inAlias)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(inData ?? string.Empty));
		}

		public static string DeProcess(string inData, string inAlias)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(inData ?? string.Empty));
		}
	}
}
