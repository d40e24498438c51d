/// <summary>
/// Places gems in the garden; a bonus from the server makes the next ones richer.
/// </summary>
public class GemSpawner : MonoSingleton<GemSpawner>
{
	public bool gemSpawnBonus;
}
