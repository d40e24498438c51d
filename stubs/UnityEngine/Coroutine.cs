// Stand-in of the Unity engine (no Unity on this machine): Coroutine (a running IEnumerator and what it waits for).
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		bool endOfFrame;
		int resumeFrame;
		double resumeTime;
		object waitFor;

		Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// Runs the routine up to its first yield, then leaves it to the frame loop.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			Host.coroutines.Add(c);
			c.Step();
			return c;
		}

		internal bool Ready(bool endOfFramePass)
		{
			if (endOfFrame != endOfFramePass || Time.frameCount < resumeFrame || !Host.Due(resumeTime))
				return false;
			if (waitFor is Coroutine)
				return ((Coroutine)waitFor).done;
			if (waitFor is WWW)
				return ((WWW)waitFor).isDone;
			if (waitFor is AsyncOperation)
				return ((AsyncOperation)waitFor).isDone;
			return true;
		}

		internal void Step()
		{
			if (owner == null)
			{
				done = true;
				return;
			}
			try
			{
				if (!routine.MoveNext())
				{
					done = true;
					return;
				}
			}
			catch (Exception e)
			{
				done = true;
				Host.Report(e);
				return;
			}
			object y = routine.Current;
			waitFor = null;
			resumeTime = 0;
			resumeFrame = Time.frameCount + 1;
			endOfFrame = y is WaitForEndOfFrame;
			if (endOfFrame && !Host.inEndOfFrame)
				resumeFrame = Time.frameCount;
			if (y is WaitForSeconds)
				resumeTime = Host.time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator)
				waitFor = Start(owner, (IEnumerator)y);
			else if (y is Coroutine || y is WWW || y is AsyncOperation)
				waitFor = y;
		}
	}
}
