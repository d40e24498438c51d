/*
 * Serializable editable array item grouping state entries with an initial state name and string
 * array.
 */
using UnityEngine;
using System;

[Serializable]
public class SimpleStateEntrySet : FigEditableArrayItemBase
{
	public string initialStateName = string.Empty;
	public SimpleStateEntry[] states = null;
	public bool statesCollapsed = false;
	public string[] initClassesOnChange = null;
	/// <summary>
	/// Hidden from the Unity inspector but still serialized, being public.
	/// </summary>
	[HideInInspector]
	public string setStateName;
	[HideInInspector]
	public bool resetSetState;
}
