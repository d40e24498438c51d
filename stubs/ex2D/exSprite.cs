// Stand-in of the ex2D sprite plug-in: exSprite, one element of an atlas.
using UnityEngine;

public class exSprite : exPlane
{
	public Color color = Color.white;
	public float width = 64f;
	public float height = 64f;
	public exAtlas atlas;
	public int index = -1;

	public Rect boundingRect
	{
		get { return new Rect(-width / 2f, -height / 2f, width, height); }
	}

	public void SetSprite(exAtlas inAtlas, int inIndex)
	{
		atlas = inAtlas;
		index = inIndex;
	}
}
