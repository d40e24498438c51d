/*
 * Shows one bug pattern in the bug collection list. UpdateUI looks up the pattern by patternID and
 * shows ??? with an unknown icon while none are owned. It also toggles the rare icon and, when
 * active, loads the pattern icon and reapplies the scroller's clipping.
 */
using UnityEngine;



public class Button_BugItem : Button_RubberBandBase 

{

	/// <summary>
	/// -1 means no pattern is assigned, and UpdateUI then does nothing.
	/// </summary>
	[HideInInspector]

	public int patternID = -1;



	public TextMesh labelName;

	public TextMesh labelDescription;

	public TextMesh labelOwnedNumber;

	public GameObject iconRare;

	public GameObject iconUnknown;

	public GameObject normalBug;

	public TextureLoader iconLoader;





	//update the info display

	public override void UpdateUI()

	{

		if (patternID == -1)

			return;

		

		BugPatternDef patternDef = BugData.instance.GetPatternDefWithID(patternID);

		if (patternDef == null)

			return;

		

		// The count is shown even when it is zero.
		labelOwnedNumber.text = string.Empty + patternDef.ownedNumber;

		if (patternDef.ownedNumber == 0)

		{

			labelName.text = "???";

			iconUnknown.SetActive(true);

			normalBug.SetActive(false);

		}

		else

		{

			labelName.text = patternDef.patternName;

			iconUnknown.SetActive(false);

			normalBug.SetActive(true);

		}

			

		if (patternDef.isRare)

		{

			iconRare.SetActive(true);

		}

		else

		{

			iconRare.SetActive(false);

		}

		

		if(gameObject.activeInHierarchy)

		{

			iconLoader.SetTextureAndReload(patternDef.iconName, string.Empty);

			Popup_Bugs.instance.scroller.spriteClipper.SetClipRecursively(transform);

		}

	}

}
