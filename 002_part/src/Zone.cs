using UnityEngine;

/// <summary>
/// The player's underground garden: what the player is doing in it and what is selected.
/// </summary>
public class Zone : MonoBehaviour
{
	public static Zone instance { get; private set; }

	public InteractMode interactMode = InteractMode.Normal;

	private Touchable _selectedTouchable;

	private void Awake()
	{
		instance = this;
	}

	public void SetInteractMode(InteractMode inMode)
	{
		interactMode = inMode;
	}

	public void SelectTouchable(Touchable inTouchable)
	{
		_selectedTouchable = inTouchable;
	}
}
