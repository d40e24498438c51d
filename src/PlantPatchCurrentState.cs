/// <summary>
/// Growth stage of a plant patch, with Empty as the default value.
/// </summary>
public enum PlantPatchCurrentState
{
	Empty,
	GrowingPlant,
	Grown
}
