/// <summary>
/// Shows dialogText as given, without wrapping, and shows or hides its hide button from
/// showHideButton each time UpdateUI runs, which Show calls.
/// </summary>
public class Popup_Generic_Dialog : Popup
{
	public UnityEngine.GameObject hideButton;

	public string dialogText;

	public UnityEngine.TextMesh labelDialogText;

	public bool showHideButton = true;

	public override void Start()
	{
		base.Start();
	}

	public override void Show()
	{
		base.Show();
		this.UpdateUI();
	}

	public override void UpdateUI()
	{
		if (!this.showHideButton)
		{
			this.hideButton.SetActive(false);
		}
		else
		{
			this.hideButton.SetActive(true);
		}
		this.labelDialogText.text = this.dialogText;
	}
}
