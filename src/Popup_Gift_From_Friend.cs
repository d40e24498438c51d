/*
 * Popup for a friend's gift: UpdateUI shows either the star or the gem icon by isStars, wraps
 * dialogText into the label and resizes the popup around it, and Start runs Show before the base
 * Start.
 */
using UnityEngine;

public class Popup_Gift_From_Friend : Popup 
{
	public exSprite iconUserImage;
	public TextMesh labelDialogText;
	public GameObject iconStar;
	public GameObject iconGem;
	public string dialogText = string.Empty;
	public bool isStars = true;
	
	public override void Start()
	{
		Show();
		base.Start();
	}

	public override void Show()
	{		
		base.Show();
		UpdateUI();
	}
	
	public override void ButtonRelease(string inAction)
	{
		base.ButtonRelease(inAction);
	}

	public override void UpdateUI()
	{
		if(isStars){
			iconStar.SetActive(true);
			iconGem.SetActive(false);
		} else {
			iconStar.SetActive(false);
			iconGem.SetActive(true);
		}
		
		labelDialogText.text = WordWrap.WrapText(dialogText, labelDialogText, 500, false);
		gameObject.GetComponent<ResizeToLabel>().UpdateSize();
	}
}
