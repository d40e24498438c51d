using UnityEngine;

/// <summary>
/// Shown over a selected plant patch while its plant grows: the time left, and Finish Now.
/// </summary>
public class Popup_PlantPatch_Edit : Popup
{
	public Button buttonFinishNow;
	public TextMesh labelTimeLeft;
}
