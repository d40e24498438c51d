/*
 * Sets the splash camera's orthographic size to half the platform's vertical resolution (768 gives
 * 384), so the view is one world unit per pixel tall.
 */
using UnityEngine;


public class SplashCameraControl : MonoSingleton<SplashCameraControl> {
  public GameObject splashCamera;

	// Use this for initialization
	void Start () {
    if(MonoSingletonNoCreate<PlatformManager>.instance != null && splashCamera != null) {
      splashCamera.GetComponent<Camera>().orthographicSize = MonoSingletonNoCreate<PlatformManager>.instance.resolution.y / 2f;
    }
	}
}
