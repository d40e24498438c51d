/// <summary>
/// The group of the bunnies seated on furniture, in the saved state.
/// </summary>
public class BunnyInteractingDataControl
{
	private static BunnyInteractingDataControl _instance;

	public BunnyInteractingDataManager dataManager = new BunnyInteractingDataManager();

	public static BunnyInteractingDataControl instance
	{
		get
		{
			if (_instance == null)
				_instance = new BunnyInteractingDataControl();
			return _instance;
		}
	}
}
