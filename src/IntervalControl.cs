/*
 * Runs callbacks from Update, either on a timer or on a frame count, passing each callback the
 * seconds gathered since its last call. Both lists are static, so registrations outlive this
 * instance. Registering the same delegate again replaces its entry and restarts its count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls registered callbacks every so many seconds, or every so many frames, with the time since
/// their last call.
/// </summary>
public class IntervalControl : MonoSingletonNoCreate<IntervalControl>
{
	private class Interval
	{
		public Action<float> callBack;
		public int every;
		public float elapsed;
		public int frames;
	}

	private static List<Interval> _timeCallBacks = new List<Interval>();
	private static List<Interval> _frameCallBacks = new List<Interval>();

	public static void registerTimeCallBack(Action<float> inCallBack, int inSeconds, bool inCallNow)
	{
		Register(_timeCallBacks, inCallBack, inSeconds, inCallNow);
	}

	public static void removeTimeCallBack(Action<float> inCallBack)
	{
		_timeCallBacks.RemoveAll(i => i.callBack == inCallBack);
	}

	public static void registerFrameCallBack(Action<float> inCallBack, int inFrames, bool inCallNow)
	{
		Register(_frameCallBacks, inCallBack, inFrames, inCallNow);
	}

	public static void removeFrameCallBack(Action<float> inCallBack)
	{
		_frameCallBacks.RemoveAll(i => i.callBack == inCallBack);
	}

	private static void Register(List<Interval> inList, Action<float> inCallBack, int inEvery, bool inCallNow)
	{
		inList.RemoveAll(i => i.callBack == inCallBack);
		// Intervals below 1 become 1, meaning every second or every frame.
		inList.Add(new Interval { callBack = inCallBack, every = Mathf.Max(1, inEvery) });
		if (inCallNow)
			inCallBack(0f);
	}

	/// <summary>
	/// The per-frame callbacks belong to the scene being left; the timed ones keep running.
	/// </summary>
	public void DeInit()
	{
		_frameCallBacks.Clear();
	}

	private void Update()
	{
		// Iterates a copy, so callbacks may register or remove callbacks during the pass.
		foreach (Interval interval in _timeCallBacks.ToArray())
		{
			interval.elapsed += Time.deltaTime;
			if (interval.elapsed >= interval.every)
			{
				float elapsed = interval.elapsed;
				// The excess is dropped, not carried over. With every = 5 and 0.3-second frames,
				// the call comes at 5.1 seconds, and the next count starts again from zero.
				interval.elapsed = 0f;
				interval.callBack(elapsed);
			}
		}

		foreach (Interval interval in _frameCallBacks.ToArray())
		{
			interval.elapsed += Time.deltaTime;
			// Example: every = 3 calls back on each third Update with the sum of those three frame
			// times.
			if (++interval.frames >= interval.every)
			{
				float elapsed = interval.elapsed;
				interval.frames = 0;
				interval.elapsed = 0f;
				interval.callBack(elapsed);
			}
		}
	}
}
