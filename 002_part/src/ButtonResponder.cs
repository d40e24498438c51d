using System.Collections;

/// <summary>
/// Touchable that receives the press and release actions of buttons.
/// </summary>
public class ButtonResponder : Touchable
{
	public string usesTouchLayerName = "HUD";

	public virtual void ButtonPress(string inAction)
	{
	}

	public virtual void ButtonRelease(string inAction)
	{
	}

	public virtual void DelayedStart()
	{
	}

	/// <summary>
	/// Runs DelayedStart once touch input is ready, which the scene's initialisation brings.
	/// </summary>
	public void StartWhenSceneInitFinished(TTScene inScene)
	{
		StartCoroutine(WaitForSceneInit(inScene));
	}

	private IEnumerator WaitForSceneInit(TTScene inScene)
	{
		while (MonoSingletonNoCreate<InputManager>.NullOrNotInitted())
		{
			yield return null;
		}

		DelayedStart();
	}

	public void TouchUnregisterAndDestroy()
	{
		TouchUnregister();
		Destroy(gameObject);
	}
}
