/// <summary>
/// Hands out the ids of the player's world objects.
/// </summary>
public class GUIDControl
{
}
