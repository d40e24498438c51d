using UnityEngine;

/// <summary>
/// A screenshot the player may share.
/// </summary>
public class Popup_Screenshot : Popup
{
	public GameObject shareButton;

	/// <summary>
	/// The screenshot has been shared: it cannot be shared again.
	/// </summary>
	public void OnSuccessfulPost()
	{
		if (shareButton != null)
			shareButton.SetActive(false);
	}
}
