using UnityEngine;

/// <summary>
/// Singleton made on demand: the live instance, else one found among the loaded objects, else a new
/// GameObject holding T.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));

				if (_instance == null)
				{
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}

			return _instance;
		}
	}
}
