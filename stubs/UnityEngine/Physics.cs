// Stand-in of the Unity engine (no Unity on this machine): Physics (ray against the world boxes of BoxColliders; no solver).
using System;

namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = float.MaxValue;
			foreach (GameObject g in Host.live)
			{
				if ((layerMask & (1 << g.layer)) == 0 || !g.LiveActive)
					continue;
				foreach (Component c in g.components)
				{
					BoxCollider box = c as BoxCollider;
					float distance;
					// The ray is tested against box.bounds, an axis-aligned world box. A rotated
					// collider is therefore hit on its enclosing box, whereas Unity tests the
					// collider's actual oriented shape.
					if (box != null && box.enabled && Hit(origin, dir, box.bounds, out distance) && distance <= maxDistance && distance < best)
					{
						best = distance;
						hitInfo = new RaycastHit { point = origin + dir * distance, distance = distance, collider = box };
					}
				}
			}
			return best != float.MaxValue;
		}

		// Slab test; a ray starting inside the box does not hit it.
		static bool Hit(Vector3 origin, Vector3 dir, Bounds b, out float distance)
		{
			float near = float.MinValue, far = float.MaxValue;
			Vector3 min = b.min, max = b.max;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
				float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
				float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi)
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near >= 0f && near <= far;
		}
	}
}
