using UnityEngine;

/// <summary>
/// Loads an icon texture onto its object.
/// </summary>
public class TextureLoader : MonoBehaviour
{
}
