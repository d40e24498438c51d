// Stand-in of the ex2D sprite plug-in: exDebugHelper, the on-screen FPS counter and log.
using UnityEngine;

public class exDebugHelper : MonoBehaviour
{
	public bool showFps;
	public bool showScreenLog;
}
