/*
 * Tests that build popups from bare components with GameSetup instead of loading the game. The
 * constructor resets the setup and creates the HUD. Each test then adds a popup by name with the
 * labels, sprites, buttons or ResizeToLabel it needs, shows it through HUDManager, and checks
 * text, active objects and box size. AddButton wires a button with a 50 by 50 collider to its
 * popup under a release action, and ShowAndTap shows the popup, runs a frame and taps at (0, 0).
 * AddHtml also sets up ConfControl page URLs and a localization chart.
 */
using UnityEngine;
using Xunit;

public class PopupTests
{
	private class CountingPopup : Popup
	{
		/// <summary>
		/// Counts every Show call, including a call on a popup that is already shown, because the
		/// count is raised before base.Show runs.
		/// </summary>
		public int shows;

		public override void Show()
		{
			shows++;
			base.Show();
		}
	}

	public PopupTests()
	{
		GameSetup.Reset();
		GameSetup.CreateHud();
	}

	private static TextMesh AddLabel(Component parent, int fontSize)
	{
		TextMesh label = GameSetup.AddChild<TextMesh>(parent, "Label");
		label.fontSize = fontSize;
		return label;
	}

	private static GameObject AddSprite(Component parent, string name)
	{
		return GameSetup.AddChild<exSprite>(parent, name).gameObject;
	}

	private static exSpriteBorder AddResize(Popup popup, TextMesh label)
	{
		// The background border is sized from the label, so the box assertions below follow from
		// the wrapped text.
		ResizeToLabel resize = popup.gameObject.AddComponent<ResizeToLabel>();
		resize.label = label;
		resize.background = GameSetup.AddChild<exSpriteBorder>(popup, "Background");
		return resize.background;
	}

	private static void AddButton(Popup popup, string releaseAction)
	{
		// The button is named after its release action, so transform.Find and the release action
		// agree, and the collider is what lets a tap hit it.
		Button button = GameSetup.AddChild<Button>(popup, releaseAction);
		button.registerAtStart = true;
		button.pressAction = string.Empty;
		button.releaseAction = releaseAction;
		button.parent_Responder = popup;
		button.gameObject.AddComponent<BoxCollider>().size = new Vector3(50f, 50f, 1f);
	}

	private static void ShowAndTap(string popupName)
	{
		HUDManager.instance.ShowPopup(popupName);
		Host.RunFrame();
		GameSetup.Tap(0f, 0f);
	}

