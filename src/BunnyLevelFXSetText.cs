using UnityEngine;

/// <summary>
/// Holds only the label reference; this class itself never writes its text.
/// </summary>
public class BunnyLevelFXSetText : MonoBehaviour
{
	/// <summary>
	/// The label level number.
	/// </summary>
	public TextMesh	labelLevelNum;
}
