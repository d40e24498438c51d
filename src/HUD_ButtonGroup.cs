using UnityEngine;

/// <summary>
/// A row of HUD buttons, in order; the tutorial enables only the ones its step needs. A button's
/// action is the name of the popup it shows.
/// </summary>
public class HUD_ButtonGroup : ButtonResponder
{
	public Button[] buttons = new Button[0];

	protected void SetEnableAt(params bool[] inEnable)
	{
		for (int i = 0; i < buttons.Length && i < inEnable.Length; i++)
		{
			if (inEnable[i])
				buttons[i].Enable();
			else
				buttons[i].Disable();
		}
	}

	public void setEnableAll(bool inEnable)
	{
		foreach (Button button in buttons)
		{
			if (inEnable)
				button.Enable();
			else
				button.Disable();
		}
	}

	public override void ButtonRelease(string inAction)
	{
		HUDManager.instance.ShowPopup(inAction);
	}
}
