using UnityEngine;

/// <summary>
/// A new bunny is born; the player may share the news.
/// </summary>
public class Popup_Bunny_Birth : Popup
{
	public GameObject shareButton;
	public BreedSpeciesDef postedSpecies;

	/// <summary>
	/// The birth has been shared: it cannot be shared again.
	/// </summary>
	public void OnSuccessfulPost(BreedSpeciesDef inSpeciesDef)
	{
		postedSpecies = inSpeciesDef;
		if (shareButton != null)
			shareButton.SetActive(false);
	}
}
