// Stand-in of the Unity engine (no Unity on this machine): Animation (clips play for their length, fire their events, then the queue moves on).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<AnimationState> queue = new List<AnimationState>();
		AnimationState current;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				return states.TryGetValue(name, out s) ? s : null;
			}
		}

		public AnimationClip clip { get; set; }
		public bool isPlaying { get { return current != null && current.playing; } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState(newName, clip);
			if (this.clip == null)
				this.clip = clip;
		}

		// Plays the default clip, if there is one.
		public bool Play()
		{
			if (clip == null)
				return false;
			foreach (AnimationState s in states.Values)
			{
				if (s.clip == clip)
					return Play(s.name);
			}
			return false;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.playing;
		}

		// An unknown name gets a 1-second clip, so the game runs without its art.
		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			queue.Clear();
			Start(s);
			return true;
		}

		/// <summary>
		/// This stub switches at once, just as Play does, while Unity's CrossFade blends from the
		/// playing animation over a fade length that is 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }

		public AnimationState PlayQueued(string animation)
		{
			AnimationState s = State(animation);
			if (isPlaying)
				queue.Add(s);
			else
				Start(s);
			return s;
		}

		public void Rewind()
		{
			foreach (AnimationState s in states.Values)
				s.time = 0f;
		}

		public void Rewind(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				s.time = 0f;
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values)
			{
				s.playing = false;
				s.time = 0f;
			}
			queue.Clear();
			current = null;
		}

		AnimationState State(string name)
		{
			AnimationState s = this[name];
			if (s == null)
				states[name] = s = new AnimationState(name, new AnimationClip { name = name });
			return s;
		}

		void Start(AnimationState s)
		{
			foreach (AnimationState other in states.Values)
			{
				if (other != s)
					other.playing = false;
			}
			if (!s.playing)
				s.time = 0f;
			s.playing = true;
			current = s;
		}

		internal void Advance(float dt)
		{
			AnimationState s = current;
			if (s == null || !s.playing)
				return;
			float from = s.time;
			s.time += dt;
			bool ended = s.time >= s.length;
			foreach (AnimationEvent e in s.clip.events)
			{
				if (e.time >= from && (e.time < s.time || (ended && e.time <= s.length)))
					SendEvent(e);
			}
			if (!ended || current != s || !s.playing)
				return;
			s.playing = false;
			s.time = 0f;
			current = null;
			if (queue.Count > 0)
			{
				AnimationState next = queue[0];
				queue.RemoveAt(0);
				Start(next);
			}
		}

		void SendEvent(AnimationEvent e)
		{
			foreach (Component c in gameObject.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					mb.Call(e.functionName, e);
			}
		}

		internal override void AfterClone()
		{
			Dictionary<string, AnimationState> original = states;
			states = new Dictionary<string, AnimationState>();
			foreach (AnimationState s in original.Values)
				states[s.name] = new AnimationState(s.name, s.clip);
			queue = new List<AnimationState>();
			current = null;
		}
	}
}
