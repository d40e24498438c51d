// Stand-in of the ex2D sprite plug-in: exSpriteBorder, a box sprite that stretches to its size.
using UnityEngine;

public class exSpriteBorder : exPlane
{
	public float width = 64f;
	public float height = 64f;
}
