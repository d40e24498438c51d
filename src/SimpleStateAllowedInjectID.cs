/*
 * Serializable editable array item holding a single string identifier, defaulting to empty.
 */
using UnityEngine;

using System;

[Serializable]
public class SimpleStateAllowedInjectID : FigEditableArrayItemBase 
{
	public string injectID = string.Empty;
}
