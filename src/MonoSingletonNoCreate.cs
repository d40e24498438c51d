/// <summary>
/// Singleton that is never created on demand: instance is the one that registered itself in Awake
/// (or when initialised), else null.
/// </summary>
public class MonoSingletonNoCreate<T> : MonoSingletonNoCreateMB where T : MonoSingletonNoCreateMB
{
	private static T _instance;

	public static T instance
	{
		get { return _instance; }
	}

	public static bool NullOrNotInitted()
	{
		return _instance == null || !_instance.initted;
	}

	public void Awake()
	{
		RegisterSingleton();
	}

	protected override void RegisterSingleton()
	{
		_instance = this as T;
	}
}
