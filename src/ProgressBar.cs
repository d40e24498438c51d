using UnityEngine;

/// <summary>
/// Bar whose fill is stretched to the percentage (0 to 1).
/// </summary>
public class ProgressBar : MonoBehaviour
{
	public float percentage;
	public Transform fillBar;
	public float fullScaleX = 1f;

	public void InitProgressBarOnSelect()
	{
		if (fillBar != null)
			fillBar.localScale = new Vector3(fullScaleX * percentage, fillBar.localScale.y, fillBar.localScale.z);
	}
}
