using UnityEngine;

/// <summary>
/// Owns the HUD popups (its children) and shows them by name.
/// </summary>
public class HUDManager : MonoBehaviour
{
	public static HUDManager instance { get; private set; }

	public int maxNameLength = 16;
	public bool useSilhouette = true;
	public bool showNewSaleSilhouette = false;
	public bool showAllBreeingSilhouettes = false;
	public bool showOnlyRareSilhouettes = false;
	// Shown over a piece of furniture dragged where it cannot go.
	public GameObject globalIconRejectDrag;
	public HUD_LeftButtons leftButtons;
	public HUD_RightButtons rightButtons;
	// Objects the HUD copies, such as the tutorial's arrows.
	public GameObject[] templatePrefabs = new GameObject[0];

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

	public GameObject GetTemplatePrefabWithName(string inName)
	{
		foreach (GameObject template in templatePrefabs)
		{
			if (template.name == inName)
				return template;
		}

		Debug.LogError("Template " + inName + " not found");
		return null;
	}

	public void HideActivePopup()
	{
		if (_activePopup != null && _activePopup.shown)
			_activePopup.Hide();
	}

	/// <summary>
	/// Forgets the popup shown last, closing it first when inHide.
	/// </summary>
	public void ClearActivePopup(bool inHide)
	{
		if (inHide && _activePopup != null && _activePopup.shown)
			_activePopup.InstantHide();
		_activePopup = null;
	}

	public void ShowPopup(string inName)
	{
		ShowPopup(inName, true, false);
	}

	/// <summary>
	/// inHideActivePopup closes the popup shown last; inOnTop moves the popup in front of every
	/// other shown popup, far enough that its buttons stand in front of the other's rows, so it is
	/// drawn and touched first.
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
					position.z = other.transform.localPosition.z - 10f;
			}
			popup.transform.localPosition = position;
		}

		popup.Show();
		_activePopup = popup;
	}

	public void ShowOkPopup(string inTitle, string inText, string inButtonText, System.Action inOkCallBack)
	{
		Popup_OK_Dialog popup = (Popup_OK_Dialog)GetPopupPrefabWithName("OK_Dialog");
		if (popup == null)
			return;

		popup.UpdateTitle(inTitle);
		popup.dialogText = inText;
		popup.buttonText = inButtonText;
		popup.okReleasedCallBack = inOkCallBack;
		ShowPopup("OK_Dialog", false, true);
	}

	public void ShowOkPopupLocalized(string inTitleKey, string inTextKey, string inButtonKey, System.Action inOkCallBack)
	{
		ShowOkPopup(LocalizationData.GetString(inTitleKey), LocalizationData.GetString(inTextKey), LocalizationData.GetString(inButtonKey), inOkCallBack);
	}

	/// <summary>
	/// Closes every popup, as the player's scene is left.
	/// </summary>
	public void DeInit()
	{
		foreach (Popup popup in GetComponentsInChildren<Popup>())
		{
			if (popup.shown)
				popup.InstantHide();
		}
		_activePopup = null;
	}
}
