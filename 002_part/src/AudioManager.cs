/// <summary>
/// The game's sounds, played by name through the audio controller.
/// </summary>
public class AudioManager : MonoSingletonNoCreate<AudioManager>
{
	public static AudioObject PlaySound(string inName)
	{
		return AudioController.Play(inName);
	}

	/// <summary>
	/// Nothing of a scene is kept here: every sound is played by name and let go.
	/// </summary>
	public void DeInit()
	{
	}
}
