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
	/// Runs DelayedStart once the scene has finished its initialisation.
	/// </summary>
	public void StartWhenSceneInitFinished(TTScene inScene)
	{
		StartCoroutine(WaitForSceneInit(inScene));
	}

	private IEnumerator WaitForSceneInit(TTScene inScene)
	{
		while (!SceneControl.HasSceneInitFinished(inScene))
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
