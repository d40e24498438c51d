using UnityEngine;

public class FloatingText : MonoBehaviour {

	public TextMesh spriteFont;
	private float cSinAngle;
	private float floatSpeed = 0.5f;
	private float sinSpeed = 6f;
	private float sinWidth = 0.3f;
	private float alpha = 1.0f;
	private float fadeOutTimer = 2f;

	// Update is called once per frame
	void Update () {
		
		if (fadeOutTimer <= 0f) {
			if (alpha <= 0f) { 
				Destroy(gameObject);
				return;
			}
			// After the 2-second hold, alpha drops by 2 per second, so it goes from 1 to zero in
			// about half a second.
			alpha -= 2.0f * Time.deltaTime;
			GetComponent<Renderer>().material.SetColor("_ColorTint", new Color(1,1,1, alpha));
		} else {
			fadeOutTimer -= Time.deltaTime;
		}

		// Update angle
		cSinAngle += sinSpeed;
		// Make sure angle doesn't get too big
		if (cSinAngle > 360) {
			cSinAngle -= 360;
		}

		// Set new position
		transform.position = new Vector3 (transform.position.x + (-sinWidth / 2.0f) * Mathf.Sin(cSinAngle * Mathf.Deg2Rad) * Time.deltaTime, transform.position.y + floatSpeed * Time.deltaTime, transform.position.z);
	}
}
