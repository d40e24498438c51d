using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of named states run by the SimpleStateMachine on the same object, in the order they are
/// registered. A state without an enter query can always be entered; without an exit query it is
/// never left.
/// </summary>
public class SimpleState : MonoBehaviour
{
	public class Entry
	{
		public string name;
		public Func<bool> enterQuery;
		public Func<bool> exitQuery;
		public Action update;
		public Action enter;
		public Action exit;
	}

	public string editorName = string.Empty;
	// Seconds since the current state was entered; a state may set it back to time a stage.
	public float currentStateTime;
	public List<Entry> states = new List<Entry>();

	public virtual void Init(int inGuid = -1)
	{
	}

	public virtual void RegisterStates()
	{
	}

	public void RegisterState(string inName, Func<bool> inEnterQuery, Func<bool> inExitQuery, Action inUpdate)
	{
		RegisterState(inName, inEnterQuery, inExitQuery, inUpdate, null, null);
	}

	public void RegisterState(string inName, Func<bool> inEnterQuery, Func<bool> inExitQuery, Action inUpdate, Action inEnter, Action inExit)
	{
		states.Add(new Entry { name = inName, enterQuery = inEnterQuery, exitQuery = inExitQuery, update = inUpdate, enter = inEnter, exit = inExit });
	}
}
