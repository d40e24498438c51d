using UnityEngine;

/// <summary>
/// Owns the HUD popups (its children) and shows them by name.
/// </summary>
public class HUDManager : MonoBehaviour
{
	public static HUDManager instance { get; private set; }

	private Popup _activePopup;

	private void Awake()
	{
		instance = this;
	}

	public Popup GetPopupPrefabWithName(string inName)
	{
		foreach (Popup popup in GetComponentsInChildren<Popup>(true))
		{
			if (popup.name == inName)
				return popup;
		}

		Debug.LogError("Popup " + inName + " not found");
		return null;
	}

	public void ShowPopup(string inName)
	{
		ShowPopup(inName, true, false);
	}

	/// <summary>
	/// inHideActivePopup closes the popup shown last; inOnTop moves the popup in front of every
	/// other shown popup, so it is drawn and touched first.
	/// </summary>
	public void ShowPopup(string inName, bool inHideActivePopup, bool inOnTop = false)
	{
		Popup popup = GetPopupPrefabWithName(inName);
		if (popup == null)
			return;

		if (inHideActivePopup && _activePopup != null && _activePopup != popup && _activePopup.shown)
			_activePopup.InstantHide();

		if (inOnTop)
		{
			Vector3 position = popup.transform.localPosition;
			foreach (Popup other in GetComponentsInChildren<Popup>())
			{
				if (other != popup && other.shown && other.transform.localPosition.z <= position.z)
					position.z = other.transform.localPosition.z - 1f;
			}
			popup.transform.localPosition = position;
		}

		popup.Show();
		_activePopup = popup;
	}
}
