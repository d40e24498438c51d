/// <summary>
/// Shows a word-wrapped body and an optional title, resizing the popup to the wrapped text.
/// showHideButton decides whether the hide button appears and is reset to true on exit, so each
/// caller that wants it hidden must clear it again before showing.
/// </summary>
public class Popup_Description : Popup
{
	public string dialogText;

	public string titleText;

	public int wordWrapWidth;

	public UnityEngine.GameObject hideButton;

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

	public override void ButtonRelease(string inAction)
	{
		base.ButtonRelease(inAction);
	}

	public void SetText(string inText)
	{
		this.dialogText = inText;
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
		// Empty text keeps the previous label and size.
		if (this.dialogText != string.Empty)
		{
			this.labelDialogText.text = WordWrap.WrapText(this.dialogText, this.labelDialogText, this.wordWrapWidth, false);
			base.gameObject.GetComponent<ResizeToLabel>().UpdateSize();
		}
		if (this.titleText != string.Empty)
		{
			this.titleLabel.text = this.titleText;
			if (this.fitTitleToBox != null)
			{
				this.fitTitleToBox.Localize();
			}
		}
	}

	public override void Exit_Popup()
	{
		this.showHideButton = true;
		base.Exit_Popup();
	}
}
