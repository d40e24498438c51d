// Stand-in of the Unity engine (no Unity on this machine): AnimationClip (a length and its events; no curves).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public float length { get; set; } = 1f;

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}
}
