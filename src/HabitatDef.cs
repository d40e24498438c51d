/// <summary>
/// Where a species of bunny lives, from the habitats chart.
/// </summary>
public class HabitatDef : CSVReaderItemBase
{
	public string defID;
	public string iconName;

	public override void LoadEntry()
	{
		defID = LoadString("DefID");
		iconName = LoadString("IconName");
	}
}
