/// <summary>
/// The player's bug collection, a row for each pattern.
/// </summary>
public class Popup_Bugs : Popup
{
	public static Popup_Bugs instance { get; private set; }

	public Rubberband_Scroller scroller;

	private void Awake()
	{
		instance = this;
	}
}
