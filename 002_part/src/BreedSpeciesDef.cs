/// <summary>
/// A species of bunny.
/// </summary>
public class BreedSpeciesDef : CSVReaderItemBase
{
	public string birthAnnouncementName;

	public override void LoadEntry()
	{
		birthAnnouncementName = LoadString("BirthAnnouncementName");
	}
}
