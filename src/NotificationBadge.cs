using UnityEngine;

/// <summary>
/// Count badge on a button.
/// </summary>
public class NotificationBadge : MonoBehaviour
{
	public TextMesh label;

	public void setText(string inText)
	{
		label.text = inText;
	}
}
