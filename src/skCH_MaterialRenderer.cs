using System;
using System.Text;

/// <summary>
/// The reversible encoding of the data the game keeps on the device (Base64 of the UTF-8 text).
/// </summary>
public class skCH_MaterialRenderer
{
	public string Process(string inData)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(inData ?? string.Empty));
	}

	public string DeProcess(string inData)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(inData ?? string.Empty));
	}
}
