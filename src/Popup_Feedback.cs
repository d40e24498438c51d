/// <summary>
/// Shows itself right after starting, so the popup appears once its object starts; UpdateUI has
/// nothing to refresh.
/// </summary>
public class Popup_Feedback : Popup
{
	public override void Start()
	{
		base.Start();
		this.Show();
	}

	public override void Show()
	{
		base.Show();
		this.UpdateUI();
	}

	public override void ButtonRelease(string inAction)
	{
		base.ButtonRelease(inAction);
	}

	public override void UpdateUI()
	{
	}

	public override void Exit_Popup()
	{
		base.Exit_Popup();
	}
}
