using UnityEngine;

/// <summary>
/// Non-generic base of the scene singletons, so a scene control can initialise a list of them.
/// </summary>
public class MonoSingletonNoCreateMB : MonoBehaviour
{
	public bool initted { get; private set; }

	public void InitSingleton()
	{
		RegisterSingleton();

		if (initted)
			return;

		initted = true;
		InitFromSingleton();
	}

	public virtual void InitFromSingleton()
	{
	}

	protected virtual void RegisterSingleton()
	{
	}
}
