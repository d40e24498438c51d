/*
 * Steps a cyclic index through groups on the "Next" and "Prev" button actions, wrapping at both
 * ends. It shows the selected name in currentGroupLabel and asks parentPopup to refresh.
 * GetCurrentGroupID reads the same index from groupIDs, so the two arrays are paired by position.
 */
using UnityEngine;

public class Spinner_Box : ButtonResponder
{
	private Zone zone;
	public TextMesh currentGroupLabel;
	public TextMesh currentGroupLabel2;
	public string[] groups;
	public string[] groupIDs;
	public int cGroupID;
	public Popup parentPopup;

	public void Start()
	{
	}

	public string GetCurrentGroupID()
	{
		return groupIDs[cGroupID];
	}

	public override void ButtonRelease(string inAction)
	{
		switch (inAction)
		{
		case "Next":
			Debug.Log("Next");
			cGroupID++;
			if (cGroupID > groups.Length - 1)
			{
				cGroupID = 0;
			}
			currentGroupLabel.text = groups[cGroupID];
			parentPopup.UpdateUI();
			break;
		case "Prev":
			Debug.Log("Previous");
			cGroupID--;
			if (cGroupID < 0)
			{
				cGroupID = groups.Length - 1;
			}
			currentGroupLabel.text = groups[cGroupID];
			parentPopup.UpdateUI();
			break;
		}
		// Every action, including unrecognised ones, is also passed on to the base responder.
		base.ButtonRelease(inAction);
	}

	public override bool TouchRelease()
	{
		return true;
	}

	public override bool TouchPress()
	{
		return true;
	}

	public override void TouchDrag()
	{
	}

	public void InitSpinnerOnSelect()
	{
		zone = Zone.instance;
	}
}
