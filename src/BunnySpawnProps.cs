using UnityEngine;

/// <summary>
/// What a new bunny is spawned with.
/// </summary>
public class BunnySpawnProps
{
	public int guid;
	public Vector2 tilePos;
	public string bunnyDefID;
	public int experience;
	public int energy;
}
