/// <summary>
/// The daily bonus the server grants, shown in its turn among the queued popups.
/// </summary>
public static class DailyBonusControl
{
	public static void ShowDailyBonus(int inDayIndex)
	{
		SequentialPopupItem item = new SequentialPopupItem();
		item.seqType = SequentialPopupType.DailyBonus;
		item.value = inDayIndex;
		MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(item);
	}
}