	[Fact]
	public void DescriptionWrapsItsTextInItsResizedBoxAndHidesItsButtonForOneShowing()
	{
		Popup_Description popup = GameSetup.AddPopup<Popup_Description>("Description");
		popup.labelDialogText = AddLabel(popup, 20);
		popup.titleLabel = AddLabel(popup, 20);
		popup.hideButton = AddSprite(popup, "Hide");
		exSpriteBorder box = AddResize(popup, popup.labelDialogText);
		// At font size 20 and a wrap width of 100, "one two three four five" must wrap to three
		// lines, giving a box of 140 by 100.
		popup.wordWrapWidth = 100;
		popup.dialogText = "one two three four five";
		popup.titleText = "Tips";
		popup.showHideButton = false;

		HUDManager.instance.ShowPopup("Description");

		Assert.Equal("one two\nthree four\nfive", popup.labelDialogText.text);
		Assert.Equal((140f, 100f), (box.width, box.height));
		Assert.Equal("Tips", popup.titleLabel.text);
		Assert.False(popup.hideButton.activeSelf);

		// After HideInstant, the next showing must bring the hide button back, because the false
		// setting holds for one showing only.
		popup.ButtonRelease("HideInstant");
		HUDManager.instance.ShowPopup("Description");

		Assert.True(popup.hideButton.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void GenericDialogShowsItsTextAndItsHideButtonWhenAsked(bool showHideButton)
	{
		Popup_Generic_Dialog popup = GameSetup.AddPopup<Popup_Generic_Dialog>("Generic_Dialog");
		popup.labelDialogText = AddLabel(popup, 20);
		popup.hideButton = AddSprite(popup, "Hide");
		// The button starts in the opposite state from the one asked for, so the check proves the
		// popup set it.
		popup.hideButton.SetActive(!showHideButton);
		popup.dialogText = "Your garden was saved";
		popup.showHideButton = showHideButton;

		HUDManager.instance.ShowPopup("Generic_Dialog");

		Assert.Equal("Your garden was saved", popup.labelDialogText.text);
		Assert.Equal(showHideButton, popup.hideButton.activeSelf);
	}

	[Fact]
	public void ErrorDialogWrapsItsTextTo1800()
	{
		Popup_Error_Dialog popup = GameSetup.AddPopup<Popup_Error_Dialog>("Error_Dialog");
		// At font size 200, the three eight-letter words must wrap after the second word.
		popup.labelDialogText = AddLabel(popup, 200);
		popup.dialogText = "abcdefgh abcdefgh abcdefgh";

		HUDManager.instance.ShowPopup("Error_Dialog");

		Assert.Equal("abcdefgh abcdefgh\nabcdefgh", popup.labelDialogText.text);
	}

	[Fact]
	public void GiftFromFriendShowsTheStarOrGemIconWithItsTextWrappedInItsBox()
	{
		Popup_Gift_From_Friend popup = GameSetup.AddPopup<Popup_Gift_From_Friend>("Gift_From_Friend");
		popup.labelDialogText = AddLabel(popup, 100);
		popup.iconStar = AddSprite(popup, "Star");
		popup.iconGem = AddSprite(popup, "Gem");
		exSpriteBorder box = AddResize(popup, popup.labelDialogText);
		// With isStars left at its default, the star icon shows, and the text wraps at font size
		// 100 into a box of 540 by 240.
		popup.dialogText = "Bob sent you a gift";

		HUDManager.instance.ShowPopup("Gift_From_Friend");

		Assert.True(popup.iconStar.activeSelf);
		Assert.False(popup.iconGem.activeSelf);
		Assert.Equal("Bob sent\nyou a gift", popup.labelDialogText.text);
		Assert.Equal((540f, 240f), (box.width, box.height));

		popup.InstantHide();
		// Setting isStars to false between showings must swap the star icon for the gem icon.
		popup.isStars = false;
		HUDManager.instance.ShowPopup("Gift_From_Friend");
		Host.RunFrame();

		Assert.False(popup.iconStar.activeSelf);
		Assert.True(popup.iconGem.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void GemsGiftFriendListOpensTheBuddyListOnlineElseTheOfflineList()
	{
		Popup_Gems_Gift_From_Friend gift = GameSetup.AddPopup<Popup_Gems_Gift_From_Friend>("Gems_Gift");
		AddButton(gift, "FriendList");
		Popup buddies = GameSetup.AddPopup<Popup>("Buddy_List");
		Popup offline = GameSetup.AddPopup<Popup>("Buddy_List_Offline");

		// While online, tapping FriendList must hide the gift popup and show the buddy list.
		ShowAndTap("Gems_Gift");

		Assert.True(buddies.shown);
		Assert.False(gift.shown);

		buddies.InstantHide();
		// When the host is not reachable, the same button must open the offline list instead.
		Host.internetReachability = NetworkReachability.NotReachable;
		HUDManager.instance.ShowPopup("Gems_Gift");
		gift.ButtonRelease("FriendList");

		Assert.False(gift.shown);
		Assert.False(buddies.shown);
		Assert.True(offline.shown);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void StarGiftFriendListClosesTheLogsAndOpensTheBuddyListOnceElseTheOfflineList()
	{
		Popup_Star_Gift_To_Share gift = GameSetup.AddPopup<Popup_Star_Gift_To_Share>("Star_Gift");
		AddButton(gift, "FriendList");
		Popup questLog = GameSetup.AddPopup<Popup>("Quest_Log");
		Popup bugLog = GameSetup.AddPopup<Popup>("Bug_Log");
		CountingPopup buddies = GameSetup.AddPopup<CountingPopup>("Buddy_List");
		Popup offline = GameSetup.AddPopup<Popup>("Buddy_List_Offline");
		// Both logs are shown first so the test can check that FriendList closes them.
		HUDManager.instance.ShowPopup("Quest_Log", false);
		HUDManager.instance.ShowPopup("Bug_Log", false);

		ShowAndTap("Star_Gift");

		Assert.False(questLog.shown);
		Assert.False(bugLog.shown);
		Assert.True(buddies.shown);

		// A second FriendList while the buddy list is still shown must not show it again: shows
		// stays at 1 and the gift popup stays up.
		HUDManager.instance.ShowPopup("Star_Gift", false);
		gift.ButtonRelease("FriendList");

		Assert.Equal(1, buddies.shows);
		Assert.True(gift.shown);

		Host.internetReachability = NetworkReachability.NotReachable;
		gift.ButtonRelease("FriendList");

		Assert.True(offline.shown);
		Assert.Empty(Host.exceptions);
	}

	private static Popup_HTML AddHtml(HTML_Popup_Type type)
	{
		Popup_HTML popup = GameSetup.AddPopup<Popup_HTML>("HTML");
		popup.gameObject.AddComponent<BoxCollider>().size = new Vector3(400f, 300f, 1f);
		popup.titleLabel = AddLabel(popup, 20);
		popup.type = type;
		ConfControl conf = new GameObject("ConfControl").AddComponent<ConfControl>();
		conf.newsURL = "http://127.0.0.1/news/ingame/index.html";
		conf.feedbackURL = "http://127.0.0.1/feedback/ingame/form.html";
		// The expected URLs insert the language column "fr" into the configured page path, and the
		// titles come from the chart rows.
		LocalizationData.instance.LoadChart("ID,en,fr\n4287,News,Journal\n4309,Feedback,Avis\n");
		return popup;
	}

	private static WebViewObject FindWebView()
	{
		return Object.FindObjectOfType<WebViewObject>();
	}

	[Theory]
	[InlineData(HTML_Popup_Type.Newspaper, "http://127.0.0.1/news/fr/ingame/index.html", "Journal")]
	[InlineData(HTML_Popup_Type.Feedback, "http://127.0.0.1/feedback/fr/ingame/form.html", "Avis")]
	public void HtmlOpensTheWebViewOnItsPageInThePlayersLanguage(HTML_Popup_Type type, string url, string title)
	{
		Host.systemLanguage = SystemLanguage.French;
		Popup_HTML popup = AddHtml(type);

		HUDManager.instance.ShowPopup("HTML");

		WebViewObject webView = FindWebView();
		Assert.Equal(url, webView.url);
		Assert.True(webView.visible);
		Assert.Equal(title, popup.titleLabel.text);

		// A form message from the news or feedback page must not close the popup.
		webView.CallFromJS("form?msg=Hello");
		Assert.True(popup.shown);
	}

	[Fact]
	public void HtmlCloseRunsItsCallbacksAndClosingDestroysTheWebViewAndForgetsTheType()
	{
		Popup_HTML popup = AddHtml(HTML_Popup_Type.Newspaper);
		AddButton(popup, "Close");
		int closes = 0;
		int closeMes = 0;
		popup.closeCallback = () => closes++;
		popup.CloseMeCallback = () => closeMes++;

		HUDManager.instance.ShowPopup("HTML");
		Host.RunFrame();

		// Close is called twice, once directly and once through the tap. closeCallback runs only
		// once, while CloseMeCallback runs on each call, which gives (1, 2).
		popup.ButtonRelease("Close");
		GameSetup.Tap(0f, 0f);

		Assert.Equal((1, 2), (closes, closeMes));
		Assert.False(popup.shown);
		Assert.Null(FindWebView());

		// Once closed, showing the popup again must do nothing, because its type has been
		// forgotten.
		HUDManager.instance.ShowPopup("HTML");

		Assert.False(popup.shown);
		Assert.Null(FindWebView());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HtmlShareClosesOnThePagesMessage()
	{
		Popup_HTML popup = AddHtml(HTML_Popup_Type.FBShareScreenshot);
		HUDManager.instance.ShowPopup("HTML");
		WebViewObject webView = FindWebView();

		// The "loaded" message must leave the popup open. The form message must close it after one
		// frame and destroy the web view.
		webView.CallFromJS("loaded");
		Assert.True(popup.shown);

		webView.CallFromJS("form?msg=Look%20at%20my%20garden");
		Host.RunFrame();

		Assert.False(popup.shown);
		Assert.Null(FindWebView());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FeedbackShowsItselfOnStart()
	{
		Popup_Feedback popup = GameSetup.AddPopup<Popup_Feedback>("Feedback");

		// Activating the object and running one frame must be enough for the popup to show itself.
		popup.gameObject.SetActive(true);
		Host.RunFrame();

		Assert.True(popup.shown);
	}
}
