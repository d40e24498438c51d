// Stand-in of the Unity engine (no Unity on this machine): HideInInspector attribute (no inspector here; a marker only).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
