// Stand-in of the ex2D sprite plug-in: exClipping, which keeps the planes it clips.
using System.Collections.Generic;
using UnityEngine;

public class exClipping : MonoBehaviour
{
	public List<exPlane> planes = new List<exPlane>();

	public void AddPlane(exPlane inPlane)
	{
		if (!planes.Contains(inPlane))
			planes.Add(inPlane);
	}

	public void Clear()
	{
		planes.Clear();
	}
}
