// Stand-in of the audio toolkit plug-in: AudioSubItem, one clip of an audio item.
using System;
using UnityEngine;

[Serializable]
public class AudioSubItem
{
	public AudioClip Clip;
}
