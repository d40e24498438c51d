/*
 * Shows a localized string on the splash label at Start; SetText replaces it, but a call made
 * before Start is overwritten.
 */
using UnityEngine;

public class SplashTextControl : MonoSingleton<SplashTextControl> {
  public TextMesh labelText;	
	
	// Use this for initialization
	void Start () {
		if(labelText != null) {
			labelText.text = LocalizationData.GetString("4300");
		}
	}
	
	public void SetText(string inText) {
		if(labelText != null) {
		    labelText.text = inText;
		}
	}
}
