using UnityEngine;

public static class TransformExtensions
{
	public static void SetAllChildEX2DCameras(this Transform inTransform, Camera inCamera)
	{
		foreach (exPlane plane in inTransform.GetComponentsInChildren<exPlane>(true))
		{
			plane.renderCamera = inCamera;
		}
	}

	public static void ResetAndPlayAllAnimations(this Transform inTransform)
	{
		foreach (Animation animation in inTransform.GetComponentsInChildren<Animation>(true))
		{
			animation.Rewind();
			animation.Play();
		}
	}
}
