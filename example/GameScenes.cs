using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity's part: what each scene and each Resources prefab of the game holds, with the inspector
/// values of their controls. Art is left blank; a field the inspector would fill with one of the
/// prefab's own children gets a blank child.
/// </summary>
public static class GameScenes
{
	public const string ChartVersionFolder = "v1";

	public static void Register(string inGatewayUrl, string inAssetUrl)
	{
		Host.RegisterScene("0_InitIntro", () => BuildInitIntro());
		Host.RegisterScene("1_Intro", () => BuildIntro());
		Host.RegisterScene("2_Control", () => Add<ControlSceneControl>(null, "Control").monoSingletonInitList = new List<MonoSingletonNoCreateMB>());
		Host.RegisterScene("3_Core", () => BuildCore(inGatewayUrl, inAssetUrl));
		Host.RegisterScene("4_MainMenu", () => BuildMainMenu());
		Host.RegisterScene("5_Main", () => Add<MainSceneControl>(null, "Main").monoSingletonInitList = new List<MonoSingletonNoCreateMB>());
		Host.RegisterPrefab("SplashScreen", () => BuildSplash("SplashScreen"));
		Host.RegisterPrefab("SplashScreen_LQ", () => BuildSplash("SplashScreen_LQ"));
	}

	public static T Add<T>(Component inParent, string inName) where T : Component
	{
		GameObject child = new GameObject(inName);
		if (inParent != null)
			child.transform.parent = inParent.transform;
		return child.AddComponent<T>();
	}

	private static GameObject Blank(Component inParent, string inName)
	{
		return Add<Transform>(inParent, inName).gameObject;
	}

	private static void BuildInitIntro()
	{
		InitIntroSceneControl control = Add<InitIntroSceneControl>(null, "InitIntro");
		control.monoSingletonInitList = new List<MonoSingletonNoCreateMB>();
		control.loadings = new TextMesh[] { Add<TextMesh>(control, "Loading"), Add<TextMesh>(control, "LoadingShadow") };
		control.loadingText = new string[] { "Loading...", "Chargement...", "Laden...", "Cargando...", "Carregando..." };
		Add<PlatformManager>(control, "PlatformManager");
	}

	private static void BuildIntro()
	{
		IntroSceneControl control = Add<IntroSceneControl>(null, "Intro");
		control.monoSingletonInitList = new List<MonoSingletonNoCreateMB>();
		control.sequenceIntro = Add<USSequencer>(control, "IntroSequence");
		control.cameraSkip = Add<Camera>(control, "IntroCamera");
	}

	private static GameObject BuildSplash(string inName)
	{
		SplashScreen splash = Add<SplashScreen>(null, inName);
		splash.spriteSplash = Add<exSprite>(splash, "SpriteSplash").gameObject;
		splash.loadingBG = Add<exSprite>(splash, "LoadingBG").gameObject;
		splash.labelText = Add<TextMesh>(splash.loadingBG.transform, "LabelText");
		splash.progressBar = Add<ProgressBar>(splash.loadingBG.transform, "ProgressBar");
		splash.progressBar.fillBar = Blank(splash.progressBar, "Fill").transform;
		return splash.gameObject;
	}

	private static void BuildCore(string inGatewayUrl, string inAssetUrl)
	{
		CoreSceneControl core = Add<CoreSceneControl>(null, "Core");
		List<MonoSingletonNoCreateMB> inits = new List<MonoSingletonNoCreateMB>();
		core.monoSingletonInitList = inits;

		ConfControl conf = Add<ConfControl>(core, "ConfControl");
		conf.environment = "prod";
		conf.gatewayURL = inGatewayUrl;
		conf.assetURL = inAssetUrl + "/";
		conf.versionFolder = ChartVersionFolder;
		conf.appVersion = "1.0";
		conf.monthlyVersion = MonthlyChartCycleModel.GetCurrMonth();
		conf.newsURL = inAssetUrl + "/news/ingame";
		conf.feedbackURL = inAssetUrl + "/feedback/ingame";
		inits.Add(conf);

		DebugManager debug = Add<DebugManager>(core, "DebugManager");
		debug.releaseMode = true;
		debug.objectDebug = Blank(debug, "DebugButton");
		debug.debugHelper = Add<exDebugHelper>(debug, "DebugHelper");
		inits.Add(debug);

		inits.Add(Add<PlatformManager>(core, "PlatformManager"));
		inits.Add(Add<SaveLoadManager>(core, "SaveLoadManager"));
		inits.Add(Add<NetworkControl>(core, "NetworkControl"));
		inits.Add(Add<BatchManagerControl>(core, "BatchManagerControl"));
		inits.Add(Add<IntervalControl>(core, "IntervalControl"));

		Camera hudCamera = Add<Camera>(core, "HUDCamera");
		hudCamera.transform.position = new Vector3(0f, 0f, -100f);
		hudCamera.orthographicSize = Screen.height / 2f;
		HUDCamera hud = hudCamera.gameObject.AddComponent<HUDCamera>();
		hud.myCam = hudCamera;
		inits.Add(hud);

		InputManager input = Add<InputManager>(core, "InputManager");
		input.touchLayers = new InputManager.TouchLayer[]
		{
			new InputManager.TouchLayer { name = "HUD", camera = hudCamera },
			new InputManager.TouchLayer { name = "WorldUI", camera = hudCamera },
			new InputManager.TouchLayer { name = "SplashScreen", camera = hudCamera }
		};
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
		assets.csvFiles = new string[] { "Localization", "Items", "Quests", "Gifts", "Levels" };
		assets.bundleList.Add(new AssetBundleItem { name = "CSVCharts", fileName = "CSVCharts", splashDescription = "Charts" });
		assets.bundleList.Add(new AssetBundleItem { name = "Audio", fileName = "Audio", splashDescription = "Audio" });
		assets.audioController = assets.GetComponentInChildren<AudioController>();

		BuildHud(Add<HUDManager>(core, "HUD"));
	}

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

