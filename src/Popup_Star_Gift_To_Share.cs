/*
 * A popup whose "FriendList" button opens the buddy list, first hiding the quest and bug logs when
 * a server call may be attempted, or shows an offline buddy list otherwise. Every action, handled
 * or not, then reaches the base Popup.
 */
using UnityEngine;

public class Popup_Star_Gift_To_Share : Popup
{
    public TextMesh labelDescription;
    public TextMeshLocalize localizedTitle;
    public TextMeshLocalize localizedText;
	
	
	override public void Start()
	{
        base.Start(); 
	}
	
	override public void Show()
	{
		base.Show();
        UpdateUI();
	}
	
	
	override public void ButtonRelease(string inAction)
	{
		switch(inAction)
		{
            case "FriendList":
                {
                    // The connection check picks the path: online buddy list if it passes, the
                    // offline variant if not.
                    if (InternetConnectionControl.canAttemptVolatileServerCall())
                    {
                        if (HUDManager.instance.GetPopupPrefabWithName("Quest_Log").shown)
                        {
                            HUDManager.instance.GetPopupPrefabWithName("Quest_Log").InstantHide();
                        }

                        if (HUDManager.instance.GetPopupPrefabWithName("Bug_Log").shown)
                        {
                            HUDManager.instance.GetPopupPrefabWithName("Bug_Log").InstantHide();
                        }

                        // Skipped when already shown, so a repeated press does not show it again.
                        if (!HUDManager.instance.GetPopupPrefabWithName("Buddy_List").shown)
                        {
                            HUDManager.instance.ShowPopup("Buddy_List");
                        }
                    }
                    else
                    {
                        HUDManager.instance.ShowPopup("Buddy_List_Offline");
                    }
                    break;
                }
		}
		
		
		// Reached for every action, FriendList included, because the case only breaks.
		base.ButtonRelease(inAction);
	}
	
	
	/// <summary>
	/// Overrides the base refresh with no work, though Show still calls it.
	/// </summary>
	public override void UpdateUI()
	{
    }
}
