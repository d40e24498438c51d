using UnityEngine;

/// <summary>
/// Shrinks its label's characters until the text fits the box width.
/// </summary>
public class TextFitToBox : MonoBehaviour
{
	public TextMesh label;
	public float maxWidth = 200f;

	private void LateUpdate()
	{
		if (label == null)
			return;

		float width = WordWrap.GetTextWidth(label.text, label);
		if (width > maxWidth)
			label.characterSize *= maxWidth / width;
	}
}
