/// <summary>
/// Shows dialogText wrapped to a width of 1800 within its label, rewrapping on every Show.
/// </summary>
public class Popup_Error_Dialog : Popup
{
	public string dialogText;

	public UnityEngine.TextMesh labelDialogText;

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
		this.labelDialogText.text = WordWrap.WrapText(this.dialogText, this.labelDialogText, 1800, false);
	}
}
