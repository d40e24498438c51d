using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sounds, played by name through the audio controller. The music can be ducked for a
/// while, under a fanfare.
/// </summary>
public class AudioManager : MonoSingletonNoCreate<AudioManager>
{
	/// <summary>
	/// A sound that keeps playing at a place (a digging mine) until it is removed.
	/// </summary>
	public class FadeMusicItem
	{
		public string soundName;
		public Transform target;
		public float distance;
		public float fadeTime;
		public AudioObject audioObject;
	}

	public List<FadeMusicItem> fadeItems = new List<FadeMusicItem>();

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
	/// No sound device here: a sound played at a place or on an object plays as any other.
	/// </summary>
	public static AudioObject PlaySound(string inName, Transform inTarget)
	{
		return AudioController.Play(inName);
	}

	public static AudioObject PlaySound(string inName, Vector3 inPosition)
	{
		return AudioController.Play(inName);
	}

	public FadeMusicItem AddFadeItem(string inName, Transform inTarget, float inDistance, float inFadeTime, bool inLoopOnce)
	{
		FadeMusicItem item = new FadeMusicItem { soundName = inName, target = inTarget, distance = inDistance, fadeTime = inFadeTime, audioObject = PlaySound(inName, inTarget) };
		fadeItems.Add(item);
		return item;
	}

	public void RemoveFadeItem(FadeMusicItem inItem)
	{
		if (inItem.audioObject != null)
			inItem.audioObject.Stop();
		fadeItems.Remove(inItem);
	}

	/// <summary>
	/// The music comes back to full volume as the scene is left.
	/// </summary>
	public void DeInit()
	{
		_musicDuckedUntil = 0f;
	}
}
