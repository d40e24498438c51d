using System.Collections.Generic;

/// <summary>
/// The digging mode bar: while it shows, the den is in dig mode with its grid overlay, and tiles
/// tapped in the den are marked for digging; Go closes it and the bunnies dig the marked tiles,
/// Cancel takes off the marks made and closes it.
/// </summary>
public class Popup_ModeBar_Digging : Popup
{
	public Button buttonGo;
	public Button buttonCancel;

	public override void Show()
	{
		base.Show();
		Zone.instance.SetInteractMode(InteractMode.Dig);
	}

	/// <summary>
	/// The tutorial has let Go on: the bar shows again, its buttons as they now are.
	/// </summary>
	public void ShowInTutorial()
	{
		Show();
	}

	public override void ButtonRelease(string inAction)
	{
		switch (inAction)
		{
			case "Go":
				Hide();
				break;
			case "Cancel":
				foreach (ZoneGridElement tile in new List<ZoneGridElement>(Zone.instance.digTiles))
					Zone.instance.MarkTile(tile, false);
				Hide();
				break;
		}
		base.ButtonRelease(inAction);
	}

	public override void Exit_Popup()
	{
		base.Exit_Popup();
		if (Zone.instance == null)
			return;
		Zone.instance.SetInteractMode(InteractMode.Normal);
	}
}
