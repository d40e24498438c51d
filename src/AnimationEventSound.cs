using UnityEngine;

/// <summary>
/// Plays soundName when an animation event calls PlayStartSound; an empty name plays nothing.
/// </summary>
public class AnimationEventSound : MonoBehaviour
{
	public string soundName = string.Empty;

	public void PlayStartSound()
	{
		if (!string.IsNullOrEmpty(soundName))
			AudioManager.PlaySound(soundName, transform);
	}
}
