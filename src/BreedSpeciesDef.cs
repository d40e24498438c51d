/// <summary>
/// A species of bunny, from the species chart.
/// </summary>
public class BreedSpeciesDef : CSVReaderItemBase
{
	/// <summary>
	/// The lookup key for BreedData.GetSpeciesDefWithID, which returns the first species whose
	/// value matches.
	/// </summary>
	public string defID;
	public string storeName;
	public string habitatID;
	public bool isRare;
	public string birthAnnouncementName;
	public float energyGainPerMinute;
	public float gemMultiplier;
	public string bestInteractionType;

	/// <summary>
	/// Fills every field from the chart entry by column name, using LoadString, LoadBool and
	/// LoadFloat to match each field's type.
	/// </summary>
	public override void LoadEntry()
	{
		defID = LoadString("DefID");
		storeName = LoadString("StoreName");
		habitatID = LoadString("HabitatID");
		isRare = LoadBool("IsRare");
		birthAnnouncementName = LoadString("BirthAnnouncementName");
		energyGainPerMinute = LoadFloat("EnergyGainPerMinute");
		gemMultiplier = LoadFloat("GemMultiplier");
		bestInteractionType = LoadString("BestInteractionType");
	}
}
