/*
 * Walks a new player through the first den as a chain of guided steps. In each step a shared arrow
 * points at the next thing to tap, dialogs are queued on the sequential popup manager, and the
 * step's quest is incremented once the player has done the action. Each step keeps its progress in
 * its own stage counter, which its update handler advances by polling popup flags, the dialog
 * queue and the state timer. Every enter handler sets currentStateName and then calls enterState,
 * which locks the HUD and revokes permissions so the step can re-grant only what it needs; every
 * exit handler records prevStateName. Init must run before any step, because the steps read the
 * arrows and popups it sets up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tutorial state machine. Each step is one registered state that the machine enters when its enter
/// query passes and leaves when its exit query passes. Most steps are gated on a quest ID, so on a
/// reload any step whose quest is already complete is skipped.
/// </summary>
public class FSMTutorial : SimpleState
{
    /// <summary>
    /// Guards Init, so the arrows are instantiated and the popups looked up only once; later calls
    /// do nothing.
    /// </summary>
    private bool inited = false;

    /// <summary>
    /// Each enter handler sets this before calling enterState, because togglePlantPatchesTouchable
    /// switches on it. Setting it afterwards would apply the previous step's patch rule.
    /// </summary>
    private string currentStateName = "";
    /// <summary>
    /// Written by each exit handler. PortalBunny reads an empty value as a resumed session, and
    /// FollowBunny_Enter reads it to pick its delay.
    /// </summary>
    private string prevStateName = "";
    /// <summary>
    /// Taken from the same GameObject in Init.
    /// </summary>
    private SimpleStateMachine stateMachine = null;

    #region Public Locations
    /// <summary>
    /// Candidate camera targets for the underground view. Init copies one of them into
    /// undergroundCamLoc.
    /// </summary>
    readonly Vector3 undergroundCamLocTablet = new Vector3(5.0f, -2.0f, -8.0f);
    readonly Vector3 undergroundCamLocPhone = new Vector3(4.8f, -2.55f, -8.0f);
    readonly Vector3 undergroundCamLocPhone4Series = new Vector3(3.0f, -2.55f, -8.0f);
	/// <summary>
	/// Second camera target. DigAnotherRoom stage 6 and PlaceTramp_Enter use it directly, whatever
	/// layout undergroundCamLoc holds.
	/// </summary>
	readonly Vector3 undergroundCam2LocPhone4Series = new Vector3(9.0f, -4.0f, -8.0f);
    /// <summary>
    /// HowToShop pans here and waits until the camera is within 0.1 units before pointing at the
    /// store.
    /// </summary>
    readonly Vector3 marketCamLoc = new Vector3(1.0f, 2.208496f, -5.598587f);
    /// <summary>
    /// ShowPortal places both its portal and its burst effects at this point.
    /// </summary>
    readonly Vector3 portalEffectLoc = new Vector3(14.0f, 3.376758f, 0.779f);
    /// <summary>
    /// Differs from portalEffectLoc only in z. PortalBunny uses it for the second burst.
    /// </summary>
    readonly Vector3 portalBurstEffectLoc = new Vector3(14.0f, 3.376758f, 0.0f);
    /// <summary>
    /// The target PortalCamera moves to.
    /// </summary>
    readonly Vector3 portalCamLoc = new Vector3(14.0f, 1.0f, -3.5f);

    /// <summary>
    /// The live underground target. The dig steps compare it with the phone-4 constant to choose
    /// how the hint arrow is set up.
    /// </summary>
    private Vector3 undergroundCamLoc = new Vector3(3.0f, -2.55f, -8.0f);
    #endregion

    #region Section Variables
    /// <summary>
    /// The main pointer, reused by every step. Steps compare its follow targets before
    /// reconfiguring it, so the arrow is not reset on every frame.
    /// </summary>
    public TutorialArrow arrow = null;
    /// <summary>
    /// Created in Init. The only other use is being hidden in NameBunny_Exit.
    /// </summary>
    public TutorialArrow arrow2 = null;

    #region ShowPortal
    public bool finishedPortal = false;
    /// <summary>
    /// Set by the StartTutorial update. Its enter query then fails, so that step runs at most once
    /// per session.
    /// </summary>
    public bool tutorialStarted = false;
    public GameObject portalObject = null;
    public GameObject portalBurstObject = null;
    /// <summary>
    /// Once set, ShowPortal returns at the top of every update, which prevents a second spawn of
    /// the first bunny.
    /// </summary>
    public bool spawnedBunny = false;
    #endregion

    #region Bunny Action Variables
    public Popup_Bunny_Card popupBunnyActions = null;
    public Popup_Bunny_Name popupBunnyName = null;
    /// <summary>
    /// The first child of the bunnies group, taken in NameBunny_Enter. OutOfEnergy_Enter and
    /// FeedCarrot_Exit fetch it again if it is still null, as happens when NameBunny was skipped.
    /// </summary>
    private Transform transBunny = null;
    /// <summary>
    /// Cached next to transBunny. OutOfEnergy polls its energy, and FeedCarrot_Exit adds energy
    /// through it.
    /// </summary>
    private FSMBunny fsmBunny = null;
    /// <summary>
    /// Runs from 0 to 5 inside NameBunny. It can fall back to 2 when the bunny card closes too
    /// early.
    /// </summary>
    private int nameBunnyStage = 0;
    #endregion

    #region Digging Variables
    public Popup_ModeBar_Digging popupDigging = null;
    /// <summary>
    /// Grid coordinates of the first den, with x as the column and y as the positive row, as passed
    /// to Zone.GetTile. DigDenBegin uses them for tagging and DigDenEnd for checking the digging.
    /// </summary>
    public List<Vector2> initialDenTiles = new List<Vector2>();
    /// <summary>
    /// An empty GameObject used only as a world-space anchor for the dig hint arrow. DigDenBegin
    /// creates it once, and DigAnotherRoom reuses it and moves it every update.
    /// </summary>
    private GameObject tempDigGO;
    private int digBeginStage = 0;
    #endregion

    #region Out Of Energy
    private int outOfEnergyStage = 0;
    #endregion

    #region Plant Carrot 1
    /// <summary>
    /// The one patch tracked by PlantCarrot, PickCarrot and PlantCarrot2. PickCarrot_Enter pauses
    /// it and sets its growth time.
    /// </summary>
    public PlantPatch firstPatch = null;
    public Popup_ModeBar_Inventory popupInventory = null;
    public Popup_PlantPatch_Edit popupPlantPatch = null;
    public Popup_YesNo_Dialog popupConfirmFinishWithStars = null;
    #endregion

    #region Feed Carrot
    private int feedCarrotStage = 0;
    #endregion

    #region Dig Den End
    private int digEndStage = 0;
    #endregion

    #region Interact Gem Dig
    private int gemDigStage = 0;
    #endregion

    #region Gem Collect
    private int gemCollectStage = 0;
    #endregion

    #region Portal Bunny
    private int portalBunnyStage = 0;
    #endregion

    #region Follow Bunny
    private int followBunnyStage = 0;
    /// <summary>
    /// Captured in FollowBunny_Enter, before this step's own exit overwrites prevStateName.
    /// </summary>
    private bool prevStateWasPortalBunny = false;
    #endregion

    #region Quest Log Variables
    /// <summary>
    /// Besides being polled by several steps, it is handed the arrow in InteractTramp_Exit.
    /// </summary>
    public Popup_Quest_Items popupQuestLog = null;
    public Popup_Tutorial_Dialog_No_Ok peckPopup = null;
    private int questLogStage = 0;
    #endregion

    #region Plant Carrot 2
    #endregion

    #region How To Shop Variables
    private int howToShopStage = 0;
    /// <summary>
    /// HowToShop stage 2 makes the arrow follow this model's transform.
    /// </summary>
    public GameObject storeModel = null;
    public GameObject storeModelButton = null;
    public Popup_ModeBar_Paint popupModeBarPaint = null;
    public Popup_Store_Categories popupStoreCategories = null;
    public Popup_Store_Category popupStoreCategory = null;
    public Popup_Store_Buy_Item popupStoreBuyItem = null;
    #endregion

    #region Finding Furniture Inventory Variables
    private int howToFindFurnInvStage = 0;
    #endregion

    #region Start Breeding Variables
    /// <summary>
    /// StartBreeding stage 10 hides or shows the dance floor arrow depending on whether this popup
    /// is open.
    /// </summary>
    private Popup_Breed_Start popupBreedStart = null;
    private int startBreedingStage = 0;
    #endregion

    #region Finish Breeding Variables
    private Popup_Breeding popupBreeding = null;
    private int finishBreedingStage = 0;
    #endregion

    #region Baby Bunny Variables
    private int babyBunnyStage = 0;
    private Popup_Bunny_Birth popupBirth = null;
    #endregion

    #region Get Gift From Peck
    private int getGiftFromPeckStage = 0;
    #endregion

    #region Dig Den room 2
    private int digAnotherRoomStage = 0;
    /// <summary>
    /// Tiles of the second room. DigAnotherRoom stage 6 checks them in the same way the first dig
    /// checks initialDenTiles.
    /// </summary>
    public List<Vector2> digRoomTiles = new List<Vector2>();
    #endregion

    #region Place Tramp
    private int placeTrampStage = 0;
    #endregion

    #region Interact Tramp
    private int interactTrampStage = 0;
    #endregion
    #endregion

    /// <summary>
    /// Registration order sets the order the steps run in. Each step's enter query only checks that
    /// its own quest is still incomplete, so moving a line here changes which step runs first.
    /// </summary>
    public override void RegisterStates()
    {
        // Each RegisterState call passes the name, the enter query, the exit query and the
        // per-update handler, then optional enter and exit handlers. StartTutorial has neither of
        // the last two, and Finish has only an enter handler.
        editorName = "FSMTutorial";

        // Start of Tutorial
        RegisterState("StartTutorial", StartTutorial_EnterQuery, StartTutorial_ExitQuery, StartTutorial);

        // Show the portal
        RegisterState("ShowPortal", ShowPortal_EnterQuery, ShowPortal_ExitQuery, ShowPortal, ShowPortal_Enter, ShowPortal_Exit);

        // Name the Bunny
        RegisterState("NameBunny", NameBunny_EnterQuery, NameBunny_ExitQuery, NameBunny, NameBunny_Enter, NameBunny_Exit);

        // Digging
        RegisterState("DigDenBegin", DigDenBegin_EnterQuery, DigDenBegin_ExitQuery, DigDenBegin, DigDenBegin_Enter, DigDenBegin_Exit);

        // Out Of Energy
        RegisterState("OutOfEnergy", OutOfEnergy_EnterQuery, OutOfEnergy_ExitQuery, OutOfEnergy, OutOfEnergy_Enter, OutOfEnergy_Exit);

        // Plant Carrot 1
        RegisterState("PlantCarrot", PlantCarrot_EnterQuery, PlantCarrot_ExitQuery, PlantCarrot, PlantCarrot_Enter, PlantCarrot_Exit);
        // PickCarrot follows PlantCarrot directly and works on the same firstPatch. Its quest is
        // 242, so quest IDs do not rise in step order.
        RegisterState("PickCarrot", PickCarrot_EnterQuery, PickCarrot_ExitQuery, PickCarrot, PickCarrot_Enter, PickCarrot_Exit);

        // Feed Bunny Carrot
        RegisterState("FeedCarrot", FeedCarrot_EnterQuery, FeedCarrot_ExitQuery, FeedCarrot, FeedCarrot_Enter, FeedCarrot_Exit);

        // Dig Den End
        RegisterState("DigDenEnd", DigDenEnd_EnterQuery, DigDenEnd_ExitQuery, DigDenEnd, DigDenEnd_Enter, DigDenEnd_Exit);

        // Interact with Gem Dig
        RegisterState("InteractGemDig", InteractGemDig_EnterQuery, InteractGemDig_ExitQuery, InteractGemDig, InteractGemDig_Enter, InteractGemDig_Exit);

        // Gem Collect
        RegisterState("GemCollect", GemCollect_EnterQuery, GemCollect_ExitQuery, GemCollect, GemCollect_Enter, GemCollect_Exit);

        // Portal Bunny
        RegisterState("PortalBunny", PortalBunny_EnterQuery, PortalBunny_ExitQuery, PortalBunny, PortalBunny_Enter, PortalBunny_Exit);

        // Follow Bunny
        RegisterState("FollowBunny", FollowBunny_EnterQuery, FollowBunny_ExitQuery, FollowBunny, FollowBunny_Enter, FollowBunny_Exit);

        // Quest Log
        RegisterState("QuestLog", QuestLog_EnterQuery, QuestLog_ExitQuery, QuestLog, QuestLog_Enter, QuestLog_Exit);

        // Plant Carrot 2
        RegisterState("PlantCarrot2", PlantCarrot2_EnterQuery, PlantCarrot2_ExitQuery, PlantCarrot2, PlantCarrot2_Enter, PlantCarrot2_Exit);

        // How To Shop
        RegisterState("HowToShop", HowToShop_EnterQuery, HowToShop_ExitQuery, HowToShop, HowToShop_Enter, HowToShop_Exit);

        // Finding Furniture Inventory
        RegisterState("FindFurnitureInventory", FindFurnitureInventory_EnterQuery, FindFurnitureInventory_ExitQuery, FindFurnitureInventory, FindFurnitureInventory_Enter, FindFurnitureInventory_Exit);

        // Start Breeding
        RegisterState("StartBreeding", StartBreeding_EnterQuery, StartBreeding_ExitQuery, StartBreeding, StartBreeding_Enter, StartBreeding_Exit);

        // Finish Breeding
        RegisterState("FinishBreeding", FinishBreeding_EnterQuery, FinishBreeding_ExitQuery, FinishBreeding, FinishBreeding_Enter, FinishBreeding_Exit);

        // Baby Bunny
        RegisterState("BabyBunny", BabyBunny_EnterQuery, BabyBunny_ExitQuery, BabyBunny, BabyBunny_Enter, BabyBunny_Exit);

        // Get Gift From Peck
        RegisterState("GetGiftFromPeck", GetGiftFromPeck_EnterQuery, GetGiftFromPeck_ExitQuery, GetGiftFromPeck, GetGiftFromPeck_Enter, GetGiftFromPeck_Exit);

        // Dig Den room 2
        RegisterState("DigAnotherRoom", DigAnotherRoom_EnterQuery, DigAnotherRoom_ExitQuery, DigAnotherRoom, DigAnotherRoom_Enter, DigAnotherRoom_Exit);

        // Place Tramp
        RegisterState("PlaceTramp", PlaceTramp_EnterQuery, PlaceTramp_ExitQuery, PlaceTramp, PlaceTramp_Enter, PlaceTramp_Exit);

        // Interact Tramp
        RegisterState("InteractTramp", InteractTramp_EnterQuery, InteractTramp_ExitQuery, InteractTramp, InteractTramp_Enter, InteractTramp_Exit);

        // End
        RegisterState("Finish", null, null, null, Finish_Enter, null);

    }

    /// <summary>
    /// Runs its body only once. It loads the popup prefabs and instantiates the two arrows that
    /// every state uses.
    /// </summary>
    public override void Init(int inGuid = -1)
    {
        if (!inited)
        {
            Debug.Log("FSMtutorial.Init()");

            inited = true;

            // Starting with an empty prevStateName is what lets PortalBunny recognise a session
            // that resumed past the earlier steps.
            currentStateName = "StartTutorial";
            prevStateName = string.Empty;

            undergroundCamLoc = undergroundCamLocTablet;

            // This assignment is the one in effect, so the comparisons with the phone-4 location
            // later in the file are true.
            undergroundCamLoc = undergroundCamLocPhone4Series;

            ///// HUD /////
            /// ARROW
            arrow = (Instantiate(HUDManager.instance.GetTemplatePrefabWithName("TutorialArrow1")) as GameObject).GetComponent<TutorialArrow>();
            // Both arrows are clones of HUD template prefabs. The popups below are only fetched
            // and cast, so a prefab whose component has the wrong type fails here at Init, not
            // later inside a step.
            arrow2 = (Instantiate(HUDManager.instance.GetTemplatePrefabWithName("TutorialArrow2")) as GameObject).GetComponent<TutorialArrow>();
            /// BUNNY CARD
            popupBunnyActions = (Popup_Bunny_Card)HUDManager.instance.GetPopupPrefabWithName("Bunny_Card");
            /// BUNNY NAME
            popupBunnyName = (Popup_Bunny_Name)HUDManager.instance.GetPopupPrefabWithName("Bunny_Name");
            /// DIGGING
            popupDigging = (Popup_ModeBar_Digging)HUDManager.instance.GetPopupPrefabWithName("ModeBar_Digging");
            // Watched by FindFurnitureInventory and PlaceTramp, which point the arrow at its
            // furniture button once it shows.
            popupModeBarPaint = (Popup_ModeBar_Paint)HUDManager.instance.GetPopupPrefabWithName("ModeBar_Paint");
            /// INVENTORY
            popupInventory = (Popup_ModeBar_Inventory)HUDManager.instance.GetPopupPrefabWithName("ModeBar_Seed");
            popupPlantPatch = (Popup_PlantPatch_Edit)HUDManager.instance.GetPopupPrefabWithName("Object_PlantPatch");
            // This yes/no dialog is watched by PickCarrot and FinishBreeding. Both hide their
            // Finish Now arrow while it is open.
            popupConfirmFinishWithStars = (Popup_YesNo_Dialog)HUDManager.instance.GetPopupPrefabWithName("YesNo_Dialog");
            // QUEST LOG
            popupQuestLog = (Popup_Quest_Items)HUDManager.instance.GetPopupPrefabWithName("Quest_Log");
            peckPopup = (Popup_Tutorial_Dialog_No_Ok)HUDManager.instance.GetPopupPrefabWithName("Tutorial_Dialog_No_Ok");
            // HOW TO SHOP
            popupStoreCategories = (Popup_Store_Categories)HUDManager.instance.GetPopupPrefabWithName("Shop");
            popupStoreCategory = (Popup_Store_Category)HUDManager.instance.GetPopupPrefabWithName("ShopCategory");
            popupStoreBuyItem = (Popup_Store_Buy_Item)HUDManager.instance.GetPopupPrefabWithName("Store_Buy_Item");
            // START BREEDING
            popupBreedStart = (Popup_Breed_Start)HUDManager.instance.GetPopupPrefabWithName("Object_BreedStart");
            // FINISH BREEDING
            popupBreeding = (Popup_Breeding)HUDManager.instance.GetPopupPrefabWithName("Object_Breeding");
            // BABY BUNNY
            popupBirth = (Popup_Bunny_Birth)HUDManager.instance.GetPopupPrefabWithName("Bunny_Birth");

            ///// HUD /////

            stateMachine = GetComponent<SimpleStateMachine>();
        }
    }

    /// <summary>
    /// Shared entry reset. It disables every HUD button, re-applies patch touchability, and revokes
    /// all TutorialManager permissions. Each step then re-grants only what it needs.
    /// </summary>
    private void enterState()
    {
        // The argument counts match the bars, 4 on the left and 5 on the right. FeedCarrot_Enter
        // later turns on right position 1 next to the food-button arrow, the dig steps turn on
        // right position 3 next to the dig-button arrow, and the quest-log steps turn on left
        // position 1.
        HUDManager.instance.leftButtons.SetEnable(false, false, false, false);
        HUDManager.instance.rightButtons.SetEnable(false, false, false, false, false);

        // Runs after currentStateName has been set, so the patch rule applied is the one for the
        // step being entered.
        togglePlantPatchesTouchable();

        // All four permissions are revoked on every entry. A step that needs one, such as
        // StartBreeding with furniture touches, sets it again after this call.
        MonoSingleton<TutorialManager>.instance.allowOpenStore = false;
        MonoSingleton<TutorialManager>.instance.allowBunnyCard = false;
        MonoSingleton<TutorialManager>.instance.allowUseDancefloor = false;
        MonoSingleton<TutorialManager>.instance.allowTouchFurniture = false;
    }

    /// <summary>
    /// Plant patches can be touched only in the listed states. Every other state locks them, and
    /// this runs on every state entry through enterState.
    /// </summary>
    private void togglePlantPatchesTouchable()
    {
        // The list names every state that allows touching patches. A state not listed, including
        // one added later, locks all patches.
        bool allowPatchTouch = false;

        switch (currentStateName)
        {
            case "PlantCarrot":
            case "PlantCarrot2":
            case "PickCarrot":
            case "PeckDisappear":
            case "HowToShop":
            case "FindFurnitureInventory":
            case "GetGiftFromPeck":
            case "FindGiftFromPeck":
            case "Finish":
                allowPatchTouch = true;
                break;
            default:
                allowPatchTouch = false;
                break;
        }

        // Children without a PlantPatch component are skipped.
        foreach (Transform patchTrans in Zone.instance.plantPatchesGroup)
        {
            PlantPatch patch = patchTrans.GetComponent<PlantPatch>();

            if (patch != null)
            {
                patch.SetTouchable(allowPatchTouch);
            }
        }
    }

    /// <summary>
    /// Returns the child with the smallest world x, which is the leftmost button in a scroller. It
    /// returns null if the group has no children.
    /// </summary>
    private Transform getSmallestXTrans(Transform transform)
    {
        Transform smallestTransform = null;

        foreach (Transform trans in transform)
        {
            // The comparison is strict, so when two children share the smallest x the earlier
            // child wins.
            if (smallestTransform == null || trans.position.x < smallestTransform.position.x)
                smallestTransform = trans;
        }

        return smallestTransform;
    }

    #region StartTutorial States.
    // QUERIES
    private bool StartTutorial_EnterQuery()
    {
        // Passes only until the StartTutorial update has set tutorialStarted once.
        return !tutorialStarted;
    }

    private bool StartTutorial_ExitQuery()
    {
        // Always true, so nothing keeps this step active once it has been entered.
        return true;
    }
    // QUERIES

    // UPDATES
    private void StartTutorial()
    {
        // The guard makes repeated updates harmless: the flag is set and logged only once.
        if (!tutorialStarted)
        {
            tutorialStarted = true;
            Debug.Log("TUT Start() !");
        }
    }
    // UPDATES
    #endregion

    #region Dialog Methods
    public void ShowDialogBoxWithText(string inText, string inAnalyticURI, float inDelay = 0.0f)
    {
        // A delay of exactly 0 queues the dialog at once. Any other value queues it from a
        // coroutine after that many seconds.
        if (inDelay == 0.0f)
            MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(new SequentialPopupItem { seqType = SequentialPopupType.TutorialDialog, dialogText = inText, analyticURI = inAnalyticURI });
        else
            StartCoroutine(DelayedShowDialogBoxWithText(inText, inAnalyticURI, inDelay));
    }

    /// <summary>
    /// Unity stops a coroutine when its GameObject is deactivated or destroyed, so a delayed dialog
    /// can be lost if that happens before the wait ends.
    /// </summary>
    IEnumerator DelayedShowDialogBoxWithText(string inText, string inAnalyticURI, float inDelay)
    {
        yield return new WaitForSeconds(inDelay);

        MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(new SequentialPopupItem { seqType = SequentialPopupType.TutorialDialog, dialogText = inText, analyticURI = inAnalyticURI });
    }

    /// <summary>
    /// Queues the no-OK variant of the tutorial dialog, with no analytic URI.
    /// </summary>
    public void ShowDialogBoxNoOkWithText(string inText)
    {
        MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(new SequentialPopupItem { seqType = SequentialPopupType.TutorialDialogNoOk, dialogText = inText });
    }

    #endregion

    #region Queries
    /// <summary>
    /// The dialog queue counts as empty when the sequential popup manager is inactive. Most stages
    /// wait for this before moving on.
    /// </summary>
    private bool SequentialQueueIsEmpty_Query()
    {
        return MonoSingleton<SequentialPopupManager>.instance.IsInactive();
    }

    /// <summary>
    /// Exit queries use this check so a step never leaves while its dialogs are still showing.
    /// </summary>
    private bool IsQuestCompleteAndSequentialQueueEmpty(string inQuestID)
    {
        // The queue check comes first, so the quest store is not queried while dialogs are still
        // showing.
        return SequentialQueueIsEmpty_Query() && MonoSingleton<QuestData>.instance.IsQuestComplete(inQuestID);
    }

    private bool IsQuestIncomplete(string inQuestID)
    {
        return !MonoSingleton<QuestData>.instance.IsQuestComplete(inQuestID);
    }

    private bool IsQuestIncompleteAndHasntRun(string inQuestID)
    {
        // Returns true whenever the quest is not complete. No run history is kept, so after a
        // reload any step whose quest is still incomplete is entered again from stage 0.
        return !MonoSingleton<QuestData>.instance.IsQuestComplete(inQuestID);
    }
    #endregion

    #region Helper Functions
    /// <summary>
    /// Returns the first dance floor found in the furniture group, and logs an error if there is
    /// none.
    /// </summary>
    private DanceFloor GetDanceFloor()
    {
        DanceFloor df = null;

        // The first child that carries a DanceFloor component is returned, so with two dance
        // floors the earlier child is used.
        foreach (Transform trans in Zone.instance.furnitureGroup)
        {
            df = trans.GetComponent<DanceFloor>();

            if (df != null)
                return df;
        }

        // Callers check for null, so a missing floor leaves the arrow or camera unchanged rather
        // than stopping the step.
        Debug.LogError("OH NO THERE'S NO DANCE FLOOR IN TUTORIAL");

        return null;
    }

    private Egg GetEgg()
    {
        Egg egg = null;

        foreach (Transform trans in Zone.instance.furnitureGroup)
        {
            egg = trans.GetComponent<Egg>();

            if (egg != null)
                return egg;
        }

        return null;
    }

    /// <summary>
    /// Returns the furniture whose def ID matches. The caller then points the arrow at it and
    /// frames it with the camera.
    /// </summary>
    private Furniture GetMiniTramp()
    {
        Furniture tramp = null;

        foreach (Transform trans in Zone.instance.furnitureGroup)
        {
            tramp = trans.GetComponent<Furniture>();

            // Matches on the exact def ID string. The first matching child in group order wins.
            if (tramp.itemDef.defID == "5199")
                return tramp;
        }

        return null;
    }

    private void SetWandering(bool inWander)
    {
        // Only bunnies already under bunniesGroup are changed, which is why ShowPortal calls this
        // right after spawning.
        foreach (Transform trans in Zone.instance.bunniesGroup)
        {
            FSMBunny bunny = trans.GetComponent<FSMBunny>();

            if (bunny != null)
                bunny.allowWandering = inWander;
        }
    }

    private void SetAllowOnTopLevel(bool allowOnTop)
    {
        // Like SetWandering, this touches only the bunnies present at the time of the call.
        foreach (Transform trans in Zone.instance.bunniesGroup)
        {
            FSMBunny bunny = trans.GetComponent<FSMBunny>();

            if (bunny != null)
                bunny.allowOnTopLevel = allowOnTop;
        }
    }

    private void PortalCamera(bool inInstantSnap = false)
    {
        // The camera is not moved if the game already controls it, so an earlier target is not
        // overridden. ReleaseGameControl must be called first for this to reposition.
        if (MonoSingletonNoCreate<Camera_Underground>.instance.gameControlled)
            return;

        // Only ShowPortal_Enter snaps the camera instantly. Every other caller lets it move.
        MonoSingletonNoCreate<Camera_Underground>.instance.SetGameControlledPosition(portalCamLoc, inInstantSnap);
    }

    private void DanceFloorCamera()
    {
        // Unlike PortalCamera, this does not check gameControlled, so it replaces any earlier
        // target. A floor at (6, -5) gives a camera target of (6, -2.5, -7.5).
        DanceFloor df = GetDanceFloor();

        if (df != null)
            MonoSingletonNoCreate<Camera_Underground>.instance.SetGameControlledPosition(new Vector3(df.transform.position.x, df.transform.position.y + 2.5f, -7.5f));
    }

    private void MiniTrampCamera()
    {
        // The tramp camera uses the same 2.5 lift but z -5.5, which places it nearer than the
        // dance floor view at -7.5.
        Furniture tramp = GetMiniTramp();

        if (tramp != null)
            MonoSingletonNoCreate<Camera_Underground>.instance.SetGameControlledPosition(new Vector3(tramp.transform.position.x, tramp.transform.position.y + 2.5f, -5.5f));
    }
    #endregion

    #region ShowPortal States.
    // QUERIES
    public bool ShowPortal_EnterQuery()
    {
        // Quest 697 is incremented the moment the first bunny spawns. After a reload that followed
        // the spawn, this step is skipped.
        return IsQuestIncompleteAndHasntRun("697");
    }

    public bool ShowPortal_ExitQuery()
    {
        // The portal step lasts 8 seconds whatever the player does.
        return currentStateTime >= 8.0f;
    }
    // QUERIES

    // ENTERS
    public void ShowPortal_Enter()
    {
        // Tutorial analytics start here. Finish_Enter records the matching end event.
        AnalyticsControl.trackEvent("/tutorial#start");

        // The tutorial sets stars to 11 so there are enough to finish the plant and breeding steps
        // with stars.
        int currentStars = 11;
        // This is an assignment, so any stars the player already had are replaced by 11, not
        // topped up.
        PlayerData.instance.stars = currentStars;
        // The log records both the amount and the resulting balance, which are both 11 here.
        LoggingControl.logCurrencyAction(LogCurrencyType.Stars, currentStars, PlayerData.instance.stars, LogCurrencySourceType.Tutorial, LogCurrencySourceId.None, "-1");

        // Set before enterState so that the patch rule for ShowPortal, which locks every patch, is
        // the one applied.
        currentStateName = "ShowPortal";

        enterState();

        AudioManager.PlaySound("Portal");
        // The snap happens on entry, so the portal is in view before the effect created on the
        // next line starts.
        PortalCamera(true);
        MonoSingleton<FXManager>.instance.CreateDroppedEffect("Portal", 0.0f, 5.0f, 4.0f, portalEffectLoc, Quaternion.identity);
    }
    // ENTERS

    // UPDATES
    public void ShowPortal()
    {
        // After the spawn, every later update returns here, while the exit query keeps the step
        // active until 8 seconds have passed.
        if (spawnedBunny)
            return;

        // The first bunny spawns 3 seconds into the portal effect. spawnedBunny stops it spawning
        // again.
        if (currentStateTime >= 3.0f)
        {
            spawnedBunny = true;
            MonoSingleton<FXManager>.instance.CreateDroppedEffect("Portal_Burst", 0.0f, 0.5f, 3.0f, portalEffectLoc, Quaternion.identity);
            // The guid comes from the network guid control, so each spawn gets a new ID from that
            // control.
            MonoSingleton<BunnySpawner>.instance.SpawnBunny(new BunnySpawnProps
                                                            {
                guid = NetworkControl.instance.guidControl.requestGUID("normal"), 
                tilePos = new Vector2(14.0f, -4.0f), 
                bunnyDefID = "4706", 
                experience = 1000, 
                energy = 9
            });
            // Called right after SpawnBunny so that the new bunny is included.
            SetWandering(false);

            // Incremented at the spawn, but the exit query still holds the step until the 8-second
            // mark.
            MonoSingleton<QuestData>.instance.IncrementSingleQuestWithID("697", 1, -1);
        }
    }
    // UPDATES

    // EXITS
    public void ShowPortal_Exit()
    {
        // NameBunny_Enter does not read this, but PortalBunny does: it checks whether this is
        // still empty.
        prevStateName = currentStateName;
    }
    // EXITS
    #endregion

    #region NameBunny States.
    // QUERIES
    public bool NameBunny_EnterQuery()
    {
        // Quest 698 gates the naming step.
        return IsQuestIncompleteAndHasntRun("698");
    }

    // ENTERS
    public void NameBunny_Enter()
    {
        // NameBunny is not in the touchable list, so enterState locks every plant patch here.
        currentStateName = "NameBunny";

        enterState();

        SetWandering(false);
        PortalCamera(false);

        // GetChild(0) needs at least one child under bunniesGroup. In a fresh run, that child is
        // the bunny spawned by ShowPortal.
        transBunny = Zone.instance.bunniesGroup.GetChild(0);
        // Cached on the step so that stages 0 to 4 and the later steps share the same bunny.
        fsmBunny = transBunny.GetComponent<FSMBunny>();

    }

    public void NameBunny()
    {
        if (nameBunnyStage == 0)
        {
            // World y is negative underground, so it is negated to get the grid row. For example,
            // a bunny at y -4.0 searches from row 4.
            List<ZoneGridElement> path = Zone.instance.AStarSearch((int) fsmBunny.transform.position.x, -1 * (int)fsmBunny.transform.position.y, 13, 0);

            // The path is stored on the bunny before its own state machine is switched to Move To
            // Point. The tutorial uses the same pair of calls wherever it walks a bunny.
            fsmBunny.goalPath = path;

            SimpleStateMachine bunnySM = fsmBunny.GetComponent<SimpleStateMachine>();
            bunnySM.SetState("Move To Point");

            // Resetting the timer makes the 1-second wait in stage 1 count from the moment the
            // walk starts.
            currentStateTime = 0;
            nameBunnyStage = 1;
        }

        // The two dialogs are queued in order, and stage 2 waits until both are gone before it
        // shows the arrow.
        if (nameBunnyStage == 1 && currentStateTime > 1.0f)
        {
            ShowDialogBoxWithText(LocalizationData.GetString("4335"), "/tutorial#Wow");
            ShowDialogBoxWithText(LocalizationData.GetString("4336"), "/tutorial#ImPeck");
            nameBunnyStage = 2;
        }

        if (nameBunnyStage == 2)
        {
            // Granted again on every update of stage 2, because enterState revoked it on entry.
            MonoSingleton<TutorialManager>.instance.allowBunnyCard = true;

            if (SequentialQueueIsEmpty_Query())
            {
                // The arrow is set up only when it is not already on the bunny. When stage 4 falls
                // back to stage 2, this is what moves it back from the card button.
                if (arrow.follow3DTransform != transBunny)
                {
                    arrow.SetRedSkin();
                    arrow.direction = ZoneTileDirection.Left;
                    arrow.offset = new Vector3(0.435f, -0.7f);
                    arrow.follow2DTransform = null;
                    arrow.follow3DTransform = transBunny;
                    arrow.SetText(LocalizationData.GetString("4332"));
                    arrow.gameObject.SetActive(true);
                }

                // Stage 3 then waits for the bunny card. It never re-checks the queue.
                nameBunnyStage = 3;
            }
        }

        // The card must be open. Until it is, the arrow stays on the bunny from stage 2.
        if (nameBunnyStage == 3 && popupBunnyActions.shown)
        {
            if (arrow.follow2DTransform != popupBunnyActions.buttonNameEdit.transform)
            {
                arrow.SetRedSkin();
                arrow.direction = ZoneTileDirection.Left;
                arrow.offset = new Vector3(0.0f + 72.0f, 0.0f);
                arrow.follow2DTransform = popupBunnyActions.buttonNameEdit.transform;
                arrow.follow3DTransform = null;
                arrow.SetText(LocalizationData.GetString("4333"));
                arrow.gameObject.SetActive(true);
            }

            // Stage 4 watches for the name popup, or for the card closing.
            nameBunnyStage = 4;
        }

        if (nameBunnyStage == 4)
        {
            if (popupBunnyName.shown)
            {
                // With the arrow hidden and the stage at 5, no branch handles stage 5, so the step
                // then waits only on its exit query.
                arrow.gameObject.SetActive(false);
                nameBunnyStage = 5;
            }

            // If the bunny card closes before the name popup opens, the step goes back to stage 2
            // so the arrow points at the bunny again.
            if (popupBunnyActions.shown == false)
            {
                nameBunnyStage = 2;
            }
        }
    }
    // ENTERS

    // QUERIES
    public bool NameBunny_ExitQuery()
    {
        // The step ends when quest 698 is complete and no dialogs remain.
        return IsQuestCompleteAndSequentialQueueEmpty("698");
    }
    // QUERIES

    // EXITS
    public void NameBunny_Exit()
    {
        // If the whole tutorial is already complete, the arrows are only hidden and the follow-up
        // dialogs are skipped.
        if (MonoSingleton<QuestData>.instance.IsQuestComplete("704"))
        {
            arrow.gameObject.SetActive(false);
            arrow2.gameObject.SetActive(false);
        }
        else
        {
            // Clears the selection, so the bunny card does not stay attached to the bunny when the
            // step ends.
            Zone.instance.SelectTouchable(null);
            ShowDialogBoxWithText(LocalizationData.GetString("4337"), "/tutorial#NiceName");
            ShowDialogBoxWithText(LocalizationData.GetString("4338"), "/tutorial#LongWayFromHome");
            Zone.instance.selectedBunny = null;
            // In the branch where quest 704 is complete, prevStateName is left as it was.
            prevStateName = currentStateName;
        }
    }
    // EXITS
    #endregion

    #region DigBegin group.
    // QUERIES
    public bool DigDenBegin_EnterQuery()
    {
        // Quest 699 gates the guided dig.
        return IsQuestIncompleteAndHasntRun("699");
    }

    // ENTERS
    public void DigDenBegin_Enter()
    {
        // Marked-tile saving is turned off during the guided dig and turned back on in
        // DigDenBegin_Exit.
        MonoSingleton<TutorialManager>.instance.saveMarkedTiles = false;

        // DigDenBegin is not in the touchable list, so patches stay locked throughout the dig.
        currentStateName = "DigDenBegin";

        enterState();

        // Wandering and top-level access are both turned off, so the bunny stays where the camera
        // and arrow expect it.
        SetWandering(false);
        SetAllowOnTopLevel(false);

        // If every den tile is already tagged for digging or no longer Rough, the dig was done
        // before a reload. The stage then jumps straight to 8, which completes the quest and skips
        // the guided steps.
        bool probablyReloaded = true;

        // Each tile is checked with the same rule as in stage 7, so a reload and a live run agree
        // on when the den counts as marked.
        foreach (Vector2 tileCoord in initialDenTiles)
        {
            // A tile passes when it is tagged for digging or its digState is already Rough. Only a
            // tile that is untagged and not Rough fails the check.
            if (Zone.instance.GetTile((int)tileCoord.x, (int)tileCoord.y).tag_Dig == false
                && Zone.instance.GetTile((int)tileCoord.x, (int)tileCoord.y).digState != DigStateEnum.Rough)
            {
                probablyReloaded = false;
                break;
            }
        }

        // When every tile passes, the camera is set at once and the stage jumps to 8, bypassing
        // the dialogs and the dig-bar guidance.
        if (probablyReloaded)
        {
            // save has been reloaded
            MonoSingletonNoCreate<Camera_Underground>.instance.SetGameControlledPosition(undergroundCamLoc);
            digBeginStage = 8;
        }
    }

    public void DigDenBegin()
    {
        // Stage 0 waits for the NameBunny_Exit dialogs to clear before the camera starts to move.
        if (digBeginStage == 0 && SequentialQueueIsEmpty_Query() == true)
        {
            digBeginStage += 1;
        }

        // move camera
        if (digBeginStage == 1)
        {
            // The target is set once. Stage 2 then polls the camera's distance from it.
            MonoSingletonNoCreate<Camera_Underground>.instance.SetGameControlledPosition(undergroundCamLoc);
            digBeginStage += 1;
        }

        // camera moving
        if (digBeginStage == 2)
        {
            // Waits until the camera is within 0.1 units of the target in x and y before the next
            // dialog.
            if (Vector2.Distance(MonoSingletonNoCreate<Camera_Underground>.instance.parentTransform.position, undergroundCamLoc) < 0.1)
            {
                ShowDialogBoxWithText(LocalizationData.GetString("4339"), "/tutorial#NeedPlaceToLive");
                digBeginStage += 1;
            }
        }

        // wait queue
        if (digBeginStage == 3 && SequentialQueueIsEmpty_Query() == true)
        {
            digBeginStage += 1;

        }
        // give dig to player
        if (digBeginStage == 4)
        {
            // While the dig bar is closed, only right position 3, the dig button, is enabled, and
            // the arrow points at it.
            if (popupDigging.shown == false)
            {
                HUDManager.instance.leftButtons.SetEnable(false, false, false, false);
                // These settings are applied again on every update while the bar is closed, so
                // nothing else on the HUD can be used.
                HUDManager.instance.rightButtons.SetEnable(false, false, true, false, false);

                if (arrow.follow2DTransform != HUDManager.instance.rightButtons.digBtn.transform)
                {
                    arrow.SetRedSkin();
                    arrow.direction = ZoneTileDirection.Right;
                    arrow.offset = new Vector3(0.0f - 92.0f, 0.0f);
                    arrow.follow2DTransform = HUDManager.instance.rightButtons.digBtn.transform;
                    arrow.follow3DTransform = null;
                    arrow.SetText(LocalizationData.GetString("4334"));
                    arrow.gameObject.SetActive(true);
                }
            }
            else
            {
                // When the bar opens, the arrow is detached and hidden before stage 5 disables the
                // bar's own buttons.
                arrow.follow2DTransform = null;
                arrow.gameObject.SetActive(false);
                digBeginStage += 1;
            }
        }

        // lock dig button
        if (digBeginStage == 5)
        {
            // The tap-squares dialog is queued in the same update that locks the bar.
            ShowDialogBoxWithText(LocalizationData.GetString("4340"), "/tutorial#TapSquares");
            // With Go and Cancel both disabled, the player can neither confirm too early nor
            // leave. Stage 7 enables Go again once the tiles pass, and OutOfEnergy enables Cancel
            // again.
            popupDigging.buttonGo.Disable();
            popupDigging.buttonCancel.Disable();
            digBeginStage += 1;
        }

        // wait queue
        if (digBeginStage == 6 && SequentialQueueIsEmpty_Query() == true)
        {
            // The timer restarts here, so the 8-second hint in stage 7 counts from the moment the
            // tap-squares dialog is dismissed.
            digBeginStage += 1;
            // Stage 7 also resets the timer whenever the bar is closed, but it advances at once in
            // that case, so the hint timing depends only on this reset.
            currentStateTime = 0.0f;

            // The right bar goes fully dark again now that the dig bar is open.
            HUDManager.instance.rightButtons.SetEnable(false, false, false, false, false);
        }

        if (digBeginStage == 7)
        {
            // When the dig bar closes, the dig button is disabled, popups are cleared, and stage 8
            // completes quest 699 in the same update, because its check follows in this call.
            if (popupDigging.shown == false)
            {
                currentStateTime = 0.0f;
                arrow.gameObject.SetActive(false);
                if (HUDManager.instance.rightButtons.digBtn.disabled == false) 
                {
                    HUDManager.instance.rightButtons.digBtn.Disable();
                }
                // Clearing the active popup at this point means nothing from the dig bar is left
                // on screen when OutOfEnergy begins.
                HUDManager.instance.ClearActivePopup(true);
                digBeginStage += 1;
            }
            else
            {
                // Recomputed on every update, so tagging or un-tagging tiles takes effect within
                // one frame.
                bool allTagDig = true;

                foreach (Vector2 tileCoord in initialDenTiles)
                {
                    if (Zone.instance.GetTile((int)tileCoord.x, (int)tileCoord.y).tag_Dig == false
                        && Zone.instance.GetTile((int)tileCoord.x, (int)tileCoord.y).digState != DigStateEnum.Rough)
                    {
                        allTagDig = false;
                        break;
                    }
                }

                // Go is enabled only when every den tile is tagged or already dug. Un-tagging a
                // tile disables it again.
                if (allTagDig == true && popupDigging.buttonGo.disabled == true)
                {
                    popupDigging.buttonGo.Enable();
                    popupDigging.ShowInTutorial();
                }
                else if (allTagDig == false && popupDigging.buttonGo.disabled == false)
                {
                    popupDigging.buttonGo.Disable();
                }

                if (tempDigGO == null)
                {
                    // Index 15 of initialDenTiles is used as the arrow anchor, so the list must
                    // hold at least 16 entries.
                    ZoneGridElement arrowTile = Zone.instance.GetTile((int)initialDenTiles[15].x, (int)initialDenTiles[15].y);

                    // Created only once, because of the null check above. DigAnotherRoom later
                    // reuses the same object.
                    tempDigGO = new GameObject();

                    // Tile y is stored as a positive row, while world y grows upward, so the sign
                    // is flipped to get a world position.
                    tempDigGO.transform.position = new Vector3(arrowTile.position.x, arrowTile.position.y * -1 , 0.0f);


                }

                // The hint arrow appears only after 8 seconds without completing the dig.
                if (currentStateTime >= 8.0f)
                {
                    // The arrow is set up only when its target changes, so the 8-second hint is
                    // set up once and then left alone.
                    if (arrow.follow3DTransform != tempDigGO.transform)
                    {
                        if (undergroundCamLoc == undergroundCamLocPhone4Series)
                        {
                            arrow.follow3DTransform = tempDigGO.transform;
                        }
                        else
                        {
                            arrow.SetRedSkin();
                            arrow.direction = ZoneTileDirection.Left;
                            arrow.offset = new Vector3(1.4f, 0.0f);
                            arrow.follow2DTransform = null;
                            arrow.follow3DTransform = tempDigGO.transform;
                            arrow.SetText(LocalizationData.GetString("4341"));
                            arrow.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }

        // Stage 9 has no branch, so quest 699 is incremented exactly once per run of this step.
        if (digBeginStage == 8)
        {
            MonoSingleton<QuestData>.instance.IncrementSingleQuestWithID("699", 1, -1);
            digBeginStage += 1;
        }
    }

    public bool DigDenBegin_ExitQuery()
    {
        // The exit also waits for the queue, so the tap-squares dialog cannot be cut short by the
        // quest completing.
        return IsQuestCompleteAndSequentialQueueEmpty("699");
    }

    public void DigDenBegin_Exit()
    {
        MonoSingleton<TutorialManager>.instance.saveMarkedTiles = true;

        // Recorded after saving is turned back on, so every exit path leaves tile saving enabled.
        prevStateName = currentStateName;
    }
    #endregion

    #region Out Of Energy group
    // QUERIES
    public bool OutOfEnergy_EnterQuery()
    {
        // Quest 700 gates the out-of-energy step.
        return IsQuestIncompleteAndHasntRun("700");
    }

    // ENTERS
    public void OutOfEnergy_Enter()
    {
        currentStateName = "OutOfEnergy";

        enterState();

        SetWandering(false);
        SetAllowOnTopLevel(false);

        // These fallbacks cover a reload that skipped NameBunny, where transBunny and fsmBunny
        // were never set.
        if (transBunny == null)
            transBunny = Zone.instance.bunniesGroup.GetChild(0);

        if (fsmBunny == null)
            fsmBunny = transBunny.GetComponent<FSMBunny>();
    }

    public void OutOfEnergy()
    {
        // Waits until the bunny's energy drops below 1 from digging. Cancel is then re-enabled so
        // the player can leave dig mode.
        if (outOfEnergyStage == 0 && fsmBunny.energy < 1f)
        {
            popupDigging.buttonCancel.Enable();
            ShowDialogBoxWithText(LocalizationData.GetString("4342"), "/tutorial#TuckeredOut");
            // The dialog and the quest increment happen in the same update. The exit query then
            // waits for the dialog to be dismissed.
            MonoSingleton<QuestData>.instance.IncrementSingleQuestWithID("700", 1, -1);
            outOfEnergyStage = 1;
        }
    }
    // UPDATE

    // QUERIES
    public bool OutOfEnergy_ExitQuery()
    {
        // Stage 1 has no further branch, so the exit rests entirely on quest 700 and the empty
        // queue.
        return IsQuestCompleteAndSequentialQueueEmpty("700");
    }

    // EXITS
    public void OutOfEnergy_Exit()
    {
        prevStateName = currentStateName;
    }
    #endregion

    #region PlantCarrot1 group.
    public bool PlantCarrot_EnterQuery()
    {
        // Quest 701 gates the first planting.
        return IsQuestIncompleteAndHasntRun("701");
    }

    public void PlantCarrot_Enter()
    {
        currentStateName = "PlantCarrot";

        enterState();

        SetWandering(false);
        SetAllowOnTopLevel(false);

        // The camera must be released first. Without it, PortalCamera would return early because
        // the digging steps left the camera game-controlled.
        MonoSingletonNoCreate<Camera_Underground>.instance.ReleaseGameControl();
        PortalCamera();

        // Because this is queued on entry, the update below does nothing until the player
        // dismisses it.
        ShowDialogBoxWithText(LocalizationData.GetString("4343"), "/tutorial#GrownOwnFood");
    }

    public void PlantCarrot()
    {
        // Everything in this update is gated on the queue, so the arrow never appears over a
        // dialog.
        if (SequentialQueueIsEmpty_Query() == true)
        {

            // Nothing is done once the patch is no longer Empty. The arrow stays wherever it was
            // until the exit hides it.
            if (firstPatch.state == PlantPatchCurrentState.Empty)
            {
                if (popupInventory.shown == false)
                {
                    // The activeSelf check sets the arrow up again when something else has hidden
                    // it while it still follows the patch.
                    if (arrow.follow3DTransform != firstPatch.transform || arrow.gameObject.activeSelf == false)
                    {
                        arrow.SetRedSkin();
                        arrow.direction = ZoneTileDirection.Down;
                        arrow.offset = new Vector3(0.0f, 1.5f);
                        arrow.follow2DTransform = null;
                        arrow.follow3DTransform = firstPatch.transform;
                        arrow.SetText(LocalizationData.GetString("4344"));
                        arrow.gameObject.SetActive(true);
                    }
                }
                else if (popupInventory.shown == true && popupInventory.managerOption == "SeedPacket")
                {
                    // The leftmost button in the seed scroller is taken as the seed to plant.
                    Transform seedTrans = getSmallestXTrans(popupInventory.scroller.buttonsGroup);

                    if (arrow.follow2DTransform != seedTrans)
                    {
                        arrow.SetRedSkin();
                        arrow.direction = ZoneTileDirection.Left;
                        arrow.offset = new Vector3(0.0f + 105.0f, 0.0f);
                        arrow.follow2DTransform = seedTrans;
                        arrow.follow3DTransform = null;
                        arrow.SetText(LocalizationData.GetString("4345"));
                        arrow.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    public bool PlantCarrot_ExitQuery()
    {
        // quest complete and text queue done
        return IsQuestCompleteAndSequentialQueueEmpty("701");
    }

    public void PlantCarrot_Exit()
    {
        // The inventory bar is closed on exit, so it is not left open over the next step.
        popupInventory.Hide();
        arrow.gameObject.SetActive(false);
        prevStateName = currentStateName;

        // Queued on exit, so the next step's queue checks hold it until this dialog is dismissed.
        ShowDialogBoxWithText(LocalizationData.GetString("4346"), "/tutorial#SpecialSeeds");
    }
    // PLANTABLEGROUP

    // PICKABLEGROUP
    public bool PickCarrot_EnterQuery()
    {
        // Quest 242 gates the picking step.
        return IsQuestIncompleteAndHasntRun("242");
    }

    public void PickCarrot_Enter()
    {
        currentStateName = "PickCarrot";

        enterState();

        SetWandering(false);
        SetAllowOnTopLevel(false);

        // No release is done here, so if the camera is still game-controlled, PortalCamera leaves
        // it where it is.
        PortalCamera();
        // The patch is paused with growthTime 60 so the crop cannot finish before the player opens
        // it. Opening the patch unpauses it in the update below.
        firstPatch.paused = true;
        // growthTime is set after the pause, and both are in place before the first update can
        // unpause the patch.
        firstPatch.growthTime = 60;
    }

    public void PickCarrot()
    {
        if (SequentialQueueIsEmpty_Query() == true)
        {
            // No patch is selected, so the arrow goes back to the patch. Its text depends on
            // whether the crop is still growing.
            if (Zone.instance.selectedPlantPatch == null)
            {
                // isActiveAndEnabled also catches an arrow that is hidden while its follow target
                // is unchanged, so it reappears after the popup closes.
                if (arrow.follow3DTransform != firstPatch.transform || arrow.isActiveAndEnabled == false)
                {
                    arrow.SetRedSkin();
                    arrow.direction = ZoneTileDirection.Down;
                    arrow.offset = new Vector3(0.0f, 2.0f);
                    arrow.follow2DTransform = null;
                    arrow.follow3DTransform = firstPatch.transform;
                    // The text changes with the patch state only when the arrow is set up, so a
                    // patch that finishes while the arrow is showing keeps the old text.
                    if (firstPatch.state == PlantPatchCurrentState.GrowingPlant)
                        arrow.SetText(LocalizationData.GetString("4347"));
                    else
                        arrow.SetText(LocalizationData.GetString("4348"));
                    arrow.gameObject.SetActive(true);
                }
            }
            else
            {
                // Growth resumes only once the player has selected the patch.
                if (firstPatch.paused)
                {
                    firstPatch.paused = false;
                }

                // With at least 1 star the arrow points at Finish Now. With none it points at the
                // time-left label instead, leaving the player to wait.
                if (PlayerData.instance.stars >= 1)
                {
                    // The arrow is not moved onto Finish Now while the confirm dialog is open, so
                    // it does not cover the dialog.
                    if (popupConfirmFinishWithStars.shown == false && arrow.follow2DTransform != popupPlantPatch.buttonFinishNow.transform)
                    {
                        arrow.SetRedSkin();
                        arrow.direction = ZoneTileDirection.Right;
                        arrow.offset = new Vector3(0.0f - 125.0f, 0.0f);
                        arrow.follow2DTransform = popupPlantPatch.buttonFinishNow.transform;
                        arrow.follow3DTransform = null;
                        arrow.SetText(LocalizationData.GetString("4349"));
                        arrow.gameObject.SetActive(true);
                    }
                }
                else if (arrow.follow2DTransform != popupPlantPatch.labelTimeLeft.transform)
                {
                    // The fallback branch for 0 stars. It runs only while the arrow is not already
                    // on the time-left label.
                    arrow.SetRedSkin();
                    arrow.direction = ZoneTileDirection.Right;
                    arrow.offset = new Vector3(0.0f - 100.0f, 0.0f);
                    arrow.follow2DTransform = popupPlantPatch.labelTimeLeft.transform;
                    arrow.follow3DTransform = null;
                    arrow.SetText(LocalizationData.GetString("4350"));
                    arrow.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // While the confirm dialog for finishing with stars is open, the arrow over the Finish
            // Now button is hidden so it does not cover the dialog.
            if (popupConfirmFinishWithStars.shown && arrow.follow2DTransform == popupPlantPatch.buttonFinishNow.transform)
            {
                arrow.follow2DTransform = null;
                arrow.gameObject.SetActive(false);
            }
        }


    }

    public bool PickCarrot_ExitQuery()
    {
        // Quest 242 is expected to complete when the carrot is picked. This step only watches for
        // that.
        return IsQuestCompleteAndSequentialQueueEmpty("242");
    }

    public void PickCarrot_Exit()
    {
        // Hidden on exit, so the arrow is not left on a popup that may be closing.
        arrow.gameObject.SetActive(false);
        prevStateName = currentStateName;
    }
    #endregion

    #region Feed carrot to bunny group
    // QUERIES
    public bool FeedCarrot_EnterQuery()
    {
        // Quest 243 gates feeding the bunny.
        return IsQuestIncompleteAndHasntRun("243");
    }

    // ENTERS
    public void FeedCarrot_Enter()
    {
        currentStateName = "FeedCarrot";

        enterState();
        // Only right position 1, the food button, is re-enabled after enterState cleared the bar.
        HUDManager.instance.rightButtons.SetEnable(true, false, false, false, false);

        SetWandering(false);
        SetAllowOnTopLevel(false);
    }

    public void FeedCarrot()
    {
        // The camera target is set once, at stage 0. From then on, stage 1 only handles the arrow.
        if (feedCarrotStage == 0)
        {
            MonoSingletonNoCreate<Camera_Underground>.instance.SetGameControlledPosition(undergroundCamLoc);
            feedCarrotStage = 1;
        }

        if (feedCarrotStage == 1)
        {
            // The arrow stays on the food button until the inventory opens in Plant mode. An
            // inventory open in another mode also counts as not open.
            if (popupInventory.shown == false || (popupInventory.shown == true && popupInventory.managerOption != "Plant"))
            {
                if (arrow.follow2DTransform != HUDManager.instance.rightButtons.foodBtn.transform)
                {
                    arrow.SetRedSkin();
                    arrow.direction = ZoneTileDirection.Right;
                    arrow.offset = new Vector3(0.0f - 92.0f, 0.0f);
                    arrow.follow2DTransform = HUDManager.instance.rightButtons.foodBtn.transform;
                    arrow.follow3DTransform = null;
                    arrow.SetText(LocalizationData.GetString("4351"));
                    arrow.gameObject.SetActive(true);
                }
            }
            else if (popupInventory.shown == true && popupInventory.managerOption == "Plant")
            {
                // The leftmost inventory button is taken to be the one the tutorial wants the
                // player to tap.
                Transform plantTrans = getSmallestXTrans(popupInventory.scroller.buttonsGroup);


                // The arrow is set up only when the leftmost item changes, so it follows the
                // scroller's order.
                if (arrow.follow2DTransform != plantTrans)
                {
                    arrow.SetRedSkin();
                    arrow.direction = ZoneTileDirection.Left;
                    arrow.offset = new Vector3(0.0f + 115.0f, 0.0f);
                    arrow.follow2DTransform = plantTrans;
                    arrow.follow3DTransform = null;
                    arrow.SetText(LocalizationData.GetString("4352"));
                    arrow.gameObject.SetActive(true);
                }
            }
        }
    }

    // QUERIES
    public bool FeedCarrot_ExitQuery()
    {
        // Quest 243 must be complete and the queue empty before the energy top-up runs in the
        // exit.
        return IsQuestCompleteAndSequentialQueueEmpty("243");
    }

    // EXITS
    public void FeedCarrot_Exit()
    {
        // Both bars are switched off entirely, not only the food button.
        HUDManager.instance.leftButtons.setEnableAll(false);
        HUDManager.instance.rightButtons.setEnableAll(false);

        // The same lazy lookup as in OutOfEnergy_Enter, needed if the earlier steps were skipped.
        if (transBunny == null)
            transBunny = Zone.instance.bunniesGroup.GetChild(0);

        if (fsmBunny == null)
            fsmBunny = transBunny.GetComponent<FSMBunny>();

        // Adds 7 energy so the bunny can finish the den in the next step.
        fsmBunny.AddEnergy(7.0f, false, true);

        // The inventory is closed, so DigDenEnd starts with nothing open over the den.
        popupInventory.Hide();
        arrow.gameObject.SetActive(false);
        prevStateName = currentStateName;
    }
    #endregion

    #region Dig Den End group.
    // QUERIES
    public bool DigDenEnd_EnterQuery()
    {
        // Quest 702 gates the end of the first den.
        return IsQuestIncompleteAndHasntRun("702");
    }

    // ENTERS
    public void DigDenEnd_Enter()
    {
        currentStateName = "DigDenEnd";

        enterState();

        SetWandering(false);
        SetAllowOnTopLevel(false);
    }

    public void DigDenEnd()
    {
        // text popup when tiles are revealed
        if (digEndStage == 0)
        {
            // The initial den counts as dug once every tile in initialDenTiles is Rough. Until
            // that is true, this stage keeps polling every frame.
            bool denDug = true;

            foreach (Vector2 tileCoord in initialDenTiles)
            {
                if (Zone.instance.GetTile((int)tileCoord.x, (int)tileCoord.y).digState != DigStateEnum.Rough)
                {
                    denDug = false;
                    break;
                }
            }

            // Experience is added only when the player is below level 2, so a player already at
            // level 2 or above gains nothing here.
            if (denDug == true)
            {
                // give player more xp.
                if (PlayerData.instance.level < 2)
                    PlayerData.instance.AddExperience(PlayerData.instance.GetExperienceNeededForLevel(2), true);


                // Both dialogs are queued in one update. Stage 1 waits until both are dismissed.
                ShowDialogBoxWithText(LocalizationData.GetString("4353"), "/tutorial#MoreYouGrow");
                ShowDialogBoxWithText(LocalizationData.GetString("4354"), "/tutorial#GemDigFound");

                // Any arrow left over from the dig is hidden as soon as the den is dug.
                arrow.gameObject.SetActive(false);
                digEndStage = 1;
            }
        }

        // Quest 702 is incremented only after the dialogs, so the exit query's queue check is
        // already satisfied.
        if (digEndStage == 1 && SequentialQueueIsEmpty_Query() == true)
        {
            digEndStage = 2;
            MonoSingleton<QuestData>.instance.IncrementSingleQuestWithID("702", 1, -1);
        }
    }

    // EXITS
    public bool DigDenEnd_ExitQuery()
    {
        // Stage 2 has no branch, so quest 702 is incremented once.
        return IsQuestCompleteAndSequentialQueueEmpty("702");
    }
		
    public void DigDenEnd_Exit()
    {
        prevStateName = currentStateName;
    }
    #endregion

    #region collectGems tutorial mission.
    private Transform getGemDigTransform()
    {
        // Children are checked in group order, and the first one at the exact point is returned.
        foreach (Transform trans in Zone.instance.furnitureGroup)
        {
            // The gem dig is found by its exact world position. Any object placed at (4.5, -4.5)
            // matches, and if the furniture is moved this returns null.
            if (trans.position.x == 4.5f && trans.position.y == -4.5f)
            {
                return trans;
            }
        }

        // The callers pass a null result straight to the arrow, which then follows nothing.
        Debug.LogError("WHOEVER MOVED THE GEM DIG IS FIRED!");

        return null;
    }

    #endregion

    #region InteractGemDig group.
    // QUERIES
    public bool InteractGemDig_EnterQuery()
    {
        // Quest 245 gates the first gem-dig interaction.
        return IsQuestIncompleteAndHasntRun("245");
    }

    // ENTERS
    public void InteractGemDig_Enter()
    {
        currentStateName = "InteractGemDig";

        enterState();

        SetWandering(false);
        SetAllowOnTopLevel(false);
    }

    public void InteractGemDig()
    {
        // keep bunnies full energy
        foreach (Transform trans in Zone.instance.bunniesGroup)
        {
            // Energy is refilled for every bunny on every update, so no bunny runs out during this
            // step.
            FSMBunny bunny = trans.GetComponent<FSMBunny>();

            if (bunny != null)
                bunny.energy = bunny.maxEnergy;
        }        

        // The arrow is set up once, in stage 0. Stage 1 has no branch, so the step then waits for
        // quest 245.
        if (gemDigStage == 0)
        {
            // The gem dig is found by its exact position on every call, with nothing cached.
            Transform gemDigTrans = getGemDigTransform();

            arrow.SetRedSkin();
            arrow.direction = ZoneTileDirection.Down;
            arrow.offset = new Vector3(0.0f, 1.6f);
            arrow.follow2DTransform = null;
            arrow.follow3DTransform = gemDigTrans;
            arrow.SetText(LocalizationData.GetString("4355"));
            arrow.gameObject.SetActive(true);

            gemDigStage = 1;
        }
    }

    // QUERIES
    public bool InteractGemDig_ExitQuery()
    {
        // Quest 245 is expected to complete through the interaction itself. This step only watches
        // for it.
        return IsQuestCompleteAndSequentialQueueEmpty("245");
    }

    // EXITS
    public void InteractGemDig_Exit()
    {
        // Detaching the follow target as well stops the hidden arrow from tracking the gem dig.
        arrow.follow3DTransform = null;
        arrow.gameObject.SetActive(false);
        prevStateName = currentStateName;
    }
    #endregion

    #region GemCollect group.
    // QUERIES
    public bool GemCollect_EnterQuery()
    {
        // Quest 246 gates collecting the gems.
        return IsQuestIncompleteAndHasntRun("246");
    }

    // ENTERS
    public void GemCollect_Enter()
    {
        currentStateName = "GemCollect";

        enterState();

        SetWandering(false);
        SetAllowOnTopLevel(false);

        // The camera goes to the den target on entry, because stage 3 points at the gem dig there.
        MonoSingletonNoCreate<Camera_Underground>.instance.SetGameControlledPosition(undergroundCamLoc);
    }

    public void GemCollect()
    {
        // Stage 0 waits for leftover dialogs before polling the furniture.
        if (gemCollectStage == 0 && SequentialQueueIsEmpty_Query() == true)
        {
            gemCollectStage += 1;
        }

        if (gemCollectStage == 1)
        {
            foreach (Transform trans in Zone.instance.furnitureGroup)
            {
                // Children without a Furniture component are skipped.
                Furniture furn = trans.GetComponent<Furniture>();

                if (furn != null)
                {
                    // Waits for the first piece of furniture holding at least one gem. The loop
                    // stops there, so the dialog is queued once even if several items qualify.
                    if (furn.currentGems >= 1)
                    {
                        ShowDialogBoxWithText(LocalizationData.GetString("4356"), "/tutorial#MiningGems");
                        currentStateTime = 0;
                        gemCollectStage = 2;
                        break;
                    }
                }
            }            
        }

        // Timer resets in stage 1 and again here make the 5-second wait count from the dismissal
        // of the mining dialog.
        if (gemCollectStage == 2 && SequentialQueueIsEmpty_Query() == true)
        {
            currentStateTime = 0;
            gemCollectStage += 1;
        }

        // The arrow appears only after 5 seconds idle following the dialog, giving the gems time
        // to show.
        if (gemCollectStage == 3 && currentStateTime >= 5.0f)
        {
            // Looked up on every update of stage 3, but the arrow is set up only when the target
            // differs.
            Transform gemDigTrans = getGemDigTransform();

            if (arrow.follow3DTransform != gemDigTrans)
            {
                arrow.SetRedSkin();
                arrow.direction = ZoneTileDirection.Right;
                arrow.offset = new Vector3(0.0f - 1.2f, 1.0f);
                arrow.follow2DTransform = null;
                arrow.follow3DTransform = gemDigTrans;
                arrow.SetText(LocalizationData.GetString("4357"));
                arrow.gameObject.SetActive(true);
            }
        }
    }

    // QUERIES
    public bool GemCollect_ExitQuery()
    {
        // Quest 246 is expected to complete when the gems are collected. This step only watches
        // for that.
        return IsQuestCompleteAndSequentialQueueEmpty("246");
    }

    // EXITS
    public void GemCollect_Exit()
    {
        // Hidden on exit, because the arrow may still be over the gem dig.
        arrow.gameObject.SetActive(false);
        prevStateName = currentStateName;
    }
    #endregion

    #region PortalBunny states.
    // QUERIES
    public bool PortalBunny_EnterQuery()
    {
        // Quest 247 gates the second portal spawn.
        return IsQuestIncompleteAndHasntRun("247");
    }

    public bool PortalBunny_ExitQuery()
    {
        // This exit checks only the quest, not the queue, so the step can end while a dialog is
        // still showing.
        return (IsQuestIncompleteAndHasntRun("247") == false);
    }

    // ENTERS
    public void PortalBunny_Enter()
    {
        currentStateName = "PortalBunny";

        enterState();

        SetWandering(false);
        SetAllowOnTopLevel(false);
    }

    // UPDATES
    public void PortalBunny()
    {
        if (portalBunnyStage == 0) 
        {
            // A prevStateName of empty means no earlier step ran in this session, which happens
            // when a reload resumes here. In that case the dialog is queued at once instead of
            // waiting for the state timer to advance.
            if (currentStateTime > 0 || prevStateName == string.Empty)
            {
                ShowDialogBoxWithText(LocalizationData.GetString("4358"), "/tutorial#Visitor");
                portalBunnyStage += 1;
            }
        }

        // The visitor dialog must be dismissed before the portal opens.
        if (portalBunnyStage == 1 && SequentialQueueIsEmpty_Query() == true) 
        {
            portalBunnyStage += 1;
        }

        if (portalBunnyStage == 2)
        {
            // Released first so that PortalCamera is not blocked by an earlier game-controlled
            // target.
            MonoSingletonNoCreate<Camera_Underground>.instance.ReleaseGameControl();
            PortalCamera();

            AudioManager.PlaySound("Portal");
            MonoSingleton<FXManager>.instance.CreateDroppedEffect("Portal", 0.0f, 5.0f, 4.0f, portalEffectLoc, Quaternion.identity);
            // The timer restarts when the effect starts, so the spawn in stage 3 comes 3 seconds
            // after the portal opens.
            currentStateTime = 0;

            portalBunnyStage += 1;
        }

        if (portalBunnyStage == 3 && currentStateTime >= 3.0f)
        {
            spawnedBunny = true;
            // The burst sits at z 0 from portalBurstEffectLoc, not at the portal effect's z.
            MonoSingleton<FXManager>.instance.CreateDroppedEffect("Portal_Burst", 0.0f, 0.5f, 3.0f, portalBurstEffectLoc, Quaternion.identity);
            // This def ID is the one FollowBunny searches for to find the visitor bunny.
            MonoSingleton<BunnySpawner>.instance.SpawnBunny(new BunnySpawnProps
                                                                              {
                guid = NetworkControl.instance.guidControl.requestGUID("normal"), 
                tilePos = new Vector2(14.0f, -4.0f), 
                bunnyDefID = "4708", 
                experience = 1000, 
                energy = 10
            });
            // Quest 247 is incremented in the same update as the spawn, so the exit query passes
            // on the next check.
            MonoSingleton<QuestData>.instance.IncrementSingleQuestWithID("247", 1, -1);
            portalBunnyStage += 1;
        }
    }
    // UPDATES

    // EXITS
    public void PortalBunny_Exit()
    {
        // FollowBunny_Enter reads this value to choose its 4-second delay.
        prevStateName = currentStateName;
    }
    // EXITS
    #endregion

    #region FollowBunny States.
    // QUERIES
    public bool FollowBunny_EnterQuery()
    {
        // Quest 248 gates following the visitor bunny.
        return IsQuestIncompleteAndHasntRun("248");

    }

    public bool FollowBunny_ExitQuery()
    {
        // As in PortalBunny, the exit checks only the quest. Stage 4 has already waited for the
        // queue before incrementing it.
        return (IsQuestIncompleteAndHasntRun("248") == false);
    }

    // ENTERS
    public void FollowBunny_Enter()
    {
        // Read prevStateName before the exit handlers of this step overwrite it. The result picks
        // the longer 4-second delay when the visitor bunny has only just come through the portal.
        prevStateWasPortalBunny = (prevStateName == "PortalBunny");

        currentStateName = "FollowBunny";

        // FollowBunny is not in the touchable list, so the patches are locked again.
        enterState();

        SetWandering(false);
        SetAllowOnTopLevel(false);
    }

    // UPDATES
    public void FollowBunny()
    {
        if (followBunnyStage == 0) 
        {
            // A delay of 4 seconds if the bunny just came through the portal, otherwise 1.
            if (currentStateTime >= (prevStateWasPortalBunny ? 4 : 1))
            {
                ShowDialogBoxWithText(LocalizationData.GetString("4359"), "/tutorial#NotAnotherOne");
                followBunnyStage += 1;
            }
        }

        // The walk begins only after dialog 4359 is dismissed.
        if (followBunnyStage == 1 && SequentialQueueIsEmpty_Query() == true)
        {
            FSMBunny fsmBunnyRef = null;

            foreach (Transform trans in Zone.instance.bunniesGroup)
            {
                FSMBunny bunny = trans.GetComponent<FSMBunny>();

                // Uses the last bunny in the group with this def, which is the one spawned in
                // PortalBunny.
                if (bunny.itemDef.defID == "4708")
                {
                    fsmBunnyRef = bunny;
                }
            }

            // The bunny walks to column 4, row 5. The row is found by negating the world y, as in
            // NameBunny.
            List<ZoneGridElement> path = Zone.instance.AStarSearch((int) fsmBunnyRef.transform.position.x, -1 * (int) fsmBunnyRef.transform.position.y, 4, 5);

            fsmBunnyRef.goalPath = path;

            SimpleStateMachine bunnySM = fsmBunnyRef.GetComponent<SimpleStateMachine>();
            bunnySM.SetState("Move To Point");

            // The timer reset makes the 0.7-second wait in stage 2 count from the moment the walk
            // starts.
            followBunnyStage = 2;
            currentStateTime = 0;
        }

        // The camera follows 0.7 seconds after the walk begins, and stage 3 restarts the timer.
        if (followBunnyStage == 2 && currentStateTime > 0.7f)
        {
            MonoSingletonNoCreate<Camera_Underground>.instance.SetGameControlledPosition(undergroundCamLoc);
            followBunnyStage = 3;
            currentStateTime = 0;
        }

        // Six seconds after the camera move, three dialogs are queued together.
        if (followBunnyStage == 3 && currentStateTime > 6.0f)
        {
            ShowDialogBoxWithText(LocalizationData.GetString("4360"), "/tutorial#Romantic");
            ShowDialogBoxWithText(LocalizationData.GetString("4361"), "/tutorial#PlaceHasPotential");
            ShowDialogBoxWithText(LocalizationData.GetString("4362"), "/tutorial#GoalsToGetYouStarted");

            followBunnyStage = 4;
        }

        // Quest 248 is incremented only after all three dialogs are dismissed.
        if (followBunnyStage == 4 && SequentialQueueIsEmpty_Query())
        {
            MonoSingleton<QuestData>.instance.IncrementSingleQuestWithID("248", 1, -1);
            followBunnyStage = 5;
        }

    }
    // UPDATES

    // EXITS
    public void FollowBunny_Exit()
    {
        prevStateName = currentStateName;
    }
    #endregion

    #region QuestLog group.
    public bool QuestLog_EnterQuery()
    {
        // Quest 703 gates the quest-log step.
        return IsQuestIncompleteAndHasntRun("703");
    }

    public void QuestLog_Enter()
    {
        currentStateName = "QuestLog";

        enterState();

        SetWandering(false);
        SetAllowOnTopLevel(false);

        // Only left position 1, the quest log button, is enabled, and the arrow in stage 0 points
        // at it.
        HUDManager.instance.leftButtons.SetEnable(true, false, false, false);

        // Refreshing the active quests here means the log shows current goals when the player
        // opens it.
        MonoSingleton<QuestData>.instance.RefreshActiveQuests();
    }

    public void QuestLog()
    {
        // The arrow stays on the quest log button until the log shows.
        if (questLogStage == 0)
        {
            if (popupQuestLog.shown == false)
            {
                if (arrow.follow2DTransform != HUDManager.instance.leftButtons.questLogBtn.transform)
                {
                    arrow.SetRedSkin();
                    arrow.direction = ZoneTileDirection.Left;
                    arrow.offset = new Vector3(0.0f + 88.0f, 0.0f);
                    arrow.follow2DTransform = HUDManager.instance.leftButtons.questLogBtn.transform;
                    arrow.follow3DTransform = null;
                    arrow.SetText(LocalizationData.GetString("4363"));
                    arrow.gameObject.SetActive(true);
                }
            }
            else
            {
                // The timer is reset when the log opens, but none of the later stages read it.
                currentStateTime = 0;
                questLogStage = 1;
            }
        }

        // Runs for a single update: the arrow is hidden and dialog 4364 is queued.
        if (questLogStage == 1)
        {
            arrow.gameObject.SetActive(false);
            ShowDialogBoxWithText(LocalizationData.GetString("4364"), "/tutorial#FirstGoal");

            questLogStage = 2;
        }

        // Quest 703 is incremented only after the log has been closed and the dialog dismissed.
        if (questLogStage == 2 && popupQuestLog.shown == false && SequentialQueueIsEmpty_Query() == true)
        {
            MonoSingleton<QuestData>.instance.IncrementSingleQuestWithID("703", 1, -1);
            questLogStage = 3;
        }
    }

    public bool QuestLog_ExitQuery()
    {
        return IsQuestCompleteAndSequentialQueueEmpty("703");
    }

    public void QuestLog_Exit()
    {
        prevStateName = currentStateName;
    }
    #endregion

    #region PlantFirstBunnyCarrot States.
    // QUERIES
    public bool PlantCarrot2_EnterQuery()
    {
        // Quest 269 gates the second planting.
        return IsQuestIncompleteAndHasntRun("269");

    }

    public void PlantCarrot2_Enter()
    {
        currentStateName = "PlantCarrot2";

        enterState();

        SetWandering(false);
        SetAllowOnTopLevel(false);

        // As in PlantCarrot, the release comes first so that PortalCamera can reposition the
        // camera.
        MonoSingletonNoCreate<Camera_Underground>.instance.ReleaseGameControl();
        PortalCamera();
    }

    public void PlantCarrot2()
    {
        // The whole update is gated on the queue, the same as in PlantCarrot.
        if (SequentialQueueIsEmpty_Query() == true)
        {
            if (firstPatch.state == PlantPatchCurrentState.Empty)
            {
                if (popupInventory.shown == false)
                {
                    if (arrow.follow3DTransform != firstPatch.transform || arrow.gameObject.activeSelf == false)
                    {
                        arrow.SetRedSkin();
                        arrow.direction = ZoneTileDirection.Down;
                        arrow.offset = new Vector3(0.0f, 1.5f);
                        arrow.follow2DTransform = null;
                        arrow.follow3DTransform = firstPatch.transform;
                        arrow.SetText(LocalizationData.GetString("4344"));
                        arrow.gameObject.SetActive(true);
                    }
                }
                else if (popupInventory.shown == true && popupInventory.managerOption == "SeedPacket")
                {
                    Transform seedTrans = getSmallestXTrans(popupInventory.scroller.buttonsGroup);

                    // Unlike PlantCarrot, the activeSelf check here also brings back a hidden
                    // arrow that still follows the same seed.
                    if (arrow.follow2DTransform != seedTrans || arrow.gameObject.activeSelf == false)
                    {
                        arrow.SetRedSkin();
                        arrow.direction = ZoneTileDirection.Left;
                        arrow.offset = new Vector3(0.0f + 105.0f, 0.0f);
                        arrow.follow2DTransform = seedTrans;
                        arrow.follow3DTransform = null;
                        arrow.SetText(LocalizationData.GetString("4345"));
                        arrow.gameObject.SetActive(true);
                    }
                }
            }
            else if (firstPatch.state == PlantPatchCurrentState.GrowingPlant && popupPlantPatch.shown == false)
            {
                // While the crop grows and the patch popup is closed, the arrow is set up again on
                // every update, with text 4365.
                arrow.SetRedSkin();
                arrow.direction = ZoneTileDirection.Down;
                arrow.offset = new Vector3(0.0f, 1.5f);
                arrow.follow2DTransform = null;
                arrow.follow3DTransform = firstPatch.transform;
                arrow.SetText(LocalizationData.GetString("4365"));
                arrow.gameObject.SetActive(true);
            }
            else
            {
                // Any other case, such as the patch popup being open or the crop being ready,
                // hides the arrow.
                arrow.gameObject.SetActive(false);
            }
        }
    }

    // EXITS
    public bool PlantCarrot2_ExitQuery()
    {
        return IsQuestCompleteAndSequentialQueueEmpty("269");
    }

    public void PlantCarrot2_Exit()
    {
        // The inventory is closed on exit, the same as in PlantCarrot_Exit.
        popupInventory.Hide();
        arrow.gameObject.SetActive(false);
        prevStateName = currentStateName;

        // Level 3 is granted only when the player is below it, so players at level 3 or above are
        // unaffected.
        if (PlayerData.instance.level < 3)
            PlayerData.instance.AddExperience(PlayerData.instance.GetExperienceNeededForLevel(3), true);

        // 700 gems are added and logged, with the resulting balance, before HowToShop starts.
        PlayerData.instance.AddGems(700);
        LoggingControl.logCurrencyAction(LogCurrencyType.Gems, 700, PlayerData.instance.gems, LogCurrencySourceType.Tutorial, LogCurrencySourceId.None, "-1");
    }
    // EXITS
    #endregion

    #region HowToShop States.
    // QUERIES
    public bool HowToShop_EnterQuery()
    {
        // Quest 251 gates the shopping step.
        return IsQuestIncompleteAndHasntRun("251");
    }

    public void HowToShop_Enter()
    {
        currentStateName = "HowToShop";

        enterState();

        // Grants level 3 and the shopping gems if PlantCarrot2_Exit was skipped, for example on
        // a reload.
        if (PlayerData.instance.level < 3)
            PlayerData.instance.AddExperience(PlayerData.instance.GetExperienceNeededForLevel(3), true);

        // This grant runs only when the balance is under 700: a balance of 699 triggers it, and
        // 700 does not.
        if (PlayerData.instance.gems < 700)
        {
            PlayerData.instance.AddGems(700);
            LoggingControl.logCurrencyAction(LogCurrencyType.Gems, 700, PlayerData.instance.gems, LogCurrencySourceType.Tutorial, LogCurrencySourceId.None, "-1");
        }
    }

    public void HowToShop()
    {
        // Stage 0 closes whatever is open and locks the HUD before the shopping dialog is queued.
        if (howToShopStage == 0)
        {
            HUDManager.instance.HideActivePopup();
            Zone.instance.SelectTouchable(null);
            HUDManager.instance.leftButtons.setEnableAll(false);
            HUDManager.instance.rightButtons.setEnableAll(false);
            SetWandering(false);
            ShowDialogBoxWithText(LocalizationData.GetString("4366"), "/tutorial#LetsShop");
            howToShopStage += 1;
        }

        // The camera moves to the market only after the dialog is dismissed.
        if (howToShopStage == 1 && SequentialQueueIsEmpty_Query() == true)
        {
            MonoSingletonNoCreate<Camera_Underground>.instance.SetGameControlledPosition(marketCamLoc);
            howToShopStage += 1;
        }

        // The arrow is placed on the store only after the camera has arrived at the market.
        if (howToShopStage == 2 && Vector2.Distance(MonoSingletonNoCreate<Camera_Underground>.instance.parentTransform.position, marketCamLoc) < 0.1)
        {
            arrow.SetRedSkin();
            arrow.direction = ZoneTileDirection.Left;
            arrow.offset = new Vector3(1.5f, 2f);
            arrow.follow2DTransform = null;
            arrow.follow3DTransform = storeModel.transform;
            arrow.SetText(LocalizationData.GetString("4367"));
            arrow.gameObject.SetActive(true);
            howToShopStage += 1;
        }

        if (howToShopStage == 3)
        {
            // Opening the store is allowed on every update of stage 3, because enterState revoked
            // it on entry.
            MonoSingleton<TutorialManager>.instance.allowOpenStore = true;

            if (popupStoreCategories.shown == true)
            {

                // The other categories are disabled and Close is hidden, so furnishings is the
                // only choice left.
                popupStoreCategories.bunniesButton.Disable();
                popupStoreCategories.foodButton.Disable();
                popupStoreCategories.starsButton.Disable();
                popupStoreCategories.closeButton.setVisible(false);

                arrow.SetRedSkin();
                arrow.direction = ZoneTileDirection.Left;
                arrow.offset = new Vector3(0.0f + 116.0f, 0.0f);
                arrow.follow2DTransform = popupStoreCategories.furnishingButton.transform;
                arrow.follow3DTransform = null;
                arrow.SetText(LocalizationData.GetString("4368"));
                arrow.gameObject.SetActive(true);
                howToShopStage += 1;
            }
        }

        // Once the category list opens, the arrow is hidden and the list's controls are stripped.
        if (howToShopStage == 4 && popupStoreCategory.shown == true)
        {
            arrow.gameObject.SetActive(false);

            // Back, Close, Buy, Sell and the buy/sell background are hidden. HowToShop_Exit
            // restores all of them.
            popupStoreCategory.buttonBack.setVisible(false);
            popupStoreCategory.buttonClose.setVisible(false);
            popupStoreCategory.buttonBuy.setVisible(false);
            popupStoreCategory.buttonSell.setVisible(false);
            popupStoreCategory.backgroundBuySell.SetActive(false);
            // Dragging is turned off, so the leftmost item found in stage 5 stays under the arrow.
            popupStoreCategory.scroller.draggable = false;

            ShowDialogBoxWithText(LocalizationData.GetString("4369"), "/tutorial#UseStarsOrGems");
            howToShopStage += 1;
        }

        if (howToShopStage == 5 && SequentialQueueIsEmpty_Query() == true)
        {
            // The leftmost item in the category scroller is taken as the item to buy.
            Transform buyTrans = getSmallestXTrans(popupStoreCategory.scroller.buttonsGroup);

            // The purple skin is used only for this item pointer. Every other arrow setup in the
            // tutorial uses red.
            arrow.SetPurpleSkin();
            arrow.direction = ZoneTileDirection.Left;
            arrow.offset = new Vector3(0.0f + 135.0f, 0.0f);
            arrow.follow2DTransform = buyTrans;
            arrow.follow3DTransform = null;
            arrow.SetText(LocalizationData.GetString("4370"));
            arrow.gameObject.SetActive(true);

            howToShopStage += 1;
        }

        // This checks isActive, where the other popups are checked with shown.
        if (howToShopStage == 6 && popupStoreBuyItem.isActive == true)
        {
            // Hide the close button on Popup_Store_Buy_Item
            popupStoreBuyItem.buttonClose.setVisible(false);

            arrow.SetRedSkin();
            arrow.direction = ZoneTileDirection.Left;
            arrow.offset = new Vector3(0.0f + 132.0f, 0.0f);
            arrow.follow2DTransform = popupStoreBuyItem.buttonBuy.transform;
            arrow.follow3DTransform = null;
            arrow.SetText(LocalizationData.GetString("4371"));
            arrow.gameObject.SetActive(true);

            howToShopStage += 1;
        }

        // Quest 252 is treated as completing when the item is bought. Quests 250 and 251 are then
        // incremented with a refresh before each.
        if (howToShopStage == 7)
        {
            if (MonoSingleton<QuestData>.instance.IsQuestComplete("252") == true)
            {
                // Dragging is allowed again once the purchase is done, before the exit restores
                // everything else.
                popupStoreCategory.scroller.draggable = true;
                arrow.gameObject.SetActive(false);

                // A refresh before each increment means the store sees the quest state as updated
                // by the previous step.
                MonoSingleton<QuestData>.instance.RefreshActiveQuests();
                MonoSingleton<QuestData>.instance.IncrementSingleQuestWithID("250", 1, -1);
                MonoSingleton<QuestData>.instance.RefreshActiveQuests();
                MonoSingleton<QuestData>.instance.IncrementSingleQuestWithID("251", 1, -1);

                howToShopStage += 1;
            }
        }

    }

    // EXITS
    public bool HowToShop_ExitQuery()
    {
        // Quest 251 is incremented in stage 7. The exit also waits for the queue.
        return IsQuestCompleteAndSequentialQueueEmpty("251");
    }

    /// <summary>
    /// Restores every store control that HowToShop hid or disabled.
    /// </summary>
    public void HowToShop_Exit()
    {
        popupStoreCategories.bunniesButton.Enable();
        popupStoreCategories.foodButton.Enable();
        popupStoreCategories.starsButton.Enable();
        popupStoreCategories.closeButton.setVisible(true);
        popupStoreCategory.buttonBack.setVisible(true);
        popupStoreCategory.buttonClose.setVisible(true);
        popupStoreCategory.buttonBuy.setVisible(true);
        popupStoreCategory.buttonSell.setVisible(true);
        popupStoreCategory.backgroundBuySell.SetActive(true);
        // Sell is made visible and also enabled.
        popupStoreCategory.buttonSell.Enable();

        //re-enabled the close button on Popup_Store_Buy_Item
        popupStoreBuyItem.buttonClose.setVisible(true);

        // Both HUD bars are fully enabled here. FindFurnitureInventory_Enter locks them again
        // straight away.
        HUDManager.instance.leftButtons.setEnableAll(true);
        HUDManager.instance.rightButtons.setEnableAll(true);

        // The camera is released, so the market view does not persist into later steps.
        MonoSingletonNoCreate<Camera_Underground>.instance.ReleaseGameControl();
        // Wandering is turned back on, the first time since ShowPortal.
        SetWandering(true);
        prevStateName = currentStateName;
    }
    // EXITS
    #endregion

    #region PopupTutorialWhereToFindFurnitureInventory States
    // QUERIES
    public bool FindFurnitureInventory_EnterQuery()
    {
        // Quest 254 gates finding the furniture inventory.
        return IsQuestIncompleteAndHasntRun("254");
    }

    public void FindFurnitureInventory_Enter()
    {
        currentStateName = "FindFurnitureInventory";

        enterState();

        // Both bars are switched off after enterState has already done so. Stage 0 repeats it as
        // well.
        HUDManager.instance.leftButtons.setEnableAll(false);
        HUDManager.instance.rightButtons.setEnableAll(false);
    }

    public void FindFurnitureInventory()
    {
        // Stage 0 closes the buy and category popups that may still be open from HowToShop.
        if (howToFindFurnInvStage == 0)
        {
            // The buy popup is hidden before the category popup it sits on.
            popupStoreBuyItem.Hide();
            popupStoreCategory.Hide();
            Zone.instance.SelectTouchable(null);
            HUDManager.instance.leftButtons.setEnableAll(false);
            HUDManager.instance.rightButtons.setEnableAll(false);
            SetWandering(false);
            howToFindFurnInvStage += 1;
        }

        // The camera returns to the den only after any dialogs are gone.
        if (howToFindFurnInvStage == 1 && SequentialQueueIsEmpty_Query() == true)
        {
            MonoSingletonNoCreate<Camera_Underground>.instance.SetGameControlledPosition(undergroundCamLoc);
            howToFindFurnInvStage += 1;
        }

        // The decorate arrow appears only once the camera has arrived and the queue is still
        // empty.
        if (howToFindFurnInvStage == 2 && Vector2.Distance(MonoSingletonNoCreate<Camera_Underground>.instance.parentTransform.position, undergroundCamLoc) < 0.1)
        {
            if (SequentialQueueIsEmpty_Query() == true)
            {
                // Only the decorate button is enabled. The rest of the right bar stays off.
                HUDManager.instance.rightButtons.decorateBtn.Enable();
                arrow.SetRedSkin();
                arrow.direction = ZoneTileDirection.Right;
                arrow.offset = new Vector3(0.0f - 92.0f, 0.0f);
                arrow.follow2DTransform = HUDManager.instance.rightButtons.decorateBtn.transform;
                arrow.follow3DTransform = null;
                arrow.SetText(LocalizationData.GetString("4372"));
                arrow.gameObject.SetActive(true);
                howToFindFurnInvStage += 1;

            }
        }

        // When the paint bar opens, the arrow moves to its furniture button.
        if (howToFindFurnInvStage == 3 && popupModeBarPaint.shown == true)
        {
            arrow.SetRedSkin();
            arrow.direction = ZoneTileDirection.Up;
            arrow.offset = new Vector3(0.0f, 0.0f - 108.0f);
            arrow.follow2DTransform = popupModeBarPaint.furnitureButton.transform;
            arrow.follow3DTransform = null;
            arrow.SetText(LocalizationData.GetString("4373"));
            arrow.gameObject.SetActive(true);
            howToFindFurnInvStage += 1;
        }

        if (howToFindFurnInvStage == 4)
        {
            // The arrow is hidden while the paint bar is closed, but it is not set up again when
            // the bar reopens.
            if (popupModeBarPaint.shown == false)
            {
                arrow.gameObject.SetActive(false);
            }

            // This step ends when quest 256 completes, not on any UI event.
            if (MonoSingleton<QuestData>.instance.IsQuestComplete("256") == true)
            {
                arrow.gameObject.SetActive(false);
                // Quest 254 is incremented only once quest 256 is complete, so the step depends on
                // that other quest finishing.
                MonoSingleton<QuestData>.instance.IncrementSingleQuestWithID("254", 1, -1);
                howToFindFurnInvStage += 1;
            }
        }
    }

    // EXITS
    public bool FindFurnitureInventory_ExitQuery()
    {
        // The exit also requires an empty queue, even though this step queues no dialog.
        return IsQuestCompleteAndSequentialQueueEmpty("254");
    }

    public void FindFurnitureInventory_Exit()
    {
        prevStateName = currentStateName;
    }

    #endregion

    #region Start Breeding States
    // QUERIES
    public bool StartBreeding_EnterQuery()
    {
        // Quest 261 gates starting the breeding.
        return IsQuestIncompleteAndHasntRun("261");
    }

    public void StartBreeding_Enter()
    {
        currentStateName = "StartBreeding";

        enterState();

        // The camera goes back to the den target before the breeding guidance begins.
        MonoSingletonNoCreate<Camera_Underground>.instance.SetGameControlledPosition(undergroundCamLoc);
        // Touching furniture is allowed for the whole step, so bunnies can be placed on the dance
        // floor.
        MonoSingleton<TutorialManager>.instance.allowTouchFurniture = true;

        SetWandering(false);
        SetAllowOnTopLevel(false);

        // Only the quest log button is usable at first. Stage 5 turns it off again.
        HUDManager.instance.leftButtons.SetEnable(true, false, false, false);

        // Refreshed so that the breeding goal is present when the player opens the log.
        MonoSingleton<QuestData>.instance.RefreshActiveQuests();
    }

    public void StartBreeding()
    {
        // The breeding dialog is queued on the first update, not in the enter handler.
        if (startBreedingStage == 0)
        {
            ShowDialogBoxWithText(LocalizationData.GetString("4374"), "/tutorial#NewGoalBreeding");
            startBreedingStage += 1;
        }

        if (startBreedingStage == 1 && SequentialQueueIsEmpty_Query() == true)
        {
            startBreedingStage += 1;
        }

        // As in QuestLog, the arrow stays on the log button until the log shows.
        if (startBreedingStage == 2)
        {
            if (popupQuestLog.shown == false)
            {
                if (arrow.follow2DTransform != HUDManager.instance.leftButtons.questLogBtn.transform)
                {
                    arrow.SetRedSkin();
                    arrow.direction = ZoneTileDirection.Left;
                    arrow.offset = new Vector3(0.0f + 88.0f, 0.0f);
                    arrow.follow2DTransform = HUDManager.instance.leftButtons.questLogBtn.transform;
                    arrow.follow3DTransform = null;
                    arrow.SetText(LocalizationData.GetString("4375"));
                    arrow.gameObject.SetActive(true);
                }
            }
            else
            {
                // The timer is reset on opening, but the later stages do not read it.
                currentStateTime = 0;
                startBreedingStage += 1;
            }
        }

        // This runs for one update: the arrow is hidden and the dance-floor dialog is queued.
        if (startBreedingStage == 3)
        {
            arrow.gameObject.SetActive(false);

            ShowDialogBoxWithText(LocalizationData.GetString("4376"), "/tutorial#TimeToHitDanceFloor");

            startBreedingStage += 1;
        }

        if (startBreedingStage == 4 && SequentialQueueIsEmpty_Query() == true)
        {
            startBreedingStage += 1;
        }

        // Once the log closes, the quest log button is disabled, so the player cannot reopen it.
        if (startBreedingStage == 5 && popupQuestLog.shown == false)
        {
            HUDManager.instance.leftButtons.SetEnable(false, false, false, false);
            startBreedingStage += 1;
        }

        // All bunnies are ejected from all furniture, so they are free to walk to the dance floor.
        if (startBreedingStage == 6)
        {
            foreach (Transform trans in Zone.instance.furnitureGroup)
            {
                Furniture furniture = trans.GetComponent<Furniture>();

                if (furniture != null)
                {
                    // Called for every furniture item, whether or not it is in use.
                    furniture.EjectBunnies();
                }
            }

            // The camera frames the dance floor before the lift-bunnies dialog is queued.
            DanceFloorCamera();

            ShowDialogBoxWithText(LocalizationData.GetString("4377"), "tutorial#LiftBunnies");

            startBreedingStage += 1;
        }

        if (startBreedingStage == 7 && SequentialQueueIsEmpty_Query() == true)
        {
            // reset bunny routines.

            int columnOffset = 0;

            // Each bunny in the group is refilled and sent to its own target tile in one pass.
            foreach (Transform bunnyTransform in Zone.instance.bunniesGroup)
            {
                FSMBunny fsmBunny = bunnyTransform.GetComponent<FSMBunny>();

                if (fsmBunny != null)
                {
                    // Energy is filled before moving, so the bunnies can take part in the dance.
                    fsmBunny.energy = fsmBunny.maxEnergy;

                    // Each bunny gets a target column one step further along, starting at 4, so
                    // they do not all land on the same tile. For example, three bunnies go to
                    // columns 4, 5 and 6 on row 5.
                    List<ZoneGridElement> newLandingPath = Zone.instance.AStarSearch((int)fsmBunny.transform.position.x, -1 * (int)fsmBunny.transform.position.y, 4 + columnOffset, 5);
                    fsmBunny.goalPath = newLandingPath;
                    SimpleStateMachine bunnySM = fsmBunny.GetComponent<SimpleStateMachine>();
                    bunnySM.SetState("Move To Point");
                    // The offset grows only for bunnies that have an FSMBunny, so children without
                    // one do not take up a column.
                    columnOffset += 1;
                }
            }
            // Stage 8 starts in the same update, right after the bunnies are sent walking.
            startBreedingStage += 1;
        }

        // Energy is topped up on every update while the step waits for two bunnies on the floor.
        if (startBreedingStage == 8)
        {
            foreach (Transform bunny in Zone.instance.bunniesGroup)
            {
                FSMBunny fsm = bunny.GetComponent<FSMBunny>();
                // Energy is held at maximum so the bunnies can use the dance floor.
                if ((fsm != null) && (fsm.energy != fsm.maxEnergy))
                {
                    fsm.energy = fsm.maxEnergy;
                }

            }


            // Allow player to interact with dance floor
            MonoSingleton<TutorialManager>.instance.allowUseDancefloor = true;
            // If the floor is missing, the arrow is not set up and the stage never advances.
            DanceFloor df = GetDanceFloor();

            if (df != null)
            {
                arrow.SetRedSkin();
                arrow.direction = ZoneTileDirection.Up;
                arrow.offset = new Vector3(0.0f, -0.1f);
                arrow.follow2DTransform = null;
                arrow.follow3DTransform = df.transform;
                arrow.SetText(LocalizationData.GetString("4378"));
                arrow.gameObject.SetActive(true);

                // The step advances only when exactly two bunnies are interacting with the floor.
                if (df.InteractCount() == 2)
                    startBreedingStage += 1;
            }
        }

        // Runs for one update: the arrow is hidden and the start-party dialog is queued.
        if (startBreedingStage == 9)
        {
            arrow.gameObject.SetActive(false);

            // Queued once. Falling back from stage 10 to stage 8 and returning queues it again.
            ShowDialogBoxWithText(LocalizationData.GetString("4379"), "tutorial#StartParty");

            startBreedingStage += 1;
        }

        // Stage 10 re-checks the floor on every update. A count other than two sends the step back
        // to stage 8.
        if (startBreedingStage == 10)
        {
            DanceFloor df = GetDanceFloor();

            if (df != null)
            {
                // If a bunny leaves the dance floor, the step falls back to stage 8, which shows
                // the arrow again until both bunnies are back on it.
                if (df.InteractCount() != 2)
                    startBreedingStage = 8;
                else if (popupBreedStart.shown == false && SequentialQueueIsEmpty_Query() == true)
                {
                    // Shown only while the breed-start popup is closed and the queue is empty.
                    arrow.SetRedSkin();
                    arrow.direction = ZoneTileDirection.Up;
                    arrow.offset = new Vector3(0.0f, 0.0f);
                    arrow.follow2DTransform = null;
                    arrow.follow3DTransform = df.transform;
                    arrow.SetText(LocalizationData.GetString("4380"));
                    arrow.gameObject.SetActive(true);
                }
                else
                {
                    // Hidden while the breed-start popup is open or a dialog is still showing.
                    arrow.gameObject.SetActive(false);
                }
            }
        }
    }

    // EXITS
    public bool StartBreeding_ExitQuery()
    {
        // Quest 261 is expected to complete when the breeding starts. This step only watches for
        // that.
        return IsQuestCompleteAndSequentialQueueEmpty("261");
    }

    public void StartBreeding_Exit()
    {
        prevStateName = currentStateName;

        // The camera is released on exit. FinishBreeding_Enter takes it back to frame the dance
        // floor.
        MonoSingletonNoCreate<Camera_Underground>.instance.ReleaseGameControl();
    }
    // EXITS
    #endregion

    #region Finish Breeding States
    // QUERIES
    public bool FinishBreeding_EnterQuery()
    {
        // Quest 572 gates finishing the breeding.
        return IsQuestIncompleteAndHasntRun("572");
    }

    public void FinishBreeding_Enter()
    {
        currentStateName = "FinishBreeding";

        enterState();

        // Both permissions are granted again right after enterState has cleared them.
        MonoSingleton<TutorialManager>.instance.allowUseDancefloor = true;
        MonoSingleton<TutorialManager>.instance.allowTouchFurniture = true;

        SetWandering(false);
        SetAllowOnTopLevel(false);

        HUDManager.instance.leftButtons.SetEnable(false, false, false, false);

        MonoSingleton<QuestData>.instance.RefreshActiveQuests();

        // Hidden on entry, so no arrow from StartBreeding carries over before stage 0 sets up its
        // own.
        arrow.gameObject.SetActive(false);
        // DanceFloorCamera ignores gameControlled, so it overrides any earlier target here.
        DanceFloorCamera();
    }

    public void FinishBreeding()
    {
        // Looked up on every update, so a floor that is missing makes stage 0 wait.
        DanceFloor df = GetDanceFloor();

        // As in StartBreeding, every bunny's energy is held at maximum on every update.
        foreach (Transform bunny in Zone.instance.bunniesGroup)
        {
            FSMBunny fsm = bunny.GetComponent<FSMBunny>();
            if ((fsm != null) && (fsm.energy != fsm.maxEnergy))
            {
                fsm.energy = fsm.maxEnergy;
            }

        }

        // Stage 0 points at the floor until the breeding popup opens.
        if (finishBreedingStage == 0 && df != null)
        {
            // The activeSelf check below brings the arrow back when stage 3 resets to 0.
            if (popupBreeding.shown == false)
            {
                if (arrow.follow3DTransform != df.transform || arrow.gameObject.activeSelf == false)
                {
                    arrow.SetRedSkin();
                    arrow.direction = ZoneTileDirection.Left;
                    arrow.offset = new Vector3(0.7f, 0.5f);
                    arrow.follow2DTransform = null;
                    arrow.follow3DTransform = df.transform;
                    arrow.SetText(LocalizationData.GetString("4381"));
                    arrow.gameObject.SetActive(true);
                }
            }
            else
            {
                // Opening the popup hides the arrow and moves on to the groovy dialog.
                arrow.gameObject.SetActive(false);
                finishBreedingStage = 1;
            }
        }

        // Runs for one update: dialog 4382 is queued.
        if (finishBreedingStage == 1)
        {
            ShowDialogBoxWithText(LocalizationData.GetString("4382"), "tutorial#Groovy");
            finishBreedingStage += 1;
        }

        // The Finish Now arrow appears only after the dialog is dismissed.
        if (finishBreedingStage == 2 && SequentialQueueIsEmpty_Query())
        {
            finishBreedingStage += 1;
        }

        // Closing the breeding popup before finishing restarts this step from stage 0, so the
        // arrow points back at the dance floor.
        if (finishBreedingStage == 3)
        {
            // A closed popup sends the step back to stage 0, which shows the dance-floor arrow
            // again.
            if (popupBreeding.shown == false)
            {
                finishBreedingStage = 0;
            }
            else if (popupConfirmFinishWithStars.shown == false)
            {
                // Set up again on every update while the popup is open and no confirm dialog is
                // showing.
                arrow.SetRedSkin();
                arrow.direction = ZoneTileDirection.Left;
                arrow.offset = new Vector3(0.0f + 140.0f, 0.0f);
                arrow.follow2DTransform = popupBreeding.buttonFinishNow.transform;
                arrow.follow3DTransform = null;
                arrow.SetText(LocalizationData.GetString("4383"));
                arrow.gameObject.SetActive(true);
            }
            else
            {
                // Hidden while the star-confirm dialog is open.
                arrow.gameObject.SetActive(false);
            }
        }
    }

    // EXITS
    public bool FinishBreeding_ExitQuery()
    {
        // Quest 572 is expected to complete when the breeding finishes. This step only watches for
        // that.
        return IsQuestCompleteAndSequentialQueueEmpty("572");
    }

    public void FinishBreeding_Exit()
    {
        prevStateName = currentStateName;
        // The camera is released, and BabyBunny_Enter then frames the floor again.
        MonoSingletonNoCreate<Camera_Underground>.instance.ReleaseGameControl();
        arrow.gameObject.SetActive(false);
    }
    #endregion

    #region Baby Bunny States
    // QUERIES
    public bool BabyBunny_EnterQuery()
    {
        // Quest 266 gates the baby bunny step.
        return IsQuestIncompleteAndHasntRun("266");
    }

    public void BabyBunny_Enter()
    {
        currentStateName = "BabyBunny";

        enterState();

        SetWandering(false);
        SetAllowOnTopLevel(false);

        HUDManager.instance.leftButtons.SetEnable(false, false, false, false);

        MonoSingleton<QuestData>.instance.RefreshActiveQuests();

        // The floor is framed before the bunnies are moved.
        DanceFloorCamera();

        // The same spreading as in StartBreeding: targets start at column 4 on row 5.
        int columnOffset = 0;

        foreach (Transform bunnyTransform in Zone.instance.bunniesGroup)
        {
            FSMBunny fsmBunny = bunnyTransform.GetComponent<FSMBunny>();

            if (fsmBunny != null)
            {
                // The first bunny with an FSMBunny goes to column 4, the next to column 5, and so
                // on.
                List<ZoneGridElement> newLandingPath = Zone.instance.AStarSearch((int)fsmBunny.transform.position.x, -1 * (int)fsmBunny.transform.position.y, 4 + columnOffset, 5);
                fsmBunny.goalPath = newLandingPath;

                SimpleStateMachine bunnySM = fsmBunny.GetComponent<SimpleStateMachine>();
                bunnySM.SetState("Move To Point");

                columnOffset += 1;
            }
        }

        // Queued on entry. Stage 0 waits for it to be dismissed.
        ShowDialogBoxWithText(LocalizationData.GetString("4384"), "tutorial#Voila");
    }

    public void BabyBunny()
    {
        // The floor is looked up on every update. Stage 1 shows the arrow only while the floor
        // exists.
        DanceFloor df = GetDanceFloor();

        // Stage 0 only waits for the Voila dialog to be dismissed.
        if (babyBunnyStage == 0 && SequentialQueueIsEmpty_Query() == true)
        {
            babyBunnyStage += 1;
        }

        // Stage 1 keeps the arrow on the floor while it holds an egg and hides it otherwise.
        if (babyBunnyStage == 1)
        {
            if (df != null)
            {
                // The arrow is set up again on every update while the egg is present.
                if (df.hasEgg == true)
                {
                    arrow.SetRedSkin();
                    arrow.direction = ZoneTileDirection.Left;
                    arrow.offset = new Vector3(0.7f, 0.5f);
                    arrow.follow2DTransform = null;
                    arrow.follow3DTransform = df.transform;
                    arrow.SetText(LocalizationData.GetString("4385"));
                    arrow.gameObject.SetActive(true);
                }
                else
                {
                    arrow.gameObject.SetActive(false);
                }
            }

            // Each update ejects bunnies from any furniture that is in use, so none is busy when
            // the baby arrives.
            foreach (Transform trans in Zone.instance.furnitureGroup)
            {
                Furniture furniture = trans.GetComponent<Furniture>();

                if (furniture != null)
                {
                    // Only furniture that reports an interaction is ejected, not every item as in
                    // StartBreeding.
                    if (furniture.IsInteracting() == true)
                        furniture.EjectBunnies();
                }
            }

            // The birth popup showing is what completes this step: the dialog is queued and the
            // quest incremented together.
            if (popupBirth.shown)
            {
                ShowDialogBoxWithText(LocalizationData.GetString("4386"), "/tutorial#BabyBunny");
                // Incremented while the birth popup is still open, which is why the exit query
                // also waits for stage 3.
                MonoSingleton<QuestData>.instance.IncrementSingleQuestWithID("266", 1, -1);

                babyBunnyStage += 1;
            }
        }

        // Stage 3 is reached once the birth popup closes.
        if (babyBunnyStage == 2 && popupBirth.shown == false)
        {
            babyBunnyStage += 1;
        }

    }

    // EXITS
    public bool BabyBunny_ExitQuery()
    {
        // This also requires the final stage, not just the quest. The quest is incremented while
        // the birth popup is still open, and the state must not exit until that popup has closed.
        return IsQuestCompleteAndSequentialQueueEmpty("266") && babyBunnyStage == 3;
    }

    public void BabyBunny_Exit()
    {
        // The camera framed on entry is released here.
        prevStateName = currentStateName;
        MonoSingletonNoCreate<Camera_Underground>.instance.ReleaseGameControl();
    }
    // EXITS
    #endregion

    #region Get Gift From Peck States
    // QUERIES
    public bool GetGiftFromPeck_EnterQuery()
    {
        // Quest 267 gates the gift.
        return IsQuestIncompleteAndHasntRun("267");

    }

    public void GetGiftFromPeck_Enter()
    {
        currentStateName = "GetGiftFromPeck";

        // No camera or HUD change on entry apart from the enterState lock. Stage 1 handles the
        // rest.
        enterState();
    }

    public void GetGiftFromPeck()
    {
        // Waits until the baby quest is complete and the dialog queue is empty. The gift is then
        // offered 1 second later, once the bunny card is closed.
        if (getGiftFromPeckStage == 0 && MonoSingleton<QuestData>.instance.IsQuestComplete("266") && SequentialQueueIsEmpty_Query())
        {

            // The timer reset starts the 1-second wait in stage 1.
            currentStateTime = 0;
            getGiftFromPeckStage = 1;
        }

        // Stage 1 also waits for the bunny card to close. Until then, the gift is held back.
        if (getGiftFromPeckStage == 1)
        {
            if (currentStateTime > 1.0f && popupBunnyActions.shown == false)
            {
                // The selection is cleared and the HUD locked before the gift dialog is queued.
                Zone.instance.SelectTouchable(null);
                HUDManager.instance.leftButtons.setEnableAll(false);
                HUDManager.instance.rightButtons.setEnableAll(false);
                SetWandering(false);
                ShowDialogBoxWithText(LocalizationData.GetString("4387"), "/tutorial#GiftFromPeck");
                // The gift popup is queued after the dialog, so it shows once that dialog is
                // dismissed.
                MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(new SequentialPopupItem { seqType = SequentialPopupType.Gift, giftDef = MonoSingleton<QuestData>.instance.GetGiftDefWithID("717") });

                // Quest 267 is incremented as the gift is queued, and the exit then waits for the
                // queue to empty.
                MonoSingleton<QuestData>.instance.IncrementSingleQuestWithID("267", 1, -1);

                getGiftFromPeckStage = 2;
            }
        }
    }

    // QUERIES
    public bool GetGiftFromPeck_ExitQuery()
    {
        // The queue check keeps the step active until the gift popup is done.
        return IsQuestCompleteAndSequentialQueueEmpty("267");
    }

    // EXITS
    public void GetGiftFromPeck_Exit()
    {
        prevStateName = currentStateName;
    }
    #endregion

    #region Den tut phase 2
    // QUERIES
    public bool DigAnotherRoom_EnterQuery()
    {
        // Quest 573 gates digging the second room.
        return IsQuestIncompleteAndHasntRun("573");

    }

    public void DigAnotherRoom_Enter()
    {
        currentStateName = "DigAnotherRoom";

        enterState();

        // Queued on entry. Stage 0 waits for it to be dismissed.
        ShowDialogBoxWithText(LocalizationData.GetString("4388"), "/tutorial#NowWhereForTramp");
    }

    public void DigAnotherRoom()
    {
        // Stage 0 only waits for the entry dialog to be dismissed.
        if (digAnotherRoomStage == 0 && SequentialQueueIsEmpty_Query())
        {
            digAnotherRoomStage += 1;
        }

        // As in StartBreeding, the arrow stays on the quest log until the log opens.
        if (digAnotherRoomStage == 1)
        {
            if (popupQuestLog.shown == false)
            {
                // The quest log button is enabled on every update while the log is closed.
                HUDManager.instance.leftButtons.SetEnable(true, false, false, false);
                if (arrow.follow2DTransform != HUDManager.instance.leftButtons.questLogBtn.transform)
                {
                    arrow.SetRedSkin();
                    arrow.direction = ZoneTileDirection.Left;
                    arrow.offset = new Vector3(0.0f + 88.0f, 0.0f);
                    arrow.follow2DTransform = HUDManager.instance.leftButtons.questLogBtn.transform;
                    arrow.follow3DTransform = null;
                    arrow.SetText(LocalizationData.GetString("4375"));
                    arrow.gameObject.SetActive(true);
                }
            }
            else
            {
                // The timer reset here is replaced by the per-frame reset in stage 5.
                currentStateTime = 0;
                digAnotherRoomStage += 1;
            }
        }

        // Runs for one update: the arrow is hidden and dialog 4389 is queued.
        if (digAnotherRoomStage == 2)
        {
            arrow.gameObject.SetActive(false);

            ShowDialogBoxWithText(LocalizationData.GetString("4389"), "/tutorial#MoreToLife");

            digAnotherRoomStage += 1;
        }

        // The dialog must be dismissed before stage 4 waits for the log to close.
        if (digAnotherRoomStage == 3 && SequentialQueueIsEmpty_Query())
            digAnotherRoomStage += 1;

        // Stage 5 starts only once the quest log is closed.
        if (digAnotherRoomStage == 4 && popupQuestLog.shown == false)
        {
            digAnotherRoomStage += 1;
        }

        // Go and Cancel are disabled on every update of stage 5, so the bar cannot be confirmed or
        // left.
        if (digAnotherRoomStage == 5)
        {
            // Stage 6 enables Go again only when every room tile passes.
            popupDigging.buttonGo.Disable();
            popupDigging.buttonCancel.Disable();
            // While the dig bar is closed, only the dig button is enabled and the arrow points at
            // it.
            if (popupDigging.shown == false)
            {
                HUDManager.instance.leftButtons.SetEnable(false, false, false, false);
                HUDManager.instance.rightButtons.SetEnable(false, false, true, false, false);

                if (arrow.follow2DTransform != HUDManager.instance.rightButtons.digBtn.transform || arrow.gameObject.activeSelf == false)
                {
                    arrow.SetRedSkin();
                    arrow.direction = ZoneTileDirection.Right;
                    arrow.offset = new Vector3(0.0f - 92.0f, 0.0f);
                    arrow.follow2DTransform = HUDManager.instance.rightButtons.digBtn.transform;
                    arrow.follow3DTransform = null;
                    arrow.SetText(LocalizationData.GetString("4390"));
                    arrow.gameObject.SetActive(true);
                }
            }
            else
            {
                // Opening the bar hides the arrow, queues dialog 4391 and moves on to stage 6.
                arrow.gameObject.SetActive(false);
                ShowDialogBoxWithText(LocalizationData.GetString("4391"), "tutorial#HereForNow");
                digAnotherRoomStage = 6;
            }

            // The timer is reset on every frame of stage 5, so the 8-second hint in stage 6 counts
            // from when the dig bar opened.
            currentStateTime = 0.0f;
        }

        // Everything in stage 6 runs on every update until the room is dug.
        if (digAnotherRoomStage == 6)
        {
            // Tile saving is paused while the second room is dug and restored in
            // DigAnotherRoom_Exit.
            MonoSingleton<TutorialManager>.instance.saveMarkedTiles = false;

            // The camera target is set on every update, so the view stays on the second room.
            MonoSingletonNoCreate<Camera_Underground>.instance.SetGameControlledPosition(undergroundCam2LocPhone4Series);
            // Furniture that is in use is emptied on every update, so its bunnies can dig.
            foreach (Transform trans in Zone.instance.furnitureGroup)
            {
                Furniture furniture = trans.GetComponent<Furniture>();

                if (furniture != null)
                {
                    if (furniture.IsInteracting() == true)
                    {
                        furniture.EjectBunnies();
                    }
                }
            }

            // Energy is checked for every bunny in the group, not only the first one.
            foreach (Transform trans in Zone.instance.bunniesGroup)
            {
                FSMBunny fsmBunny = trans.GetComponent<FSMBunny>();

                if (fsmBunny != null)
                {
                    // Bunnies at 1 energy or less are refilled so they can keep digging the second
                    // room.
                    if (fsmBunny.energy <= 1)
                        fsmBunny.energy = fsmBunny.maxEnergy;
                }
            }

            // The right bar is switched fully off on every update while the room is being dug.
            HUDManager.instance.rightButtons.SetEnable(false, false, false, false, false);

            {
                // The same pass rule as the first den: a tile passes when it is tagged or already
                // Rough.
                bool allTagDig = true;

                foreach (Vector2 tileCoord in digRoomTiles)
                {
                    if (Zone.instance.GetTile((int)tileCoord.x, (int)tileCoord.y).tag_Dig == false
                        && Zone.instance.GetTile((int)tileCoord.x, (int)tileCoord.y).digState != DigStateEnum.Rough)
                    {
                        allTagDig = false;
                        break;
                    }
                }

                // This check is stricter: every tile must be Rough. Passing it completes the step
                // through stage 7.
                bool allDig = true;

                foreach (Vector2 tileCoord in digRoomTiles)
                {
                    if (Zone.instance.GetTile((int)tileCoord.x, (int)tileCoord.y).digState != DigStateEnum.Rough)
                    {
                        allDig = false;
                        break;
                    }
                }

                // Go is enabled when every tile passes and disabled again as soon as one fails.
                if (allTagDig == true && popupDigging.buttonGo.disabled == true)
                {

                    popupDigging.buttonGo.Enable();
                    popupDigging.ShowInTutorial();
                }
                else if (allTagDig == false && popupDigging.buttonGo.disabled == false)
                {

                    popupDigging.buttonGo.Disable();
                }


                // Tile (10, 4) is used as the anchor for the arrow in the second room.
                ZoneGridElement arrowTile = Zone.instance.GetTile(10, 4);

                if (tempDigGO == null)
                {
                    tempDigGO = new GameObject();
                }
                // The position is set on every update. The sign flip matches DigDenBegin, where
                // the tile's row becomes negative world y.
                tempDigGO.transform.position = new Vector3(arrowTile.position.x, arrowTile.position.y * -1, 0.0f);

                // As in the first dig, the hint arrow waits 8 seconds.
                if (currentStateTime >= 8.0f)
                {
                    if (arrow.follow3DTransform != tempDigGO.transform)
                    {
                        if (undergroundCamLoc == undergroundCamLocPhone4Series)
                        {
                            arrow.follow3DTransform = tempDigGO.transform;
                        }
                        else if (allTagDig == false)
                        {
                            arrow.SetRedSkin();
                            arrow.direction = ZoneTileDirection.Left;
                            arrow.offset = new Vector3(1.4f, 0.0f);
                            arrow.follow2DTransform = null;
                            arrow.follow3DTransform = tempDigGO.transform;
                            arrow.SetText(LocalizationData.GetString("4341"));
                            arrow.gameObject.SetActive(true);
                        }
                        else
                        {
                            arrow.gameObject.SetActive(false);
                        }
                    }
                }

                // The arrow is hidden once every tile is tagged, so it does not stay over a
                // finished selection.
                if (allTagDig == true)
                {
                    arrow.gameObject.SetActive(false);
                }

                // Once all room tiles are Rough, the step moves to stage 7 to complete the quest.
                if (allDig == true)
                {
                    arrow.gameObject.SetActive(false);
                    digAnotherRoomStage = 7;
                }
            }

        }

        // Quest 573 is incremented in the update after allDig passes, and stage 8 prevents a
        // second increment.
        if (digAnotherRoomStage == 7)
        {
            // Stage 8 has no branch, so this runs once.
            MonoSingleton<QuestData>.instance.IncrementSingleQuestWithID("573", 1, -1);
            digAnotherRoomStage += 1;
        }
    }

    // EXITS
    public bool DigAnotherRoom_ExitQuery()
    {
        // Quest 573 and an empty queue end the step, and the exit then moves the bunnies out of
        // the room.
        return IsQuestCompleteAndSequentialQueueEmpty("573");
    }

    public void DigAnotherRoom_Exit()
    {
        // Turned back on here, after stage 6 turned it off on every update.
        MonoSingleton<TutorialManager>.instance.saveMarkedTiles = true;

        // The bunnies are spread from column 6 so they leave the new room.
        int columnOffset = 0;

        foreach (Transform bunnyTransform in Zone.instance.bunniesGroup)
        {
            FSMBunny fsmBunny = bunnyTransform.GetComponent<FSMBunny>();

            if (fsmBunny != null)
            {
                // The same spreading as above, starting at column 6. Three bunnies end up at
                // columns 6, 7 and 8 on row 5.
                List<ZoneGridElement> newLandingPath = Zone.instance.AStarSearch((int)fsmBunny.transform.position.x, -1 * (int)fsmBunny.transform.position.y, 6 + columnOffset, 5);
                fsmBunny.goalPath = newLandingPath;

                SimpleStateMachine bunnySM = fsmBunny.GetComponent<SimpleStateMachine>();
                bunnySM.SetState("Move To Point");

                columnOffset += 1;
            }
        }
        // Recorded after the bunnies have been sent walking.
        prevStateName = currentStateName;
    }
    // EXITS
    #endregion

    #region Place the mini-trampoline States
    // QUERIES
    public bool PlaceTramp_EnterQuery()
    {
        // Quest 263 gates placing the trampoline.
        return IsQuestIncompleteAndHasntRun("263");
    }

    public void PlaceTramp_Enter()
    {
        currentStateName = "PlaceTramp";

        enterState();

        // The camera goes to the second-room target, where the trampoline is to be placed.
        MonoSingletonNoCreate<Camera_Underground>.instance.SetGameControlledPosition(undergroundCam2LocPhone4Series);

        // Queued on entry. Stages 0 and 1 wait for it to be dismissed.
        ShowDialogBoxWithText(LocalizationData.GetString("4392"), "tutorial#DragTramp");
    }

    public void PlaceTramp()
    {
        // Stage 0 waits for the drag-tramp dialog to be dismissed.
        if (placeTrampStage == 0 && SequentialQueueIsEmpty_Query())
        {
            placeTrampStage += 1;
        }

        // Stage 1 checks the queue again, then points at the decorate button.
        if (placeTrampStage == 1)
        {
            if (SequentialQueueIsEmpty_Query() == true)
            {
                // Only the decorate button is enabled. The rest of the right bar stays off from
                // enterState.
                HUDManager.instance.rightButtons.decorateBtn.Enable();
                arrow.SetRedSkin();
                arrow.direction = ZoneTileDirection.Right;
                arrow.offset = new Vector3(0.0f - 92.0f, 0.0f);
                arrow.follow2DTransform = HUDManager.instance.rightButtons.decorateBtn.transform;
                arrow.follow3DTransform = null;
                arrow.SetText(LocalizationData.GetString("4372"));
                arrow.gameObject.SetActive(true);
                placeTrampStage += 1;

            }
        }

        // The paint bar opening moves the arrow to its furniture button.
        if (placeTrampStage == 2 && popupModeBarPaint.shown == true)
        {
            arrow.SetRedSkin();
            arrow.direction = ZoneTileDirection.Up;
            arrow.offset = new Vector3(0.0f, 0.0f - 108.0f);
            arrow.follow2DTransform = popupModeBarPaint.furnitureButton.transform;
            arrow.follow3DTransform = null;
            arrow.SetText(LocalizationData.GetString("4373"));
            arrow.gameObject.SetActive(true);
            placeTrampStage += 1;
        }

        // The arrow is hidden while the bar is closed. Nothing moves the step past stage 3, so it
        // ends only when quest 263 completes.
        if (placeTrampStage == 3 && popupModeBarPaint.shown == false)
        {
            arrow.gameObject.SetActive(false);
        }
    }

    // QUERIES
    public bool PlaceTramp_ExitQuery()
    {
        // Quest 263 is expected to complete when the trampoline is placed. This step only watches
        // for that.
        return IsQuestCompleteAndSequentialQueueEmpty("263");
    }

    // EXITS
    public void PlaceTramp_Exit()
    {
        // Hidden on exit, because stage 3 may have left the arrow on the furniture button.
        arrow.gameObject.SetActive(false);
        prevStateName = currentStateName;
    }
    #endregion

    #region Interact with the mini-trampoline States
    // QUERIES
    public bool InteractTramp_EnterQuery()
    {
        // Quest 264 gates using the trampoline.
        return IsQuestIncompleteAndHasntRun("264");
    }

    public void InteractTramp_Enter()
    {
        currentStateName = "InteractTramp";

        enterState();

        // Released so the player can look around while the trampoline is found.
        MonoSingletonNoCreate<Camera_Underground>.instance.ReleaseGameControl();

        // Queued on entry. Stage 0 waits for it to be dismissed.
        ShowDialogBoxWithText(LocalizationData.GetString("4393"), "tutorial#PickUpForTramp");
    }

    public void InteractTramp()
    {
        // Stage 0 only waits for the entry dialog to be dismissed.
        if (interactTrampStage == 0 && SequentialQueueIsEmpty_Query())
        {
            interactTrampStage += 1;
        }

        if (interactTrampStage == 1)
        {
            // Searched for on every update until the trampoline is found, and only then is the
            // arrow set up.
            Furniture tramp = GetMiniTramp();

            if (tramp != null)
            {
                arrow.SetRedSkin();
                arrow.direction = ZoneTileDirection.Left;
                arrow.offset = new Vector3(0.7f, 0.5f);
                arrow.follow2DTransform = null;
                arrow.follow3DTransform = tramp.transform;
                arrow.SetText(LocalizationData.GetString("4394"));
                arrow.gameObject.SetActive(true);

                // Stage 2 then waits for quest 264.
                interactTrampStage += 1;
            }
        }

        // The quest for this step completes from the trampoline interaction itself. This stage
        // only reacts to it.
        if (interactTrampStage == 2 && MonoSingleton<QuestData>.instance.IsQuestComplete("264"))
        {
            arrow.gameObject.SetActive(false);
            // When the quest completes, the camera frames the trampoline before the dialog is
            // queued.
            MiniTrampCamera();

            ShowDialogBoxWithText(LocalizationData.GetString("4395"), "tutorial#Yay");
            interactTrampStage += 1;
        }

        // The two dialogs are queued in separate stages, each waiting for the queue to empty.
        if (interactTrampStage == 3 && SequentialQueueIsEmpty_Query())
            interactTrampStage += 1;

        // Runs for one update: dialog 4396 is queued after the first dialog is gone.
        if (interactTrampStage == 4)
        {
            ShowDialogBoxWithText(LocalizationData.GetString("4396"), "tutorial#HangOfThings");
            interactTrampStage += 1;
        }

        // Stage 6 is what InteractTramp_ExitQuery waits for.
        if (interactTrampStage == 5 && SequentialQueueIsEmpty_Query())
        {
            interactTrampStage += 1;
        }
    }

    // EXITS
    public bool InteractTramp_ExitQuery()
    {
        // This waits for stage 6 as well as the quest. The quest for this step completes before
        // the closing dialogs are queued, so checking the quest alone would exit before both
        // dialogs had been shown.
        if (interactTrampStage == 6)
        {
            return IsQuestCompleteAndSequentialQueueEmpty("264");
        }

        // Below stage 6 the exit is always refused.
        return false;
    }

    public void InteractTramp_Exit()
    {
        // The quest log is given the arrow so it can manage the arrow pointing at the quest log
        // button after the tutorial.
        popupQuestLog.arrow = arrow;
        // Set up after the hand-over, so the arrow is left showing on the quest log button when
        // the tutorial ends.
        arrow.SetRedSkin();
        arrow.direction = ZoneTileDirection.Left;
        arrow.offset = new Vector3(0.0f + 88.0f, 0.0f);
        arrow.follow2DTransform = HUDManager.instance.leftButtons.questLogBtn.transform;
        arrow.follow3DTransform = null;
        arrow.SetText(LocalizationData.GetString("4397"));
        arrow.gameObject.SetActive(true);
        prevStateName = currentStateName;
        // Bunny cards are allowed again before the Finish state. Finish_Enter grants this again
        // after its enterState.
        MonoSingleton<TutorialManager>.instance.allowBunnyCard = true;

        // The last camera release before Finish_Enter, which releases it again.
        MonoSingletonNoCreate<Camera_Underground>.instance.ReleaseGameControl();
    }

    #endregion

    #region Finish Tutorial group.
    /// <summary>
    /// Final state. It completes the tutorial quest and re-enables all HUD buttons, dig controls
    /// and TutorialManager permissions.
    /// </summary>
    public void Finish_Enter()
    {
        Debug.Log("Tut Finish_Enter NEW");

        // Finish is in the touchable list, so enterState leaves every plant patch touchable.
        currentStateName = "Finish";

        // enterState revokes all permissions first. The lines below grant them again, so swapping
        // the order would leave them revoked.
        enterState();

        // Bunnies may wander freely once the tutorial ends.
        SetWandering(true);

        // Quest 704 is the one NameBunny_Exit checks to skip its dialogs, so completing it changes
        // that exit on later runs.
        MonoSingleton<QuestData>.instance.IncrementSingleQuestWithID("704", 1, -1);
        MonoSingletonNoCreate<Camera_Underground>.instance.ReleaseGameControl();

        // Both HUD bars are enabled in full after enterState has switched them off.
        HUDManager.instance.leftButtons.setEnableAll(true);
        HUDManager.instance.rightButtons.setEnableAll(true);
        // Go and Cancel are enabled again after the dig steps disabled them.
        popupDigging.buttonGo.Enable(true);
        popupDigging.buttonCancel.Enable(true);
        MonoSingleton<TutorialManager>.instance.allowBunnyCard = true;
        MonoSingleton<TutorialManager>.instance.saveMarkedTiles = true;
        MonoSingleton<TutorialManager>.instance.allowOpenStore = true;
        MonoSingleton<TutorialManager>.instance.allowUseDancefloor = true;
        MonoSingleton<TutorialManager>.instance.allowTouchFurniture = true;
        // The recording flag is set before the end event and the flushes that follow.
        AnalyticsControl.recordModalAndCardAnalytics = true;
        AnalyticsControl.trackEvent("/tutorial#end");
        // The modal analytics are flushed before the card analytics.
        AnalyticsControl.flushModal();
        AnalyticsControl.flushCard();
        MonoSingleton<SponsorPaySDK>.instance.TutorialFinished();
    }
    #endregion
}
