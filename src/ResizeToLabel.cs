using UnityEngine;

/// <summary>
/// Sizes the background box around the label's text, with padding on every side.
/// </summary>
public class ResizeToLabel : MonoBehaviour
{
	public TextMesh label;
	public exSpriteBorder background;
	public float padding = 20f;

	public void UpdateSize()
	{
		background.width = WordWrap.GetTextWidth(label.text, label) + padding * 2f;
		background.height = WordWrap.GetTextHeight(label.text, label) + padding * 2f;
	}
}
