using UnityEngine;

/// <summary>
/// The first row of the level-up popup: the stars the level gives.
/// </summary>
public class Button_LevelUpItemStar : Button_RubberBandBase
{
	public TextMesh labelStarNum;
}