	private static T AddPopup<T>(HUDManager inHud, string inName) where T : Popup
	{
		T popup = Add<T>(inHud, inName);
		popup.gameObject.SetActive(false);
		popup.titleLabel = Add<TextMesh>(popup, "Title");
		return popup;
	}

	private static void BuildHud(HUDManager inHud)
	{
		foreach (string name in new string[] { "OK_Dialog", "Warning" })
		{
			Popup_OK_Dialog ok = AddPopup<Popup_OK_Dialog>(inHud, name);
			ok.labelDialogText = Add<TextMesh>(ok, "DialogText");
			ok.labelButton = AddButton(ok, "OK", "OK", null, ok).label;
		}

		Popup_Error_Dialog error = AddPopup<Popup_Error_Dialog>(inHud, "Error_Dialog");
		error.labelDialogText = Add<TextMesh>(error, "DialogText");

		Popup_YesNo_Dialog yesNo = AddPopup<Popup_YesNo_Dialog>(inHud, "YesNo_Dialog");
		yesNo.labelDialogText = Add<TextMesh>(yesNo, "DialogText");
		AddButton(yesNo, "Yes", "Yes", null, yesNo).transform.localPosition = new Vector3(-100f, -100f, -1f);
		AddButton(yesNo, "No", "No", null, yesNo).transform.localPosition = new Vector3(100f, -100f, -1f);

		Popup_Switch_Accounts switchUser = AddPopup<Popup_Switch_Accounts>(inHud, "MM_Switch_User");
		AddButton(switchUser, "Edit", "Edit", null, switchUser).transform.localPosition = new Vector3(0f, 300f, -1f);
		switchUser.scroller = Add<Rubberband_Scroller>(switchUser, "Scroller");
		switchUser.scroller.isVertical = true;
		switchUser.scroller.draggable = true;
		switchUser.scroller.buttonSize = 80f;
		switchUser.scroller.gameObject.AddComponent<BoxCollider>().size = new Vector3(400f, 500f, 0.1f);
		switchUser.scroller.buttonsGroup = Blank(switchUser.scroller, "Buttons").transform;
		switchUser.rowTemplate = BuildSwitchUserRow(switchUser);

		foreach (string name in new string[] { "Loading", "Buddy_List", "Buddy_List_Offline", "Account_Settings", "Quest_Log", "Bug_Log" })
			AddPopup<Popup>(inHud, name);

		Popup_Confirm_Account confirm = AddPopup<Popup_Confirm_Account>(inHud, "MM_Confirm_Account");
		confirm.labelUserName = Add<TextMesh>(confirm, "UserName");
		confirm.labelDialogText = Add<TextMesh>(confirm, "DialogText");
		AddButton(confirm, "Yes", "Yes", null, confirm);
		AddButton(confirm, "No", "No", null, confirm);

		Popup_Notice_LogOut logOut = AddPopup<Popup_Notice_LogOut>(inHud, "MM_Notice_LogOut");
		logOut.labelDialogText = Add<TextMesh>(logOut, "DialogText");

		Popup_Error_No_Account noAccount = AddPopup<Popup_Error_No_Account>(inHud, "MM_Error_No_Account");
		noAccount.spriteUserIcon = Add<exSprite>(noAccount, "UserIcon");
		noAccount.spriteUserIcon.gameObject.AddComponent<MeshRenderer>();
		noAccount.labelUserName = Add<TextMesh>(noAccount, "UserName");
		noAccount.labelErrorMessage = Add<TextMesh>(noAccount, "ErrorMessage");

		Popup_Existing_User existing = AddPopup<Popup_Existing_User>(inHud, "MM_Existing_User");
		existing.iconGC = Blank(existing, "IconGC");
		existing.iconGCOld = Blank(existing, "IconGCOld");
		AddButton(existing, "Facebook", "Facebook", null, existing);

		AddPopup<Popup_Bunny_Birth>(inHud, "Bunny_Birth");
		AddPopup<Popup_Screenshot>(inHud, "Screenshot");

		Popup_HTML html = AddPopup<Popup_HTML>(inHud, "HTML");
		html.gameObject.AddComponent<BoxCollider>().size = new Vector3(600f, 400f, 1f);
		html.fullScreenCloseButton = AddButton(html, "Close", "Close", null, html).gameObject;
	}

	private static Button_SwitchUserItem BuildSwitchUserRow(Popup_Switch_Accounts inPopup)
	{
		Button_SwitchUserItem row = Add<Button_SwitchUserItem>(inPopup, "RowTemplate");
		row.gameObject.SetActive(false);
		row.pressAction = string.Empty;
		row.releaseAction = string.Empty;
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
		menu.labelUser = Add<TextMesh>(menu, "LabelUser");

		HUD_MainMenu_Buttons buttons = Add<HUD_MainMenu_Buttons>(menu, "MainMenuButtons");
		buttons.labelUser = menu.labelUser;
		AddButton(buttons, "Play", "Play", buttons, null).transform.localPosition = new Vector3(0f, -200f, 0f);
		AddButton(buttons, "SwitchUser", "SwitchUser", buttons, null).transform.localPosition = new Vector3(0f, -300f, 0f);

		Popup_Switch_Accounts switchUser = (Popup_Switch_Accounts)HUDManager.instance.GetPopupPrefabWithName("MM_Switch_User");
		switchUser.mainMenuButtons = buttons.gameObject;
	}
}
