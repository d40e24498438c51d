/// <summary>
/// How far a tile is dug: Dig is ground still to dig, Rough is dug out.
/// </summary>
public enum DigStateEnum
{
	Dig,
	Rough
}
