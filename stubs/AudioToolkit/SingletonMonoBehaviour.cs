// Stand-in of the audio toolkit plug-in: SingletonMonoBehaviour, the live instance of T if one is loaded.
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance
	{
		get { return (T)FindObjectOfType(typeof(T)); }
	}
}
