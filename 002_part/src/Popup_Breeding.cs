/// <summary>
/// Shown over a dance floor while its bunnies breed: Finish Now ends the breeding at once.
/// </summary>
public class Popup_Breeding : Popup
{
	public Button buttonFinishNow;
	public DanceFloor danceFloor;
}
