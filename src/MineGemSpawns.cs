using UnityEngine;

/// <summary>
/// The eight gem sparkles shown over a gem mine as its gems build up.
/// </summary>
public class MineGemSpawns : MonoBehaviour
{
	public Furniture parentFurniture;
	public ParticleSystem[] gemSpawns = new ParticleSystem[0];
}
