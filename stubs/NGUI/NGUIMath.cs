// Stand-in of the NGUI plug-in: NGUIMath, frame-rate independent easing.
using System;

public static class NGUIMath
{
	// Moves from towards to, covering more of the gap the stronger the spring and the longer the frame.
	public static float SpringLerp(float from, float to, float strength, float deltaTime)
	{
		return from + (to - from) * (1f - (float)Math.Exp(-strength * deltaTime));
	}
}
