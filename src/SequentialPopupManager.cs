/*
 * Keeps a queue of SequentialPopupItems and drives it from Update. Each frame it waits while the
 * shown item's popup is open, then settles that item and shows the item at the head of the queue.
 * Settling pays star rewards and gifts, then removes the item from the queue and from the saved
 * sequential popup data. Showing finds the HUD popup named for the item's type and copies the
 * item's texts, callbacks and values onto it according to the popup's concrete class.
 */
using System.Collections.Generic;

/// <summary>
/// Shows queued popups one at a time, each in the HUD popup for its kind, the next once it closes.
/// </summary>
public class SequentialPopupManager : MonoSingleton<SequentialPopupManager>
{
	public List<SequentialPopupItem> itemQueue = new List<SequentialPopupItem>();

	private SequentialPopupItem _shownItem;
	private Popup _shownPopup;

	public void QueuePopupItem(SequentialPopupItem inItem, bool inShowFirst = false)
	{
		// With inShowFirst the item goes to the head of the queue, so it shows as soon as the
		// current popup closes; it does not appear over that popup.
		if (inShowFirst)
			itemQueue.Insert(0, inItem);
		else
			itemQueue.Add(inItem);
	}

	public void DeInit()
	{
		// An item being shown when DeInit runs is dropped without its reward being paid.
		itemQueue.Clear();
		_shownItem = null;
		_shownPopup = null;
	}

	/// <summary>
	/// Once the shown item's popup has closed, the next item is shown.
	/// </summary>
	private void Update()
	{
		if (_shownItem != null)
		{
			// A popup that could not be found is null and counts as closed, so its item is settled
			// on the next frame.
			if (_shownPopup != null && _shownPopup.shown)
				return;
			// The screenshot-share bonus carries its stars, given when its dialog closes.
			if (_shownItem.seqType == SequentialPopupType.StarRewardFromFacebookLike)
				PlayerData.instance.AddStars(_shownItem.value);
			// A gift is given when its popup closes: its stars, gems and item.
			if (_shownItem.seqType == SequentialPopupType.Gift && _shownItem.giftDef != null)
				GiveGift(_shownItem.giftDef);
			// The shown item stays in the queue until this point and is removed by reference, so
			// items inserted ahead of it are not affected.
			itemQueue.Remove(_shownItem);
			GlobalDataControl.instance.dataManager.seqPopUpDataManager.removeChild(_shownItem);
			_shownItem = null;
		}

		// Without a HUDManager, the queue waits.
		if (itemQueue.Count == 0 || HUDManager.instance == null)
			return;

		_shownItem = itemQueue[0];
		_shownPopup = HUDManager.instance.GetPopupPrefabWithName(GetPopupName(_shownItem.seqType));
		// Each cast gives null for the other popup classes, so only the block that matches the
		// popup's class runs.
		Popup_OK_Dialog okDialog = _shownPopup as Popup_OK_Dialog;
		if (okDialog != null)
		{
			okDialog.UpdateTitle(_shownItem.titleText);
			okDialog.dialogText = _shownItem.dialogText;
			okDialog.buttonText = _shownItem.buttonText;
			okDialog.okReleasedCallBack = _shownItem.okReleasedCallback;
			okDialog.closeOnOkReleased = _shownItem.closeOnOkReleased;
			okDialog.isSequential = true;
		}
		Popup_Daily_Bonus dailyBonus = _shownPopup as Popup_Daily_Bonus;
		if (dailyBonus != null)
			dailyBonus.currentDailyItem = _shownItem.value;
		Popup_YesNo_Dialog yesNo = _shownPopup as Popup_YesNo_Dialog;
		if (yesNo != null)
		{
			yesNo.dialogText = _shownItem.dialogText;
			yesNo.yesNoOption = _shownItem.yesNoOption;
			yesNo.yesNoResponder = _shownItem.targetResponder;
			yesNo.isSequential = true;
		}
		Popup_Gift gift = _shownPopup as Popup_Gift;
		if (gift != null)
			gift.giftDef = _shownItem.giftDef;
		Popup_Gift_From_Friend friendGift = _shownPopup as Popup_Gift_From_Friend;
		if (friendGift != null)
		{
			friendGift.dialogText = _shownItem.dialogText;
			// isStars is true only for StarGiftFromFriend items.
			friendGift.isStars = _shownItem.seqType == SequentialPopupType.StarGiftFromFriend;
		}
		if (!string.IsNullOrEmpty(_shownItem.analyticURI))
			AnalyticsControl.trackEvent(_shownItem.analyticURI);
		if (_shownPopup != null)
			HUDManager.instance.ShowPopup(_shownPopup.name, false, true);
	}

	private static void GiveGift(GiftDef inGift)
	{
		PlayerData.instance.AddStars(inGift.giveStars);
		PlayerData.instance.AddGems(inGift.giveGems);
		// A gift id of "-1" means the gift has no item; its stars and gems are added even when
		// they are zero.
		if (inGift.GetGiftID() != "-1")
			PlayerData.instance.AddToInventory(inGift.GetGiftID());
	}

	/// <summary>
	/// Nothing is queued or shown.
	/// </summary>
	public bool IsInactive()
	{
		// True only when no item is shown and none is waiting.
		return _shownItem == null && itemQueue.Count == 0;
	}

	private static string GetPopupName(SequentialPopupType inType)
	{
		// Types without a case, such as TutorialDialog and NoMoney, use OK_Dialog, and both splash
		// types share Splash_Dialog.
		switch (inType)
		{
			case SequentialPopupType.YesNoDialog:
				return "YesNo_Dialog";
			case SequentialPopupType.Gift:
				return "Gift";
			case SequentialPopupType.StarGiftFromFriend:
				return "Gift_From_Friend";
			case SequentialPopupType.StarGiftToShare:
				return "Star_Gift_To_Share";
			case SequentialPopupType.DailyBonus:
				return "Daily_Bonus";
			case SequentialPopupType.SplashSingleButton:
			case SequentialPopupType.SplashAlertNoCloseButton:
				return "Splash_Dialog";
			case SequentialPopupType.TutorialDialogNoOk:
				return "Tutorial_Dialog_No_Ok";
			default:
				return "OK_Dialog";
		}
	}
}
