// Stand-in for UnityEngine.Plane (Unity engine): points p with Dot(normal, p) + distance == 0; the normal side is positive.
using System;

namespace UnityEngine
{
	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
		public Plane(Vector3 inNormal, float d) { normal = inNormal.normalized; distance = d; }

		public float GetDistanceToPoint(Vector3 p) { return Vector3.Dot(normal, p) + distance; }

		// enter is the distance along the ray; false when parallel or the plane lies behind.
		public bool Raycast(Ray ray, out float enter)
		{
			float v = Vector3.Dot(ray.direction, normal);
			if (Math.Abs(v) < 1e-6f) { enter = 0f; return false; }
			enter = -GetDistanceToPoint(ray.origin) / v;
			return enter > 0f;
		}
	}
}
