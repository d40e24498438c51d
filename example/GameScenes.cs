/*
 * Builds every scene and shared prefab of the game in code and hands each builder to the host by
 * name. Register binds the scene names 0_InitIntro to 5_Main and the prefabs, then fills the
 * device store's product list. Each builder makes a root with the component its scene expects and
 * wires fields to new children through Add and Blank. BuildCore creates the lasting managers, the
 * touch layers and the HUD with every popup, then lets DenScene add its own; the den and the main
 * menu look popups up by name through HUDManager, so they need the core scene built first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity's part: what each scene and each Resources prefab of the game holds, with the inspector
/// values of their controls. Art is left blank; a field the inspector would fill with one of the
/// prefab's own children gets a blank child.
/// </summary>
public static class GameScenes
{
	/// <summary>
	/// Copied into ConfControl.versionFolder.
	/// </summary>
	public const string ChartVersionFolder = "v1";

	/// <summary>
	/// Also sets what the device's store sells. Outside "prod" the build is a developer's one, with
	/// the debug button.
	/// </summary>
	public static void Register(string inGatewayUrl, string inAssetUrl, string inEnvironment = "prod")
	{
		Host.RegisterScene("0_InitIntro", () => BuildInitIntro());
		Host.RegisterScene("1_Intro", () => BuildIntro());
		// The control scene is only its root with an empty init list.
		Host.RegisterScene("2_Control", () => Add<ControlSceneControl>(null, "Control").monoSingletonInitList = new List<MonoSingletonNoCreateMB>());
		Host.RegisterScene("3_Core", () => BuildCore(inGatewayUrl, inAssetUrl, inEnvironment));
		Host.RegisterScene("4_MainMenu", () => BuildMainMenu());
		Host.RegisterScene("5_Main", () => DenScene.BuildMain());
		// The den's furniture and bunny prefabs come from DenScene.
		DenScene.RegisterPrefabs();
		Host.RegisterPrefab("SplashScreen", () => BuildSplash("SplashScreen"));
		// The product list is cleared first, so a second call leaves three products, not six. Each
		// item pairs a product id with its price text as shown.
		Unibill.UnibillHost.products.Clear();
		Unibill.UnibillHost.products.Add(new Unibill.PurchasableItem("stars_pack_500", "$4.99"));
		Unibill.UnibillHost.products.Add(new Unibill.PurchasableItem("stars_pack_1200", "9,49 €"));
		Unibill.UnibillHost.products.Add(new Unibill.PurchasableItem("gems_pack_100", "$1.99"));
		Host.RegisterPrefab("SplashScreen_LQ", () => BuildSplash("SplashScreen_LQ"));
	}

	/// <summary>
	/// Makes a GameObject named inName, parents it when inParent is given, and returns the T added
	/// to it; with a null parent the object is a root. Parenting keeps the new object's world
	/// position at the origin, so a parent at (2, -1, 0) leaves the child's local position at (-2,
	/// 1, 0) until a caller sets it.
	/// </summary>
	public static T Add<T>(Component inParent, string inName) where T : Component
	{
		GameObject child = new GameObject(inName);
		if (inParent != null)
			child.transform.parent = inParent.transform;
		return child.AddComponent<T>();
	}

	/// <summary>
	/// Returns the GameObject of a new child that holds only its transform.
	/// </summary>
	private static GameObject Blank(Component inParent, string inName)
	{
		return Add<Transform>(inParent, inName).gameObject;
	}

	private static void BuildInitIntro()
	{
		InitIntroSceneControl control = Add<InitIntroSceneControl>(null, "InitIntro");
		control.monoSingletonInitList = new List<MonoSingletonNoCreateMB>();
		// Two labels, the text and its shadow, and one loading text per language.
		control.loadings = new TextMesh[] { Add<TextMesh>(control, "Loading"), Add<TextMesh>(control, "LoadingShadow") };
		control.loadingText = new string[] { "Loading...", "Chargement...", "Laden...", "Cargando...", "Carregando..." };
		// This PlatformManager is a child of the root but not in its init list.
		Add<PlatformManager>(control, "PlatformManager");
	}

	private static void BuildIntro()
	{
		IntroSceneControl control = Add<IntroSceneControl>(null, "Intro");
		control.monoSingletonInitList = new List<MonoSingletonNoCreateMB>();
		// The intro's sequencer and camera are children of its root; the init list stays empty.
		control.sequenceIntro = Add<USSequencer>(control, "IntroSequence");
		control.cameraSkip = Add<Camera>(control, "IntroCamera");
	}

	private static GameObject BuildSplash(string inName)
	{
		// Both splash prefabs share this layout. The label and progress bar sit under the loading
		// background, so hiding it hides them, and the bar's fill is a Fill child.
		SplashScreen splash = Add<SplashScreen>(null, inName);
		splash.spriteSplash = Add<exSprite>(splash, "SpriteSplash").gameObject;
		splash.loadingBG = Add<exSprite>(splash, "LoadingBG").gameObject;
		splash.labelText = Add<TextMesh>(splash.loadingBG.transform, "LabelText");
		splash.progressBar = Add<ProgressBar>(splash.loadingBG.transform, "ProgressBar");
		splash.progressBar.fillBar = Blank(splash.progressBar, "Fill").transform;
		return splash.gameObject;
	}

	private static void BuildCore(string inGatewayUrl, string inAssetUrl, string inEnvironment)
	{
		CoreSceneControl core = Add<CoreSceneControl>(null, "Core");
		List<MonoSingletonNoCreateMB> inits = new List<MonoSingletonNoCreateMB>();
		// Managers join the init list in the order they are made, so ConfControl comes first and
		// DebugManager second.
		core.monoSingletonInitList = inits;

		ConfControl conf = Add<ConfControl>(core, "ConfControl");
		conf.environment = inEnvironment;
		conf.gatewayURL = inGatewayUrl;
		// Only assetURL gets a trailing slash; the news and feedback URLs append their paths to
		// the bare base. A base A gives A/, A/news/ingame and A/feedback/ingame.
		conf.assetURL = inAssetUrl + "/";
		conf.versionFolder = ChartVersionFolder;
		conf.appVersion = "1.0";
		// The monthly version is MonthlyChartCycleModel's current month at the time the core is
		// built.
		conf.monthlyVersion = MonthlyChartCycleModel.GetCurrMonth();
		conf.newsURL = inAssetUrl + "/news/ingame";
		conf.feedbackURL = inAssetUrl + "/feedback/ingame";
		inits.Add(conf);

		DebugManager debug = Add<DebugManager>(core, "DebugManager");
		// Release mode is on only for prod; the debug button is created either way but starts
		// inactive.
		debug.releaseMode = inEnvironment == "prod";
		debug.showDebugButton = true;
		HUD_ButtonGroup debugGroup = Add<HUD_ButtonGroup>(core, "DebugButtonGroup");
		// The button sends Debug to its own group even though it lives under the DebugManager; it
		// sits at (450, 330).
		Button debugButton = AddButton(debug, "DebugButton", "Debug", debugGroup, null);
		debugGroup.buttons = new Button[] { debugButton };
		debugButton.transform.localPosition = new Vector3(450f, 330f, 0f);
		debugButton.gameObject.SetActive(false);
		debug.objectDebug = debugButton.gameObject;
		debug.debugHelper = Add<exDebugHelper>(debug, "DebugHelper");
		inits.Add(debug);

		inits.Add(Add<PlatformManager>(core, "PlatformManager"));
		inits.Add(Add<SaveLoadManager>(core, "SaveLoadManager"));
		inits.Add(Add<NetworkControl>(core, "NetworkControl"));
		inits.Add(Add<BatchManagerControl>(core, "BatchManagerControl"));
		inits.Add(Add<IntervalControl>(core, "IntervalControl"));

		Camera hudCamera = Add<Camera>(core, "HUDCamera");
		hudCamera.transform.position = new Vector3(0f, 0f, -100f);
		// Half the screen height as the orthographic half-height makes one world unit one pixel: a
		// 768-pixel screen gives 384, so y runs from -384 to 384 and the HUD positions used in
		// these builders are in pixels.
		hudCamera.orthographicSize = Screen.height / 2f;
		HUDCamera hud = hudCamera.gameObject.AddComponent<HUDCamera>();
		hud.myCam = hudCamera;
		inits.Add(hud);

		InputManager input = Add<InputManager>(core, "InputManager");
		// All three layers look through the HUD camera; DenScene later appends World, with the
		// world camera, after them.
		input.touchLayers = new InputManager.TouchLayer[]
		{
			new InputManager.TouchLayer { name = "HUD", camera = hudCamera },
			new InputManager.TouchLayer { name = "WorldUI", camera = hudCamera },
			new InputManager.TouchLayer { name = "SplashScreen", camera = hudCamera }
		};
		// Normal holds HUD and WorldUI and gains World from DenScene; SplashScreen holds only its
		// own layer, which the splash dialog's OK button uses.
		input.touchLayerSets = new InputManager.TouchLayerSet[]
		{
			new InputManager.TouchLayerSet { name = "Normal", layerNames = new string[] { "HUD", "WorldUI" } },
			new InputManager.TouchLayerSet { name = "SplashScreen", layerNames = new string[] { "SplashScreen" } }
		};
		inits.Add(input);

		inits.Add(Add<AudioManager>(core, "AudioManager"));
		Add<AudioController>(core, "AudioController");
		inits.Add(Add<SceneLoadingControl>(core, "SceneLoadingControl"));
		inits.Add(Add<ServerMessagesControl>(core, "ServerMessagesControl"));
		inits.Add(Add<GiftingControl>(core, "GiftingControl"));
		inits.Add(Add<GameCenterControl>(core, "GameCenterControl"));
		inits.Add(Add<FacebookControl>(core, "FacebookControl"));

		AssetBundleControl assets = Add<AssetBundleControl>(core, "AssetBundleControl");
		// The chart CSV names the asset bundle control reads, and the two bundles, charts and
		// audio, each with a splash description.
		assets.csvFiles = new string[] { "Localization", "Items", "FurnitureColors", "Quests", "Gifts", "Levels", "DigLayers", "BreedSpecies", "Habitats", "Bugs" };
		assets.bundleList.Add(new AssetBundleItem { name = "CSVCharts", fileName = "CSVCharts", splashDescription = "Charts" });
		assets.bundleList.Add(new AssetBundleItem { name = "Audio", fileName = "Audio", splashDescription = "Audio" });
		assets.audioController = assets.GetComponentInChildren<AudioController>();

		// The HUD is built last, after every manager exists.
		BuildHud(Add<HUDManager>(core, "HUD"));
	}

	/// <summary>
	/// A button with no press action that sends inReleaseAction on release to inTarget and reports
	/// to inPopup; either may be null. It has a 100 by 40 touch area and no set position, so
	/// callers place it.
	/// </summary>
	private static Button AddButton(Component inParent, string inName, string inReleaseAction, ButtonResponder inTarget, Popup inPopup)
	{
		Button button = Add<Button>(inParent, inName);
		button.registerAtStart = true;
		button.pressAction = string.Empty;
		button.releaseAction = inReleaseAction;
		button.targetResponder = inTarget;
		button.parent_Responder = inPopup;
		button.closesParent = false;
		button.gameObject.AddComponent<BoxCollider>().size = new Vector3(100f, 40f, 1f);
		return button;
	}

	// A button that closes its popup once its own action has run, as Unity's buttons do by default.
	private static Button AddCloseButton(Popup inPopup, string inName, Vector3 inPosition)
	{
		// Name and action are the same, and only the popup receives the action.
		Button button = AddButton(inPopup, inName, inName, null, inPopup);
		button.closesParent = true;
		button.transform.localPosition = inPosition;
		return button;
	}

	/// <summary>
	/// Made inactive under the HUD with a Title label; its position stays as parenting leaves it.
	/// </summary>
	private static T AddPopup<T>(HUDManager inHud, string inName) where T : Popup
	{
		T popup = Add<T>(inHud, inName);
		popup.gameObject.SetActive(false);
		popup.titleLabel = Add<TextMesh>(popup, "Title");
		return popup;
	}

	private static void BuildHud(HUDManager inHud)
	{
		// Splash_Dialog shows over the splash screen, on its touch layer.
		foreach (string name in new string[] { "OK_Dialog", "Warning", "Splash_Dialog" })
		{
			// The three dialogs share one layout and differ only in name and in the OK button's
			// touch layer.
			Popup_OK_Dialog ok = AddPopup<Popup_OK_Dialog>(inHud, name);
			ok.labelDialogText = Add<TextMesh>(ok, "DialogText");
			Button okButton = AddButton(ok, "OK", "OK", null, ok);
			okButton.usesTouchLayerName = name == "Splash_Dialog" ? "SplashScreen" : "HUD";
			// The button's label is a child of the button.
			ok.labelButton = Add<TextMesh>(okButton, "Label");
		}

		Popup_Error_Dialog error = AddPopup<Popup_Error_Dialog>(inHud, "Error_Dialog");
		error.labelDialogText = Add<TextMesh>(error, "DialogText");
		// Error_Dialog's OK also closes the dialog.
		AddCloseButton(error, "OK", new Vector3(0f, -100f, -1f));
		BuildDebug(inHud);

		Popup_YesNo_Dialog yesNo = AddPopup<Popup_YesNo_Dialog>(inHud, "YesNo_Dialog");
		yesNo.labelDialogText = Add<TextMesh>(yesNo, "DialogText");
		// Yes and No sit 100 left and 100 right of centre, 100 below it.
		AddButton(yesNo, "Yes", "Yes", null, yesNo).transform.localPosition = new Vector3(-100f, -100f, -1f);
		AddButton(yesNo, "No", "No", null, yesNo).transform.localPosition = new Vector3(100f, -100f, -1f);

		Popup_Switch_Accounts switchUser = AddPopup<Popup_Switch_Accounts>(inHud, "MM_Switch_User");
		AddButton(switchUser, "Edit", "Edit", null, switchUser).transform.localPosition = new Vector3(0f, 300f, -1f);
		AddButton(switchUser, "ExistingUser", "ExistingUser", null, switchUser).transform.localPosition = new Vector3(-200f, 300f, -1f);
		AddCloseButton(switchUser, "Close", new Vector3(200f, 300f, -1f));
		// The switch-user popup lists rows in a vertical scroller of 80-unit rows, with Edit,
		// ExistingUser and Close along its top at y 300.
		switchUser.scroller = Add<Rubberband_Scroller>(switchUser, "Scroller");
		switchUser.scroller.isVertical = true;
		switchUser.scroller.draggable = true;
		switchUser.scroller.buttonSize = 80f;
		switchUser.scroller.gameObject.AddComponent<BoxCollider>().size = new Vector3(400f, 500f, 0.1f);
		switchUser.scroller.buttonsGroup = Blank(switchUser.scroller, "Buttons").transform;
		switchUser.rowTemplate = BuildSwitchUserRow(switchUser);

		// These three popups hold only their title.
		foreach (string name in new string[] { "Loading", "Buddy_List_Offline", "Account_Settings" })
			AddPopup<Popup>(inHud, name);

		Popup_Buddy_Items buddies = AddPopup<Popup_Buddy_Items>(inHud, "Buddy_List");
		buddies.scroller = AddScroller(buddies);
		buddies.rowTemplate = BuildBuddyRow(buddies);
		AddCloseButton(buddies, "Close", new Vector3(250f, 300f, -1f));

		Popup_Description generic = AddPopup<Popup_Description>(inHud, "Generic_Dialog");
		generic.labelDialogText = Add<TextMesh>(generic, "DialogText");
		// The field keeps the Hide button's object; the button sends HideInstant.
		generic.hideButton = AddButton(generic, "Hide", "HideInstant", null, generic).gameObject;
		generic.wordWrapWidth = 600;
		// ResizeToLabel fits the Background sprite to the dialog text, which wraps at 600.
		ResizeToLabel resize = generic.gameObject.AddComponent<ResizeToLabel>();
		resize.label = generic.labelDialogText;
		resize.background = Add<exSpriteBorder>(generic, "Background");

		// The store and reward popups are built before DenScene.BuildPopups, which finds
		// Store_Buy_Item and Quest_Log by name and adds to them.
		BuildStoreAndRewards(inHud);
		DenScene.BuildPopups(inHud);

		Popup_Confirm_Account confirm = AddPopup<Popup_Confirm_Account>(inHud, "MM_Confirm_Account");
		confirm.labelUserName = Add<TextMesh>(confirm, "UserName");
		confirm.labelDialogText = Add<TextMesh>(confirm, "DialogText");
		AddButton(confirm, "Yes", "Yes", null, confirm).transform.localPosition = new Vector3(-100f, -100f, -1f);
		AddButton(confirm, "No", "No", null, confirm).transform.localPosition = new Vector3(100f, -100f, -1f);

		Popup_Notice_LogOut logOut = AddPopup<Popup_Notice_LogOut>(inHud, "MM_Notice_LogOut");
		logOut.labelDialogText = Add<TextMesh>(logOut, "DialogText");
		AddCloseButton(logOut, "OK", new Vector3(0f, -100f, -1f));

		Popup_Error_No_Account noAccount = AddPopup<Popup_Error_No_Account>(inHud, "MM_Error_No_Account");
		noAccount.spriteUserIcon = Add<exSprite>(noAccount, "UserIcon");
		noAccount.spriteUserIcon.gameObject.AddComponent<MeshRenderer>();
		noAccount.labelUserName = Add<TextMesh>(noAccount, "UserName");
		noAccount.labelErrorMessage = Add<TextMesh>(noAccount, "ErrorMessage");
		AddCloseButton(noAccount, "OK", new Vector3(0f, -100f, -1f));

		Popup_Existing_User existing = AddPopup<Popup_Existing_User>(inHud, "MM_Existing_User");
		existing.iconGC = Blank(existing, "IconGC");
		existing.iconGCOld = Blank(existing, "IconGCOld");
		AddButton(existing, "Facebook", "Facebook", null, existing).transform.localPosition = new Vector3(-100f, -100f, -1f);
		AddButton(existing, "GameCenter", "GameCenter", null, existing).transform.localPosition = new Vector3(100f, -100f, -1f);
		AddCloseButton(existing, "Close", new Vector3(250f, 150f, -1f));

		// Bunny_Birth holds only a Close button, which also closes it.
		AddCloseButton(AddPopup<Popup_Bunny_Birth>(inHud, "Bunny_Birth"), "Close", new Vector3(0f, -100f, -1f));
		AddPopup<Popup_Screenshot>(inHud, "Screenshot");

		Popup_HTML html = AddPopup<Popup_HTML>(inHud, "HTML");
		// The HTML popup's 600 by 400 collider takes touches over its area, and its close button
		// is kept as the full-screen close object.
		html.gameObject.AddComponent<BoxCollider>().size = new Vector3(600f, 400f, 1f);
		html.fullScreenCloseButton = AddCloseButton(html, "Close", new Vector3(250f, 150f, -1f)).gameObject;
	}

	// The developer panel: a button for each action it answers, four to a row.
	private static void BuildDebug(HUDManager inHud)
	{
		Popup_Debug panel = AddPopup<Popup_Debug>(inHud, "Debug");
		// Each action string is both a button's name and its release action.
		string[] actions = { "Time:1X", "Time:15X", "Time:50X", "Time:5000X", "Tutorial:Skip", "Level:Plus", "Level:Minus", "Month:Plus", "Month:Minus", "Debug:On", "Debug:Off", "Cheat:GetRichQuick", "Give:Gems", "Give:Stars", "Cheat:FreeEnergy", "Give:Inventory", "NewSaleSil", "AllBreeding", "OnlyRareBreeding", "LastNormRareBreeding" };
		Button[] buttons = new Button[actions.Length];
		for (int i = 0; i < actions.Length; i++)
		{
			buttons[i] = AddButton(panel, actions[i], actions[i], null, panel);
			// Four buttons to a row, 200 apart from x -300, with rows 80 apart from y 250. Index
			// 14, Cheat:FreeEnergy, gets 14 % 4 = 2, giving x 100, and 14 / 4 = 3, giving y 10.
			// Twenty actions fill five rows, down to y -70.
			buttons[i].transform.localPosition = new Vector3(-300f + i % 4 * 200f, 250f - i / 4 * 80f, -1f);
		}
		// The panel's fields are taken by index into actions, so inserting or moving an action
		// shifts which button each field gets.
		panel.buttonTime1X = buttons[0];
		panel.buttonTime15X = buttons[1];
		panel.buttonTime50X = buttons[2];
		panel.buttonTime5000X = buttons[3];
		panel.buttonCurrMonthPlus = buttons[7];
		panel.buttonCurrMonthMinus = buttons[8];
		// The two month buttons each carry a Month label.
		Add<TextMesh>(buttons[7], "Month");
		Add<TextMesh>(buttons[8], "Month");
		panel.buttonFreeEnergy = buttons[14];
		// The last four buttons each carry a State label, which the panel's fields hold.
		panel.newSaleSilText = Add<TextMesh>(buttons[16], "State");
		panel.allBreedingSilText = Add<TextMesh>(buttons[17], "State");
		panel.rareBreedingSilText = Add<TextMesh>(buttons[18], "State");
		panel.lastNormRareSilText = Add<TextMesh>(buttons[19], "State");
		panel.currDateLabel = Add<TextMesh>(panel, "CurrMonth");
		panel.birthAnnoucementUI = Blank(panel, "BirthAnnouncement");
	}

	/// <summary>
	/// Every list popup shares this scroller: vertical, draggable, 120-unit rows, a 500 by 500
	/// touch area, a Buttons child for the rows, and a SpriteClipper on the same object.
	/// </summary>
	private static Rubberband_Scroller AddScroller(Component inParent)
	{
		Rubberband_Scroller scroller = Add<Rubberband_Scroller>(inParent, "Scroller");
		scroller.isVertical = true;
		scroller.draggable = true;
		scroller.buttonSize = 120f;
		scroller.gameObject.AddComponent<BoxCollider>().size = new Vector3(500f, 500f, 0.1f);
		scroller.buttonsGroup = Blank(scroller, "Buttons").transform;
		scroller.spriteClipper = scroller.gameObject.AddComponent<SpriteClipper>();
		return scroller;
	}

	private static TextureLoader AddIcon(Component inParent, string inName)
	{
		// A TextureLoader with a MeshRenderer on the same object.
		TextureLoader icon = Add<TextureLoader>(inParent, inName);
		icon.gameObject.AddComponent<MeshRenderer>();
		return icon;
	}

	private static void BuildStoreAndRewards(HUDManager inHud)
	{
		Popup_Store_Buy_Item buy = AddPopup<Popup_Store_Buy_Item>(inHud, "Store_Buy_Item");
		buy.labelName = Add<TextMesh>(buy, "Name");
		// DenScene finds this button by its name, Buy, through transform.Find.
		AddButton(buy, "Buy", "Buy", null, buy);

		// What is short and the currency packs, over the popup that asked.
		Popup_Upsell upsell = AddPopup<Popup_Upsell>(inHud, "Upsell");
		upsell.labelDialogText = Add<TextMesh>(upsell, "DialogText");
		upsell.scroller = AddScroller(upsell);
		upsell.rowTemplate = BuildUpsellRow(upsell);
		AddCloseButton(upsell, "Close", new Vector3(250f, 300f, -1f));

		Popup_Quest_Items questLog = AddPopup<Popup_Quest_Items>(inHud, "Quest_Log");
		questLog.scroller = AddScroller(questLog);
		// The quest log gets its close button from DenScene.
		questLog.rowTemplate = BuildQuestRow(questLog);

		Popup_Bugs bugLog = AddPopup<Popup_Bugs>(inHud, "Bug_Log");
		bugLog.scroller = AddScroller(bugLog);
		Button_BugItem bugRow = Add<Button_BugItem>(bugLog, "RowTemplate");
		// Each list's row template is made inactive under its popup.
		bugRow.gameObject.SetActive(false);
		bugRow.labelName = Add<TextMesh>(bugRow, "Name");
		bugRow.labelDescription = Add<TextMesh>(bugRow, "Description");
		bugRow.labelOwnedNumber = Add<TextMesh>(bugRow, "OwnedNumber");
		bugRow.iconRare = Blank(bugRow, "IconRare");
		bugRow.iconUnknown = Blank(bugRow, "IconUnknown");
		bugRow.normalBug = Blank(bugRow, "NormalBug");
		bugRow.iconLoader = AddIcon(bugRow, "Icon");
		bugLog.rowTemplate = bugRow;

		Popup_Bunny_Collection bunnyLog = AddPopup<Popup_Bunny_Collection>(inHud, "Bunny_Collection");
		bunnyLog.scroller = AddScroller(bunnyLog);
		Button_BunnyCollection bunnyRow = Add<Button_BunnyCollection>(bunnyLog, "RowTemplate");
		bunnyRow.gameObject.SetActive(false);
		bunnyRow.labelName = Add<TextMesh>(bunnyRow, "Name");
		bunnyRow.labelDescription = Add<TextMesh>(bunnyRow, "Description");
		bunnyRow.labelDescription2 = Add<TextMesh>(bunnyRow, "Description2");
		bunnyRow.labelOwnedNumber = Add<TextMesh>(bunnyRow, "OwnedNumber");
		bunnyRow.iconRare = Blank(bunnyRow, "IconRare");
		bunnyRow.iconUnknown = Blank(bunnyRow, "IconUnknown");
		bunnyRow.normalBunny = Blank(bunnyRow, "NormalBunny");
		bunnyRow.iconLoader = AddIcon(bunnyRow, "Icon");
		bunnyLog.rowTemplate = bunnyRow;

		Popup_Level_Up levelUp = AddPopup<Popup_Level_Up>(inHud, "Level_Up");
		levelUp.congratulationsList.Add("4319");
		levelUp.labelLevelNumber = Add<TextMesh>(levelUp, "LevelNumber");
		levelUp.groupTempItems = Blank(levelUp, "TempItems").transform;
		levelUp.animSlateFade = Blank(levelUp, "SlateFade");
		levelUp.closeButton = AddButton(levelUp, "Close", "HideInstant", null, levelUp);
		levelUp.scroller = AddScroller(levelUp);
		// sortAscending is cleared for this list only.
		levelUp.scroller.sortAscending = false;
		// Two inactive templates, one for items and one for stars.
		Button_LevelUpItem item = Add<Button_LevelUpItem>(levelUp, "ItemTemplate");
		item.gameObject.SetActive(false);
		item.labelDescription = Add<TextMesh>(item, "Description");
		item.iconLoader = AddIcon(item, "Icon");
		levelUp.buttonTemplate = item.gameObject;
		Button_LevelUpItemStar star = Add<Button_LevelUpItemStar>(levelUp, "StarTemplate");
		star.gameObject.SetActive(false);
		star.labelStarNum = Add<TextMesh>(star, "StarNum");
		levelUp.buttonStarTemplate = star.gameObject;

		Popup_Gift gift = AddPopup<Popup_Gift>(inHud, "Gift");
		gift.labelGiftDescription = Add<TextMesh>(gift, "Description");
		gift.iconLoader = AddIcon(gift, "Icon");
		AddButton(gift, "OK", "HideInstant", null, gift);

		Popup_Gift_From_Friend friendGift = AddPopup<Popup_Gift_From_Friend>(inHud, "Gift_From_Friend");
		friendGift.iconUserImage = Add<exSprite>(friendGift, "UserIcon");
		friendGift.labelDialogText = Add<TextMesh>(friendGift, "DialogText");
		friendGift.iconStar = Blank(friendGift, "IconStar");
		friendGift.iconGem = Blank(friendGift, "IconGem");
		ResizeToLabel friendGiftResize = friendGift.gameObject.AddComponent<ResizeToLabel>();
		friendGiftResize.label = friendGift.labelDialogText;
		friendGiftResize.background = Add<exSpriteBorder>(friendGift, "Background");
		AddButton(friendGift, "OK", "HideInstant", null, friendGift);

		Popup_Star_Gift_To_Share toShare = AddPopup<Popup_Star_Gift_To_Share>(inHud, "Star_Gift_To_Share");
		toShare.labelDescription = Add<TextMesh>(toShare, "Description");
		AddButton(toShare, "FriendList", "FriendList", null, toShare).transform.localPosition = new Vector3(-100f, -100f, -1f);
		AddButton(toShare, "Close", "HideInstant", null, toShare).transform.localPosition = new Vector3(100f, -100f, -1f);

		Popup_Gems_Gift_From_Friend gemsGift = AddPopup<Popup_Gems_Gift_From_Friend>(inHud, "Gems_Gift_From_Friend");
		gemsGift.iconUserImage = Add<exSprite>(gemsGift, "UserIcon");
		gemsGift.labelUserName = Add<TextMesh>(gemsGift, "UserName");
		gemsGift.labelGift = Add<TextMesh>(gemsGift, "Gift");
		AddButton(gemsGift, "FriendList", "FriendList", null, gemsGift).transform.localPosition = new Vector3(-100f, -100f, -1f);
		AddButton(gemsGift, "Close", "HideInstant", null, gemsGift).transform.localPosition = new Vector3(100f, -100f, -1f);

		Popup_Daily_Bonus daily = AddPopup<Popup_Daily_Bonus>(inHud, "Daily_Bonus");
		daily.labelCount = Add<TextMesh>(daily, "Count");
		daily.iconLoader = AddIcon(daily, "Icon");
		daily.gridDailyBonusItems = Add<UIGrid>(daily, "Grid");
		daily.dailyBonusItemTemplate = BuildDailyBonusDay(daily).gameObject;
		// Seven days with one reward each: a day gives stars or gems, and the icon follows. Day 1,
		// with 5 stars, uses the stars icon; day 2, with 0 stars and 2 gems, uses the gems icon.
		// Both arrays must keep the same length, as the loop runs over stars and reads gems at
		// each index.
		int[] stars = { 5, 0, 10, 0, 15, 0, 25 };
		int[] gems = { 0, 2, 0, 4, 0, 6, 0 };
		for (int i = 0; i < stars.Length; i++)
			daily.bonusRewards.Add(new Popup_Daily_Bonus_Reward_Item { giveStars = stars[i], giveGems = gems[i], iconName = stars[i] > 0 ? "icn_shop_item_stars" : "icn_shop_item_gems" });
		// Collect sends HideInstant to the popup.
		AddButton(daily, "Collect", "HideInstant", null, daily).transform.localPosition = new Vector3(0f, -200f, -1f);
	}

	private static Button_QuestItem BuildQuestRow(Popup_Quest_Items inPopup)
	{
		Button_QuestItem row = Add<Button_QuestItem>(inPopup, "RowTemplate");
		row.gameObject.SetActive(false);
		// Quest rows send nothing themselves; their Collect and DebugComplete buttons report to
		// the row.
		row.pressAction = string.Empty;
		row.releaseAction = string.Empty;
		row.labelName = Add<TextMesh>(row, "Name");
		row.labelDescription = Add<TextMesh>(row, "Description");
		row.labelXPNum = Add<TextMesh>(row, "XP");
		row.labelGemNum = Add<TextMesh>(row, "Reward");
		row.iconGems = Blank(row, "IconGems");
		row.iconStars = Blank(row, "IconStars");
		row.iconQuestTypeLoader = AddIcon(row, "QuestIcon");
		// Four requirement slots, each a Req group holding an icon, a count and a check; the four
		// parallel arrays share the slot index.
		row.groupReqs = new GameObject[4];
		row.iconReqs = new TextureLoader[4];
		row.countReqs = new TextMesh[4];
		row.checkReqs = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			row.groupReqs[i] = Blank(row, "Req" + i);
			row.iconReqs[i] = AddIcon(row.groupReqs[i].transform, "Icon");
			row.countReqs[i] = Add<TextMesh>(row.groupReqs[i].transform, "Count");
			row.checkReqs[i] = Blank(row.groupReqs[i].transform, "Check");
		}
		row.buttonCollect = AddButton(row, "Collect", "Collect", row, null);
		row.buttonCollect.transform.localPosition = new Vector3(150f, 0f, -1f);
		// DebugComplete's action is DEBUG:COMPLETE; the row keeps the button's object.
		row.buttonDebugComplete = AddButton(row, "DebugComplete", "DEBUG:COMPLETE", row, null).gameObject;
		row.gameObject.AddComponent<BoxCollider>().size = new Vector3(480f, 110f, 1f);
		return row;
	}

	// A currency pack: its name and price; tapped, it is bought.
	private static Button_Upsell BuildUpsellRow(Popup_Upsell inPopup)
	{
		Button_Upsell row = Add<Button_Upsell>(inPopup, "RowTemplate");
		row.gameObject.SetActive(false);
		row.pressAction = string.Empty;
		row.releaseAction = "Buy";
		row.targetResponder = row;
		row.closesParent = false;
		row.labelName = Add<TextMesh>(row, "Name");
		row.labelPrice = Add<TextMesh>(row, "Price");
		row.iconLoader = AddIcon(row, "Icon");
		row.gameObject.AddComponent<BoxCollider>().size = new Vector3(480f, 110f, 1f);
		return row;
	}

	private static Button_BuddyItem BuildBuddyRow(Popup_Buddy_Items inPopup)
	{
		Button_BuddyItem row = Add<Button_BuddyItem>(inPopup, "RowTemplate");
		row.gameObject.SetActive(false);
		// Buddy rows send nothing themselves; their Gift and Visit buttons, at x 100 and 200,
		// report to the row.
		row.pressAction = string.Empty;
		row.releaseAction = string.Empty;
		row.spriteUserIcon = Add<exSprite>(row, "UserIcon");
		row.spriteUserIcon.gameObject.AddComponent<MeshRenderer>();
		row.levelIcon = Add<exSprite>(row, "LevelIcon");
		row.iconFacebook = Blank(row, "IconFacebook");
		row.iconGameCenter = Blank(row, "IconGameCenter");
		row.labelUserName = Add<TextMesh>(row, "UserName");
		row.labelUserLevel = Add<TextMesh>(row, "UserLevel");
		// TextFitToBox sits on the user name label and points back to it.
		row.nameFitToBox = row.labelUserName.gameObject.AddComponent<TextFitToBox>();
		row.nameFitToBox.label = row.labelUserName;
		row.buttonGift = AddButton(row, "Gift", "Gift", row, null).gameObject;
		row.buttonGift.transform.localPosition = new Vector3(100f, 0f, -1f);
		row.buttonVisit = AddButton(row, "Visit", "Visit", row, null).gameObject;
		row.buttonVisit.transform.localPosition = new Vector3(200f, 0f, -1f);
		row.gameObject.AddComponent<BoxCollider>().size = new Vector3(480f, 110f, 1f);
		return row;
	}

	private static Button_Daily_Bonus_Item BuildDailyBonusDay(Popup_Daily_Bonus inPopup)
	{
		Button_Daily_Bonus_Item day = Add<Button_Daily_Bonus_Item>(inPopup, "DayTemplate");
		day.gameObject.SetActive(false);
		// The day template keeps separate backgrounds for today, other days and completed days,
		// plus groups for today and tomorrow.
		day.bgToday = Blank(day, "BgToday");
		day.bgNotToday = Blank(day, "BgNotToday");
		day.bgComplete = Blank(day, "BgComplete");
		day.groupToday = Blank(day, "GroupToday");
		day.groupTomorrow = Blank(day, "GroupTomorrow");
		day.iconCheckbox = Blank(day, "Checkbox");
		day.labelCount = Add<TextMesh>(day, "Count");
		day.iconGems = Blank(day, "IconGems");
		day.iconStars = Blank(day, "IconStars");
		day.iconLoader = AddIcon(day, "Icon");
		return day;
	}

	private static Button_SwitchUserItem BuildSwitchUserRow(Popup_Switch_Accounts inPopup)
	{
		Button_SwitchUserItem row = Add<Button_SwitchUserItem>(inPopup, "RowTemplate");
		row.gameObject.SetActive(false);
		row.pressAction = string.Empty;
		row.releaseAction = string.Empty;
		// Switch-user rows are draggable and point back to their popup; Play and Delete report to
		// the row.
		row.draggable = true;
		row.parentPopupSwitchAccounts = inPopup;
		row.labelDescription = Add<TextMesh>(row, "Description");
		row.buttonPlay = AddButton(row, "Play", "Play", row, null).gameObject;
		row.buttonPlay.transform.localPosition = new Vector3(0f, 0f, -1f);
		row.buttonDelete = AddButton(row, "Delete", "Delete", row, null).gameObject;
		row.buttonDelete.transform.localPosition = new Vector3(120f, 0f, -1f);
		row.gameObject.AddComponent<BoxCollider>().size = new Vector3(300f, 70f, 1f);
		return row;
	}

	private static void BuildMainMenu()
	{
		MainMenuSceneControl menu = Add<MainMenuSceneControl>(null, "MainMenu");
		menu.monoSingletonInitList = new List<MonoSingletonNoCreateMB>();
		// The user label is shared: the menu and its buttons hold the same TextMesh.
		menu.labelUser = Add<TextMesh>(menu, "LabelUser");

		HUD_MainMenu_Buttons buttons = Add<HUD_MainMenu_Buttons>(menu, "MainMenuButtons");
		buttons.labelUser = menu.labelUser;
		AddButton(buttons, "Play", "Play", buttons, null).transform.localPosition = new Vector3(0f, -200f, 0f);
		AddButton(buttons, "SwitchUser", "SwitchUser", buttons, null).transform.localPosition = new Vector3(0f, -300f, 0f);

		// The switch-user popup comes from the core HUD, so the core scene must be built before
		// the main menu; the popup is given the menu buttons object.
		Popup_Switch_Accounts switchUser = (Popup_Switch_Accounts)HUDManager.instance.GetPopupPrefabWithName("MM_Switch_User");
		switchUser.mainMenuButtons = buttons.gameObject;
	}
}
