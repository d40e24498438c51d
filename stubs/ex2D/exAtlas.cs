// Stand-in of the ex2D sprite plug-in: exAtlas, a texture holding named elements.
using UnityEngine;

public class exAtlas
{
	public Texture texture;
	public string[] elementNames = new string[0];

	public int GetIndexByName(string inName)
	{
		return System.Array.IndexOf(elementNames, inName);
	}
}
