/*
 * Fill-mode bar: Show marks the popup as a drilldown and switches the zone to Fill interaction,
 * Close hides it with a slide sound, and Exit_Popup returns the zone to Normal mode.
 */
using UnityEngine;

public class Popup_ModeBar_Filling : Popup
{
	public override void UpdateUI()
	{
	}

	public override void Show()
	{
		isDrilldown = true;
		base.Show();

		Zone.instance.SetInteractMode(InteractMode.Fill);

		UpdateUI();
	}

	public override void ButtonRelease(string inAction)
	{
		switch(inAction)
		{
			case "Close":
				AudioManager.PlaySound("Button Slide 2");
				Hide();
				break;
		}
        base.ButtonRelease(inAction);
	}
	
	public override void Exit_Popup()
	{
		base.Exit_Popup();
		
		Zone.instance.SetInteractMode(InteractMode.Normal);
	}
}
