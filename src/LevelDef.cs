/// <summary>
/// A player level, from the levels chart: the experience it needs, the stars it gives, the garden
/// plots open at it (';' separated) and the bunnies the player may keep.
/// </summary>
public class LevelDef : CSVReaderItemBase
{
	public int level;
	public int requiredExperience;
	public int giveStars;
	public string[] patchesUnlocked;
	public int bunnyCount;

	public override void LoadEntry()
	{
		level = LoadInt("Level");
		requiredExperience = LoadInt("RequiredExperience");
		giveStars = LoadInt("GiveStars");
		patchesUnlocked = LoadStringArray("PatchesUnlocked");
		bunnyCount = LoadInt("BunnyCount");
	}
}
