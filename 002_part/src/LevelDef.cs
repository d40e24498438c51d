/// <summary>
/// A player level, from the levels chart.
/// </summary>
public class LevelDef : CSVReaderItemBase
{
	public int level;
	public int requiredExperience;

	public override void LoadEntry()
	{
		level = LoadInt("Level");
		requiredExperience = LoadInt("RequiredExperience");
	}
}
