using UnityEngine;

/// <summary>
/// Puts the localised text of its key into the label; with no key the label keeps its text.
/// </summary>
public class TextMeshLocalize : MonoBehaviour
{
	public string key = string.Empty;
	public TextMesh label;

	private void Start()
	{
		Localize();
	}

	public void Localize()
	{
		if (label != null && !string.IsNullOrEmpty(key))
			label.text = LocalizationData.GetString(key);
	}
}
