/*
 * The music and sound-effect volume settings, held as GameState.audioState.
 */
namespace BVModels
{
	public class AudioState
	{
		public float musicVolumeSetting;
		public float soundFXVolumeSetting;
	}
}
