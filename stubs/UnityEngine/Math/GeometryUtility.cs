// Stand-in for UnityEngine.GeometryUtility (Unity engine): perspective frustum planes and box tests; also the screen-ray math Camera uses.
using System;

namespace UnityEngine
{
	public static class GeometryUtility
	{
		// Left, right, bottom, top, near, far; normals point into the frustum.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Vector3 p = camera.transform.position;
			Quaternion q = camera.transform.rotation;
			Vector3 f = q * Vector3.forward, u = q * Vector3.up, r = q * Vector3.right;
			float v = (float)Math.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2f), h = v * camera.aspect;
			return new Plane[] {
				new Plane(r + f * h, p), new Plane(-r + f * h, p),
				new Plane(u + f * v, p), new Plane(-u + f * v, p),
				new Plane(f, p + f * camera.nearClipPlane), new Plane(-f, p + f * camera.farClipPlane)
			};
		}

		// False when the box lies wholly on the outer side of any plane.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane pl in planes)
			{
				Vector3 n = pl.normal;
				if (pl.GetDistanceToPoint(c) + Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z < 0f) return false;
			}
			return true;
		}

		// Ray from the camera through a screen pixel (origin bottom-left), starting on the near plane.
		internal static Ray ScreenRay(Vector3 camPos, Quaternion camRot, float fovDeg, float aspect, float nearClip, Vector2 screenPos, float screenW, float screenH)
		{
			float v = (float)Math.Tan(fovDeg * Mathf.Deg2Rad / 2f);
			Vector3 d = camRot * new Vector3((2f * screenPos.x / screenW - 1f) * v * aspect, (2f * screenPos.y / screenH - 1f) * v, 1f);
			return new Ray(camPos + d * nearClip, d);
		}
	}
}
