/// <summary>
/// The group of the bunnies wandering the den, in the saved state.
/// </summary>
public class BunnyDataControl
{
	private static BunnyDataControl _instance;

	public BunnyStateDataManager dataManager = new BunnyStateDataManager();

	public static BunnyDataControl instance
	{
		get
		{
			if (_instance == null)
				_instance = new BunnyDataControl();
			return _instance;
		}
	}
}
