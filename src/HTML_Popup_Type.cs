/// <summary>
/// Kinds of HTML popup; None is the default value zero.
/// </summary>
public enum HTML_Popup_Type
{
	None,
	Newspaper,
	Feedback,
	FBShareScreenshot,
	FBShareBirthAnnouncement
}
