/// <summary>
/// The game's sounds, played by name through the audio controller.
/// </summary>
public class AudioManager : MonoSingletonNoCreate<AudioManager>
{
	public static AudioObject PlaySound(string inName)
	{
		return AudioController.Play(inName);
	}
}
