// Stand-in of the audio toolkit plug-in: AudioItem, a named sound with its clips.
using System;

[Serializable]
public class AudioItem
{
	public string Name;
	public AudioSubItem[] subItems = new AudioSubItem[0];
}
