// Stand-in of the audio toolkit plug-in: AudioCategory, a group of audio items.
using System;

[Serializable]
public class AudioCategory
{
	public string Name;
	public AudioItem[] AudioItems = new AudioItem[0];
}
