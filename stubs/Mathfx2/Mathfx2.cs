// Stand-in of a small math helper plug-in: Mathfx2, eased interpolation.
using UnityEngine;

public static class Mathfx2
{
	// Eases out: fast at the start, slowing to a stop at end.
	public static float Sinerp(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}
}
