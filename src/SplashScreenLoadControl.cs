/*
 * Instantiates the splash screen prefab once per run, picks the low-quality variant at LOW quality
 * or below, and places it at a fixed position.
 */
using UnityEngine;

public class SplashScreenLoadControl : MonoSingleton<SplashScreenLoadControl> {
  /// <summary>
  /// Static, so later Awake calls, such as after a scene reload, skip instantiation.
  /// </summary>
  private static bool inited = false;
  
  // Use this for initialization
  void Awake () {
 	  if(!inited) {
      if((int)MonoSingletonNoCreate<PlatformManager>.instance.qualityLevel <= (int)QualityLevels.LOW) {
        GameObject go =(GameObject) Instantiate(Resources.Load("SplashScreen_LQ"));
        go.transform.position = new Vector3(768f,243f,80f);   
      } else {
        GameObject go =(GameObject) Instantiate(Resources.Load("SplashScreen"));
        go.transform.position = new Vector3(768f,243,80f);
		  }
			inited = true;
		}
   }
}
