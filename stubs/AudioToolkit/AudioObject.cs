// Stand-in of the audio toolkit plug-in: AudioObject, one playing sound.
public class AudioObject
{
	public readonly AudioItem item;
	public bool isPlaying;
	public bool isPaused;

	public AudioObject(AudioItem inItem)
	{
		item = inItem;
	}

	public void Play()
	{
		isPlaying = true;
		isPaused = false;
	}

	public void Pause()
	{
		isPaused = true;
	}

	public void Stop()
	{
		isPlaying = false;
		isPaused = false;
	}
}
