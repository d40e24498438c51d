using UnityEngine;

/// <summary>
/// The tutorial's pointing arrow with its hint text. It follows a HUD transform (follow2DTransform)
/// or a transform of the den (follow3DTransform, placed on the HUD where the world camera shows
/// it), moved by offset, and points in direction.
/// </summary>
public class TutorialArrow : MonoBehaviour
{
	public Transform follow2DTransform;
	public Transform follow3DTransform;
	public ZoneTileDirection direction = ZoneTileDirection.Left;
	public Vector3 offset;
	public TextMesh label;
	public string skin = "Red";

	public void SetRedSkin()
	{
		skin = "Red";
	}

	public void SetPurpleSkin()
	{
		skin = "Purple";
	}

	public void SetText(string inText)
	{
		if (label != null)
			label.text = inText;
	}

	private void LateUpdate()
	{
		if (follow2DTransform != null)
			transform.position = follow2DTransform.position + offset;
		else if (follow3DTransform != null && MonoSingletonNoCreate<Camera_Underground>.instance != null && MonoSingletonNoCreate<HUDCamera>.instance != null)
		{
			Vector3 screen = MonoSingletonNoCreate<Camera_Underground>.instance.cam.WorldToScreenPoint(follow3DTransform.position + offset);
			Vector3 hud = MonoSingletonNoCreate<HUDCamera>.instance.camera.ScreenToWorldPoint(screen);
			transform.position = new Vector3(hud.x, hud.y, transform.position.z);
		}
	}
}
