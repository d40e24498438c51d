/*
 * Tests touch handling of buttons, popups and the scrolling list on a bare HUD built by GameSetup,
 * with no booted game. Each test adds popups and buttons at HUD coordinates, shows the popup and
 * runs a frame so the buttons register. It then taps, or drives press, move and release through
 * Host, and checks the recorded actions, button and popup state and list positions. The recording
 * responder and popup capture press and release actions and count UI updates, and every test ends
 * with no exceptions recorded by Host.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TouchTests
{
	private class RecordingResponder : ButtonResponder
	{
		public List<string> actions = new List<string>();

		public override void ButtonPress(string inAction)
		{
			// The press and release prefixes make both the kind and the order of actions visible
			// in a single list.
			actions.Add("press:" + inAction);
		}

		public override void ButtonRelease(string inAction)
		{
			actions.Add("release:" + inAction);
		}
	}

	private class RecordingPopup : Popup
	{
		public List<string> actions = new List<string>();
		public int updates;

		public override void ButtonPress(string inAction)
		{
			actions.Add("press:" + inAction);
		}

		public override void ButtonRelease(string inAction)
		{
			actions.Add("release:" + inAction);
			// Calling the base keeps the popup's own release handling, so a button's closing
			// behaviour still applies.
			base.ButtonRelease(inAction);
		}

		public override void UpdateUI()
		{
			// Counts refreshes instead of redrawing; the spinner test expects one per step.
			updates++;
		}
	}

	public TouchTests()
	{
		// Every test gets a freshly reset setup with a new HUD.
		GameSetup.Reset();
		GameSetup.CreateHud();
	}

	private static Button AddButton(Component parent, string name, float x)
	{
		var button = GameSetup.AddChild<Button>(parent, name);
		// With registerAtStart the button registers on its first frame, which is why tests run a
		// frame after showing a popup. Its 50 square collider is centred on x, so a tap at (10,
		// 10) still hits a button at 0.
		button.registerAtStart = true;
		button.pressAction = "Pressed" + name;
		button.releaseAction = "Released" + name;
		button.transform.localPosition = new Vector3(x, 0f, 0f);
		button.gameObject.AddComponent<BoxCollider>().size = new Vector3(50f, 50f, 1f);
		return button;
	}

	[Fact]
	public void TouchedButtonSendsItsActionsAndClosesItsPopup()
	{
		var popup = GameSetup.AddPopup<Popup>("Dialog");
		var responder = new GameObject("Responder").AddComponent<RecordingResponder>();
		Button ok = AddButton(popup, "Ok", 0f);
		// Actions go to the responder while the popup is its parent, so the release also closes
		// and deactivates the popup.
		ok.parent_Responder = popup;
		ok.targetResponder = responder;
		HUDManager.instance.ShowPopup("Dialog");
		Host.RunFrame();

		GameSetup.Tap(10f, 10f);

		Assert.Equal(new[] { "press:PressedOk", "release:ReleasedOk" }, responder.actions);
		Assert.False(popup.shown);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ButtonWithoutTargetSendsToItsPopupButNotFromAnInactiveLayer()
	{
		var popup = GameSetup.AddPopup<RecordingPopup>("Dialog");
		Button ok = AddButton(popup, "Ok", 0f);
		ok.parent_Responder = popup;
		ok.closesParent = false;
		HUDManager.instance.ShowPopup("Dialog");
		Host.RunFrame();

		GameSetup.Tap(0f, 0f);
		// With the SplashScreen layer set active, the second tap reaches nothing, so the popup
		// records only the first tap's pair.
		InputManager.instance.SetActiveTouchLayerSetWithName("SplashScreen");
		GameSetup.Tap(0f, 0f);

		Assert.Equal(new[] { "press:PressedOk", "release:ReleasedOk" }, popup.actions);
		Assert.True(popup.shown);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PressedToggleDepressesTheOthersOfItsGroup()
	{
		var popup = GameSetup.AddPopup<Popup>("Dialog");
		var responder = new GameObject("Responder").AddComponent<RecordingResponder>();
		Button[] toggles = { AddButton(popup, "A", -100f), AddButton(popup, "B", 0f), AddButton(popup, "C", 100f) };
		foreach (Button toggle in toggles)
		{
			toggle.isToggle = true;
			toggle.targetResponder = responder;
			toggle.toggleButtons = System.Array.FindAll(toggles, other => other != toggle);
		}
		HUDManager.instance.ShowPopup("Dialog");
		Host.RunFrame();

		// Tapping A presses it; tapping B presses B and depresses A; tapping B again leaves it
		// pressed and records nothing.
		GameSetup.Tap(-100f, 0f);
		GameSetup.Tap(0f, 0f);
		GameSetup.Tap(0f, 0f);

		Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(toggles, toggle => toggle.pressed));
		Assert.Equal(new[] { "press:PressedA", "press:PressedB" }, responder.actions); // setting a toggle releases nothing
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ButtonLooksPressedWhileHeldAndDisabledOneSendsNothing()
	{
		var responder = new GameObject("Responder").AddComponent<RecordingResponder>();
		Button button = AddButton(GameSetup.AddPopup<Popup>("Dialog"), "Ok", 0f);
		button.targetResponder = responder;
		// Three distinct textures let Assert.Same tell which skin state the material shows.
		button.buttonSkin = new ButtonSkin { normalTex = new Texture2D(1, 1), pressedTex = new Texture2D(1, 1), disabledTex = new Texture2D(1, 1) };
		Material material = button.gameObject.AddComponent<MeshRenderer>().material;
		HUDManager.instance.ShowPopup("Dialog");
		Host.RunFrame();

		// The pressed texture shows while the touch is held, and the normal texture returns on
		// release.
		Host.Press(GameSetup.ToScreen(0f, 0f));
		Host.RunFrame();
		Assert.Same(button.buttonSkin.pressedTex, material.GetTexture("_MainTex"));
		Host.Release();
		Host.RunFrame();
		Assert.Same(button.buttonSkin.normalTex, material.GetTexture("_MainTex"));

		// A disabled button shows its disabled texture and this tap adds no actions; the recorded
		// pair comes from the earlier press and release.
		button.Disable();
		GameSetup.Tap(0f, 0f);

		Assert.Same(button.buttonSkin.disabledTex, material.GetTexture("_MainTex"));
		Assert.Equal(new[] { "press:PressedOk", "release:ReleasedOk" }, responder.actions);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DebugHideUITapHidesTheHudAndTheNextTapShowsIt()
	{
		Camera hudCamera = HUDCamera.instance.myCam;
		// The first tap clears the culling mask to 0, and the second restores the value it had,
		// 0x30.
		hudCamera.cullingMask = 0x30;
		GameSetup.AddChild<Button_DebugHideUI>(HUDManager.instance, "HideUI").gameObject.AddComponent<BoxCollider>();
		Host.RunFrame();

		GameSetup.Tap(0f, 0f);
		Assert.Equal(0, hudCamera.cullingMask);
		GameSetup.Tap(0f, 0f);

		Assert.Equal(0x30, hudCamera.cullingMask);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SeedButtonTapOpensTheSeedModeBar()
	{
		// The mode bar popup is found by this name when the seed button is tapped.
		Popup modeBar = GameSetup.AddPopup<Popup>("ModeBar_Seed");
		GameSetup.AddChild<Button_Seed>(HUDManager.instance, "Seed").gameObject.AddComponent<BoxCollider>();
		Host.RunFrame();

		GameSetup.Tap(0f, 0f);

		Assert.True(modeBar.shown);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SpinnerButtonsCycleTheGroupsBothWaysAndUpdateThePopup()
	{
		var popup = GameSetup.AddPopup<RecordingPopup>("Seeds");
		var spinner = GameSetup.AddChild<Spinner_Box>(popup, "Spinner");
		// The groups wrap: Prev from Carrots gives Radish, Next gives Carrots, then Lettuce, with
		// three taps making three updates.
		spinner.groups = new[] { "Carrots", "Lettuce", "Radish" };
		spinner.currentGroupLabel = GameSetup.AddChild<TextMesh>(spinner, "Label");
		spinner.parentPopup = popup;
		foreach (Button button in new[] { AddButton(popup, "Prev", -100f), AddButton(popup, "Next", 100f) })
		{
			// Each release action is the button's name, "Prev" or "Next", which the spinner
			// receives as its target.
			button.releaseAction = button.name;
			button.targetResponder = spinner;
		}
		HUDManager.instance.ShowPopup("Seeds");
		Host.RunFrame();

		GameSetup.Tap(-100f, 0f);
		Assert.Equal("Radish", spinner.currentGroupLabel.text);
		GameSetup.Tap(100f, 0f);
		Assert.Equal("Carrots", spinner.currentGroupLabel.text);
		GameSetup.Tap(100f, 0f);

		Assert.Equal("Lettuce", spinner.currentGroupLabel.text);
		Assert.Equal(3, popup.updates);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// A list window 300 wide at the HUD centre holding rows 64 wide, 10 apart: 592 in all, so its
	/// scroll offset rests between -292 and 10. Built inactive; the test enables it.
	/// </summary>
	private static Rubberband_Scroller AddList(int rows)
	{
		new GameObject("Zone").AddComponent<Zone>();
		var listObject = new GameObject("List");
		listObject.SetActive(false);
		listObject.transform.parent = HUDManager.instance.transform;
		listObject.AddComponent<BoxCollider>().size = new Vector3(300f, 80f, 1f);
		var list = listObject.AddComponent<Rubberband_Scroller>();
		list.draggable = true;
		list.buttonsGroup = new GameObject("Rows").transform;
		list.buttonsGroup.parent = list.transform;
		for (int i = 0; i < rows; i++)
			new GameObject("Row" + i).transform.parent = list.buttonsGroup;
		return list;
	}

	/// <summary>
	/// Presses at HUD x, moves 20 towards toX to start the drag, then on to toX; the touch stays down.
	/// </summary>
	private static void DragTo(float x, float toX)
	{
		Host.Press(GameSetup.ToScreen(x, 0f));
		Host.RunFrame();
		Host.Move(GameSetup.ToScreen(x + System.Math.Sign(toX - x) * 20f, 0f));
		Host.RunFrame();
		Host.Move(GameSetup.ToScreen(toX, 0f));
		Host.RunFrame();
	}

	private static bool[] RowsShown(Rubberband_Scroller list)
	{
		var shown = new bool[list.buttonsGroup.childCount];
		for (int i = 0; i < shown.Length; i++)
			shown[i] = list.buttonsGroup.GetChild(i).gameObject.activeSelf;
		return shown;
	}

	[Fact]
	public void DraggedListShowsTheRowsInItsWindowFlingsAndSpringsBackPastItsEnds()
	{
		Rubberband_Scroller list = AddList(8);
		list.gameObject.SetActive(true);
		Host.RunFrame();
		// Rows sit 74 apart (64 wide plus 10), the first centred at 32, at z -1.
		for (int i = 0; i < 8; i++)
			Assert.Equal(new Vector3(32f + 74f * i, 0f, -1f), list.buttonsGroup.GetChild(i).localPosition);
		// At -140 the rows are centred at -108, -34, 40 and 114, inside the window running from
		// -150 to 150; row 4 at 188 lies beyond it.
		Assert.Equal(-140f, list.buttonsGroup.localPosition.x, 3);
		Assert.Equal(new[] { true, true, true, true, false, false, false, false }, RowsShown(list));

		// The first 20 of the drag only starts it, so the list moves 200, and -140 - 200 = -340.
		// Rows 2 to 6 now overlap the window: row 2, centred at -160, reaches -128.
		DragTo(100f, -120f);
		Assert.Equal(-340f, list.buttonsGroup.localPosition.x, 3);
		Assert.Equal(new[] { false, false, true, true, true, true, true, false }, RowsShown(list));
		Host.Release();
		Host.RunFrame();
		// On release the list keeps flinging, moving more than 100 in a single frame.
		Assert.True(list.buttonsGroup.localPosition.x < -340f - 100f);
		Host.RunSeconds(2f);
		// The resting ends are the offsets -292 and 10 less the window's half width of 150: -442
		// and -140.
		Assert.Equal(-442f, list.buttonsGroup.localPosition.x, 1);

		// Dragging well past the start springs the list back to its near end, -140.
		DragTo(-100f, 300f);
		Host.Release();
		Host.RunSeconds(2f);

		Assert.Equal(-140f, list.buttonsGroup.localPosition.x, 1);
		Assert.Equal(new[] { true, true, true, true, false, false, false, false }, RowsShown(list));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AVerticalListOfThreeColumnsPutsEachButtonInItsOwnPlace()
	{
		Rubberband_Scroller list = AddList(6);
		list.isVertical = true;
		list.buttonRows = 3;
		list.gameObject.SetActive(true);
		Host.RunFrame();

		var columns = new float[6];
		for (int i = 0; i < 6; i++)
			columns[i] = list.buttonsGroup.GetChild(i).localPosition.x;
		// Three columns 84 apart; the fourth button starts a new row back in the first column.
		Assert.Equal(new[] { -42f, 42f, 126f, -42f, 42f, 126f }, columns);
	}

	[Fact]
	public void DragStartedOnARowScrollsTheListWithoutReleasingTheRow()
	{
		Rubberband_Scroller list = AddList(8);
		var responder = new GameObject("Responder").AddComponent<RecordingResponder>();
		// Row 1 is centred at -140 + 32 + 74 = -34.
		var row = list.buttonsGroup.GetChild(1).gameObject.AddComponent<Button_RubberBandBase>();
		row.gameObject.AddComponent<BoxCollider>().size = new Vector3(64f, 64f, 1f);
		row.draggable = true;
		row.pressAction = "PressedRow";
		row.releaseAction = "ReleasedRow";
		row.targetResponder = responder;
		list.gameObject.SetActive(true);
		Host.RunFrame();

		// Pressing on the row and dragging 100 moves the list 80 once the 20 start is taken off:
		// -140 - 80 = -220.
		DragTo(-34f, -134f);
		Assert.Equal(-220f, list.buttonsGroup.localPosition.x, 3);
		// The row scrolls out of the window and unregisters; the drag goes on in the list's units.
		Host.Move(GameSetup.ToScreen(-234f, 0f));
		Host.RunFrame();
		Assert.False(row.gameObject.activeSelf);
		// The move to -234 takes the list to -320, so row 1 at -214 has left the window; this
		// further 20 brings it to -340.
		Host.Move(GameSetup.ToScreen(-254f, 0f));
		Host.RunFrame();
		Assert.Equal(-340f, list.buttonsGroup.localPosition.x, 3);
		Host.Release();
		Host.RunFrame();

		// Only the press reaches the responder; ending the drag releases nothing to the row.
		Assert.Equal(new[] { "press:PressedRow" }, responder.actions);
		Assert.Empty(Host.exceptions);
	}
}
