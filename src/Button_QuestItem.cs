/*
 * Shows one quest in the log: its name, description, XP and star or gem reward, and up to four
 * required sub-quests with progress and check marks. It also handles the Collect and
 * debug-complete actions. Each action first changes the quest, then refreshes the active quest
 * list, then asks the Quest_Log popup to refresh its buttons. The inherited OnEnable calls
 * UpdateUI, which reads questDef without a null check, so questDef must be assigned before the row
 * is enabled.
 */
using UnityEngine;

public class Button_QuestItem : Button_RubberBandBase
{
    public QuestDef questDef = null;
    public TextMesh labelName = null;
    public TextMesh labelDescription = null;
    public TextMesh labelXPNum = null;
    public TextMesh labelGemNum = null;
    public GameObject iconGems = null;
    public GameObject iconStars = null;
    public TextureLoader iconQuestTypeLoader = null;
    public GameObject[] groupReqs = null;
    public TextureLoader[] iconReqs = null;
    public TextMesh[] countReqs = null;
    public GameObject[] checkReqs = null;
    public Button buttonCollect = null;
    public GameObject buttonDebugComplete = null;

    public override void ButtonRelease(string inAction)
    {
        switch (inAction)
        {
            // Debug completion only acts once the whole tutorial is completed. Otherwise the
            // action falls straight through to the base release and the quest is left unchanged.
            case "DEBUG:COMPLETE":
                if(MonoSingleton<TutorialManager>.instance.IsEntireTutorialCompleted())
                {
                    questDef.CompleteQuest();
                    MonoSingleton<QuestData>.instance.RefreshActiveQuests();

                    ((Popup_Quest_Items)HUDManager.instance.GetPopupPrefabWithName( "Quest_Log" )).RefreshQuestButtons();
                }
                break;

            case "Collect":
                // Collect has no guard of its own. UpdateUI only enables buttonCollect when the
                // quest is completed and not yet collected.
                questDef.CollectReward();
                MonoSingleton<QuestData>.instance.RefreshActiveQuests();

                ((Popup_Quest_Items)HUDManager.instance.GetPopupPrefabWithName( "Quest_Log" )).RefreshQuestButtons();

                break;
        }

        base.ButtonRelease( inAction );
    }
    
    public override void UpdateUI()
    {
        // The debug button is only ever hidden here, never re-shown. Once the tutorial check
        // fails, the button stays off on this instance.
        if( buttonDebugComplete != null && !MonoSingleton<TutorialManager>.instance.IsEntireTutorialCompleted())
        {
            buttonDebugComplete.SetActive(false);
        }

        labelName.text = questDef.questName;
        labelDescription.text = WordWrap.WrapText( questDef.questDescription, labelDescription, 1500, false );

        labelXPNum.text = questDef.giveExp.ToString();

        // Stars take precedence. If giveStars is positive, the star icon and star count show and
        // giveGems is not displayed. Otherwise the gem icon shows giveGems, even when it is 0.
        // Both counts use labelGemNum.
        if( questDef.giveStars > 0 )
        {
            iconStars.SetActive( true );
            iconGems.SetActive( false );

            labelGemNum.text = questDef.giveStars.ToString( "N0" );
        }
        else
        {
            iconStars.SetActive( false );
            iconGems.SetActive( true );

            labelGemNum.text = questDef.giveGems.ToString( "N0" );
        }

        if( questDef.isCompleted && !questDef.isCollected )
        {
            buttonCollect.Enable( true );
        }
        else
        {
            buttonCollect.Disable( true );
        }

        // The quest-type icon is only reloaded when isSubQuest is the string "-1". For other
        // quests, the loader keeps whatever texture it already had.
        if( questDef.isSubQuest == "-1" )
        {
            iconQuestTypeLoader.SetTextureAndReload( questDef.iconName, string.Empty );
        }

        // All four slots are hidden first, so any slot skipped below stays hidden. Both loops
        // assume groupReqs, countReqs, checkReqs and iconReqs have at least four entries.
        for( int i = 0; i < 4; ++i )
        {
            groupReqs[i].SetActive( false );
        }

        for( int i = 0; i < 4; ++i )
        {
            if( i >= questDef.requiredSubQuests.Length )
            {
                continue;
            }

            // A "-1" entry is treated as a placeholder, but only at index 0. Later entries are
            // always looked up as IDs.
            if( i == 0 && questDef.requiredSubQuests[0] == "-1" )
            {
                continue;
            }

            QuestDef reqDef;
            reqDef = MonoSingleton<QuestData>.instance.GetQuestDefWithDefID( questDef.requiredSubQuests[i] );

            // A sub-quest that is not found, or whose useFanfare is false, leaves its slot hidden.
            // This can leave gaps, e.g. slots 0 and 2 shown with slot 1 hidden.
            if( reqDef == null || reqDef.useFanfare == false )
            {
                continue;
            }

            groupReqs[i].SetActive( true );

            // The count shows the larger of the plain counter and the number of GUID entries. For
            // example, progress 2 with 3 GUIDs and requiredQuantity 5 reads "3/5".
            countReqs[i].text = Mathf.Max( reqDef.progress, reqDef.progressByGUID.Count ) + "/" + reqDef.requiredQuantity;

            if( reqDef.isCompleted )
            {
                checkReqs[i].SetActive( true );
            }
            else
            {
                checkReqs[i].SetActive( false );
            }

            // An icon whose name contains "furniture" uses the mask-colour shader with a mask
            // texture named iconName + "_alpha", tinted by its furniture colour (white when the
            // colour ID is "-1"). Any other icon uses the vertex-tint shader, no mask and white.
            if( reqDef.iconName.Contains("furniture") )
            {
                if( reqDef.iconFurnitureColorID != "-1" )
                {
                    FurnitureColorDef furnDef = MonoSingleton<ItemData>.instance.GetFurnitureColorDefWithID( reqDef.iconFurnitureColorID );
                    iconReqs[i].useColor = furnDef.color;
                }
                else
                {
                    iconReqs[i].useColor = Color.white;
                }

                iconReqs[i].useShader = Shader.Find( "SBI Mobile/Transparent/Diffuse (Alpha) (Mask Color Tint) (Clipping)" );
                iconReqs[i].SetTextureAndReload( reqDef.iconName, reqDef.iconName + "_alpha" );
            }
            else
            {
                iconReqs[i].useShader = Shader.Find( "SBI Mobile/Transparent/Diffuse (Alpha) (Vertex Tint) (Clipping)" );
                iconReqs[i].useColor = Color.white;
                iconReqs[i].SetTextureAndReload( reqDef.iconName, string.Empty );
            }

            // The scale is iconScale times 64 on every axis, e.g. iconScale 1.5 gives 96.
            iconReqs[i].transform.localScale = new Vector3( reqDef.iconScale * 64, reqDef.iconScale * 64, reqDef.iconScale * 64 );
        }
    }

}
