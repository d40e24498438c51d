using UnityEngine;

/// <summary>
/// A colour furniture comes in, from the furniture colours chart (R, G, B from 0 to 255).
/// </summary>
public class FurnitureColorDef : CSVReaderItemBase
{
	public string defID;
	public Color color;

	public override void LoadEntry()
	{
		defID = LoadString("DefID");
		color = new Color(LoadInt("R") / 255f, LoadInt("G") / 255f, LoadInt("B") / 255f, 1f);
	}
}
