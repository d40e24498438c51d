/// <summary>
/// The saved state of the player now being played.
/// </summary>
public class GlobalDataControl
{
	private static GlobalDataControl _instance;

	public GlobalDataManager dataManager = new GlobalDataManager();
	public double lastStateTs;

	public static GlobalDataControl instance
	{
		get
		{
			if (_instance == null)
				_instance = new GlobalDataControl();
			return _instance;
		}
	}
}
