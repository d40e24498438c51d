// Stand-in of the uSequencer cut-scene player: USSequencer plays for duration seconds of game time.
using UnityEngine;

public class USSequencer : MonoBehaviour
{
	public float duration = 5f;
	private double _end = -1;

	public bool IsPlaying
	{
		get { return _end >= 0 && !Host.Due(_end); }
	}

	public void Play()
	{
		_end = Host.time + duration;
	}
}
