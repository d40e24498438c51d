// Stand-in of the ex2D sprite plug-in: exPlane, a flat 2D element drawn by a camera.
using UnityEngine;

public class exPlane : MonoBehaviour
{
	public Camera renderCamera;
}
