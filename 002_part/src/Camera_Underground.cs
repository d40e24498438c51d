using UnityEngine;

/// <summary>
/// The camera looking at the underground garden.
/// </summary>
public class Camera_Underground : MonoSingletonNoCreate<Camera_Underground>
{
	public Camera cam;
}
