using System;
using BVModels;

/// <summary>
/// A popup waiting its turn: its kind, texts and what its OK button does. One saved with saveMe
/// comes back after a restart.
/// </summary>
public class SequentialPopupItem
{
	private static int _lastGuid;

	public int guid = ++_lastGuid;
	public SequentialPopupType seqType;
	public string titleText = string.Empty;
	public string dialogText = string.Empty;
	// The analytics event of the dialog, recorded when it is shown.
	public string analyticURI = string.Empty;
	public string buttonText = string.Empty;
	public int value;
	public bool saveMe = true;
	public bool closeOnOkReleased = true;
	public Action okReleasedCallback;
	public GiftDef giftDef;
	// A Yes/No dialog answers its target responder, as "Yes" or "No" followed by the option.
	public ButtonResponder targetResponder;
	public string yesNoOption = string.Empty;
	public QuestDef questDef;
	public DeltaRemoteSerializable<SeqPopUpState> serializer;

	public SequentialPopupItem()
	{
		serializer = new DeltaRemoteSerializable<SeqPopUpState>(this);
	}

	/// <summary>
	/// A popup saved before a restart; popups made after it are numbered after it.
	/// </summary>
	public SequentialPopupItem(SeqPopUpState inSaved) : this()
	{
		guid = inSaved.guid;
		_lastGuid = Math.Max(_lastGuid, guid);
		seqType = (SequentialPopupType)inSaved.seqType;
		titleText = inSaved.titleText;
		dialogText = inSaved.dialogText;
		value = inSaved.value;
		giftDef = MonoSingleton<QuestData>.instance.GetGiftDefWithID(inSaved.giftID);
		questDef = MonoSingleton<QuestData>.instance.GetQuestDefWithDefID(inSaved.questID);
	}
}
