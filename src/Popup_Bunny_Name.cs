using UnityEngine;

/// <summary>
/// Names the selected bunny: OK gives it the name typed on the phone's keyboard (at most the HUD's
/// maximum length) and counts towards the naming quest.
/// </summary>
public class Popup_Bunny_Name : Popup
{
	public const string NameQuestID = "698";

	private TouchScreenKeyboard _keyboard;

	public override void Show()
	{
		base.Show();
		_keyboard = TouchScreenKeyboard.Open(string.Empty);
	}

	public override void ButtonRelease(string inAction)
	{
		FSMBunny bunny = Zone.instance.selectedBunny;
		string typedName = _keyboard != null && _keyboard.text != null ? _keyboard.text : string.Empty;
		if (inAction == "OK" && bunny != null && typedName.Trim().Length > 0)
		{
			string newName = typedName.Trim();
			bunny.name = newName.Length > HUDManager.instance.maxNameLength ? newName.Substring(0, HUDManager.instance.maxNameLength) : newName;
			MonoSingleton<QuestData>.instance.IncrementQuestWithID(NameQuestID);
			InstantHide();
		}
		base.ButtonRelease(inAction);
	}
}
