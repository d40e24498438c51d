using UnityEngine;

/// <summary>
/// A HUD panel shown and hidden by name through HUDManager. Its buttons send their actions to it.
/// </summary>
public class Popup : ButtonResponder
{
	public TextMesh titleLabel;
	public TextMeshLocalize fitTitleToBox;
	public bool isDrilldown = false;
	public exSpriteBorder spriteBubble;

	public bool shown { get; private set; }

	public virtual void Start()
	{
	}

	public virtual void UpdateUI()
	{
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
		shown = true;

		foreach (Button button in GetComponentsInChildren<Button>())
		{
			button.OnPopupShow();
		}
	}

	public virtual void Hide()
	{
		InstantHide();
	}

	public void InstantHide()
	{
		shown = false;
		gameObject.SetActive(false);
		Exit_Popup();
	}

	/// <summary>
	/// Runs once the popup has closed, however it was closed.
	/// </summary>
	public virtual void Exit_Popup()
	{
	}

	public override void ButtonRelease(string inAction)
	{
		switch (inAction)
		{
			case "HideWithTween":
				Hide();
				break;
			case "HideInstant":
				InstantHide();
				break;
		}
	}
}
