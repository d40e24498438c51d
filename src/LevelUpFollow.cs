/*
 * Keeps a level-up label pinned over a followed transform in HUD space, and hides it once
 * hideTimer, reset by Show, counts down to zero.
 */
using UnityEngine;

public class LevelUpFollow : MonoBehaviour {

	public Transform followTransform ;
	public Vector3 offset ;
	public float hideTimer ;
	public TextMesh labelLevelNum ;

	public float hideTime = 10f ;


	public void Show ()
	{
		gameObject.SetActive(true) ;

		transform.ResetAndPlayAllAnimations() ;

		hideTimer = hideTime ;
	}
	public void Hide ()
	{
		gameObject.SetActive(false) ;
	}


	void Update () {

		// Without a target or either camera, the label stays put and the countdown pauses.
		if (followTransform == null || MonoSingletonNoCreate<HUDCamera>.instance.camera == null || MonoSingletonNoCreate<Camera_Underground>.instance.cam == null)
			return ;

		transform.position = MonoSingletonNoCreate<PlatformManager>.instance.WorldToHUDPoint(followTransform.position, offset) ;

		hideTimer -= Time.deltaTime ;
		if (hideTimer <= 0){
			Hide() ;
		}
	}

}
