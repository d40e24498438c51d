/// <summary>
/// A layer of earth the player can dig, from the dig layers chart, open from a level on.
/// </summary>
public class DigLayerDef : CSVReaderItemBase
{
	public int layerID;
	public int requiredLevel;

	public override void LoadEntry()
	{
		layerID = LoadInt("LayerID");
		requiredLevel = LoadInt("RequiredLevel");
	}
}
