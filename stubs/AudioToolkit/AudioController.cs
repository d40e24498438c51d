// Stand-in of the audio toolkit plug-in: AudioController, the audio items by category; playing one
// gives an AudioObject (no sound device here).
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
	public AudioCategory[] AudioCategories = new AudioCategory[0];

	public static AudioObject Play(string audioID)
	{
		AudioController controller = Instance;
		if (controller != null)
		{
			foreach (AudioCategory category in controller.AudioCategories)
			{
				foreach (AudioItem item in category.AudioItems)
				{
					if (item.Name == audioID)
					{
						AudioObject audioObject = new AudioObject(item);
						audioObject.Play();
						return audioObject;
					}
				}
			}
		}
		Debug.LogWarning("Audio item not found: " + audioID);
		return null;
	}
}
