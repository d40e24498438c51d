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

	/// <summary>
	/// The first transform named inName below inTransform, at any depth, else null.
	/// </summary>
	public static Transform FindChildByName(this Transform inTransform, string inName)
	{
		foreach (Transform child in inTransform)
		{
			if (child.name == inName)
				return child;
			Transform found = child.FindChildByName(inName);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// The renderers below inTransform (and its own) that use the shader inFrom use inTo instead.
	/// </summary>
	public static void ReplaceAllChildShaders(this Transform inTransform, string inFrom, string inTo)
	{
		foreach (Renderer renderer in inTransform.GetComponentsInChildren<Renderer>(true))
		{
			if (renderer.material.shader != null && renderer.material.shader.name == inFrom)
				renderer.material.shader = Shader.Find(inTo);
		}
	}
}
