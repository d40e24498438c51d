// Stand-in of the Unity engine (no Unity on this machine): AnimationClip (a length and its events; no curves).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		public float length { get; set; } = 1f;

		// A copy of the clip's events, as Unity gives.
		public AnimationEvent[] events { get { return eventList.ToArray(); } }

		public void AddEvent(AnimationEvent evt) { eventList.Add(evt); }
	}
}
