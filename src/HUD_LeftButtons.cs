/// <summary>
/// The HUD's buttons on the left, the quest log's first; each can be enabled or disabled.
/// </summary>
public class HUD_LeftButtons : HUD_ButtonGroup
{
	public Button questLogBtn;

	public void SetEnable(bool inQuestLog, bool inSecond, bool inThird, bool inFourth)
	{
		SetEnableAt(inQuestLog, inSecond, inThird, inFourth);
	}
}
