/// <summary>

/// Debug Utility Button

/// Toggles in game ui camera's rendering mask between 0 and all.

/// Completely hides in game ui when clicked twice.

/// 

/// This button was added for creating UI Tutorials.

/// </summary>




using UnityEngine;



/// <summary>
/// Debug button that hides or shows the whole HUD on each tap.
/// </summary>
public class Button_DebugHideUI : Touchable

{

	

	private bool inited;

	private int oldCullingMask;



	public void Start ()

	{

		if(!inited)

		{

			TouchRegister("HUD");

			inited =  true;

		}



	}

	

	public override bool TouchRelease ()

	{

		if(MonoSingletonNoCreate<HUDCamera>.instance.camera.cullingMask != 0)

		{

			// Saves the current mask before clearing it, so the next tap restores it. A tap while
			// the mask is already 0 restores the saved mask, which is 0 if none was saved.
			oldCullingMask = MonoSingletonNoCreate<HUDCamera>.instance.camera.cullingMask;

			MonoSingletonNoCreate<HUDCamera>.instance.camera.cullingMask = 0;

		}else{

			

			MonoSingletonNoCreate<HUDCamera>.instance.camera.cullingMask = oldCullingMask;

		}



		return true;	

	}

}
