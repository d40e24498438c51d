/*
 * Singleton that holds the splash screen's progress bar reference; it does no work of its own.
 */
using UnityEngine;

public class SplashProgressBarControl : MonoSingleton<SplashProgressBarControl> {
  public ProgressBar progressBar;
  
	void Awake () {
	}
}
