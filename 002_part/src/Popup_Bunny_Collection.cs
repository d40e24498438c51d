/// <summary>
/// The bunnies the player has collected, a row for each species.
/// </summary>
public class Popup_Bunny_Collection : Popup
{
	public static Popup_Bunny_Collection instance { get; private set; }

	public Rubberband_Scroller scroller;

	private void Awake()
	{
		instance = this;
	}
}
