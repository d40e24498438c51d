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
			actions.Add("press:" + inAction);
		}

		public override void ButtonRelease(string inAction)
		{
			actions.Add("release:" + inAction);
		}
	}

	public TouchTests()
	{
		GameSetup.Reset();
		GameSetup.CreateHud();
	}

	private static Button AddButton(Component parent, string name, float x)
	{
		var button = GameSetup.AddChild<Button>(parent, name);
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
}
