/// <summary>
/// Shown over a dance floor holding two bunnies: Start begins their breeding.
/// </summary>
public class Popup_Breed_Start : Popup
{
	public DanceFloor danceFloor;

	public override void ButtonRelease(string inAction)
	{
		if (inAction == "Start")
		{
			danceFloor.StartBreeding();
			InstantHide();
		}
		base.ButtonRelease(inAction);
	}
}
