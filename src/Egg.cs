using UnityEngine;

/// <summary>
/// An egg laid on a dance floor, under its egg locator.
/// </summary>
public class Egg : MonoBehaviour
{
	public int guid;
	public int danceFloorGuid;
}
