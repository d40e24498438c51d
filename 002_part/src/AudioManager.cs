using UnityEngine;

/// <summary>
/// The game's sounds, played by name through the audio controller. The music can be ducked for a
/// while, under a fanfare.
/// </summary>
public class AudioManager : MonoSingletonNoCreate<AudioManager>
{
	private float _musicDuckedUntil;

	public bool isMusicDucked
	{
		get { return Time.time < _musicDuckedUntil; }
	}

	public void SetMusicDuckTime(float inSeconds)
	{
		_musicDuckedUntil = Mathf.Max(_musicDuckedUntil, Time.time + inSeconds);
	}

	public static AudioObject PlaySound(string inName)
	{
		return AudioController.Play(inName);
	}

	/// <summary>
	/// The music comes back to full volume as the scene is left.
	/// </summary>
	public void DeInit()
	{
		_musicDuckedUntil = 0f;
	}
}
