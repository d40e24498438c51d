// Stand-in of the Unity engine (no Unity on this machine): ParticleSystem (play state, emission switch and start colour; no particles).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;
		bool emitting = true;
		MinMaxGradient startColor = new MinMaxGradient(Color.white);

		public bool isPlaying { get { return playing; } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public MainModule main { get { return new MainModule(this); } }

		/// <summary>
		/// Only this system starts. Unity's Play also starts child particle systems by default.
		/// </summary>
		public void Play() { playing = true; }
		public void Stop() { playing = false; }

		public void Clear()
		{
		}

		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool enabled
			{
				get { return system.emitting; }
				set { system.emitting = value; }
			}
		}

		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system)
			{
				this.system = system;
			}

			public MinMaxGradient startColor
			{
				get { return system.startColor; }
				set { system.startColor = value; }
			}
		}

		public struct MinMaxGradient
		{
			public MinMaxGradient(Color color)
			{
				this.color = color;
			}

			public Color color { get; private set; }

			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}
	}
}
