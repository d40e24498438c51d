/// <summary>
/// The saved state of the eggs laid on the dance floors.
/// </summary>
public class EggDataControl
{
	private static EggDataControl _instance;

	public EggDataManager dataManager = new EggDataManager();

	public static EggDataControl instance
	{
		get
		{
			if (_instance == null)
				_instance = new EggDataControl();
			return _instance;
		}
	}
}
