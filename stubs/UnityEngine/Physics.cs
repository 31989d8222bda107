// Stand-in for Unity's physics (Rigidbody, colliders, Collision, SpringJoint, Physics): not Unity's
// code, and no simulation. A Rigidbody keeps its velocities, constraints, kinematic flag and sleep
// and changes them by the forces it is given; colliders are axis-aligned boxes and spheres that
// Raycast and OverlapSphere test for real. Collisions happen when the start program or a test sends them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		private Vector3 _velocity;
		private Vector3 _angularVelocity;
		private bool _sleeping;

		public float mass = 1;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public Vector3 velocity { get { return _velocity; } set { _velocity = value; _sleeping = false; } }
		public Vector3 angularVelocity { get { return _angularVelocity; } set { _angularVelocity = value; _sleeping = false; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void Sleep()
		{
			_velocity = Vector3.zero;
			_angularVelocity = Vector3.zero;
			_sleeping = true;
		}

		public void WakeUp() { _sleeping = false; }

		/// <summary>Asleep when put to sleep, or when it moves below Unity's default sleep energy (0.005).</summary>
		public bool IsSleeping()
		{
			return _sleeping || (0.5f * _velocity.sqrMagnitude < 0.005f && 0.5f * _angularVelocity.sqrMagnitude < 0.005f);
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: force = force * Time.deltaTime / mass; break;
				case ForceMode.Acceleration: force = force * Time.deltaTime; break;
				case ForceMode.Impulse: force = force / mass; break;
			}
			velocity = _velocity + force;
		}

		/// <summary>Falls off linearly to nothing at the radius; the upwards modifier lowers the centre
		/// for the direction only (the centre and radius of effect stay).</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			float distance = Vector3.Distance(position, explosionPosition);
			if (explosionRadius > 0 && distance > explosionRadius) return;
			float share = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
			Vector3 away = position - (explosionPosition - Vector3.up * upwardsModifier);
			AddForce((away != Vector3.zero ? away.normalized : Vector3.up) * explosionForce * share, mode);
		}

		public void MovePosition(Vector3 p) { position = p; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * WorldRadius); } }
	}

	public class Collision
	{
		/// <summary>Stand-in only: the start program or a test sends a collision with the other object.</summary>
		public Collision(GameObject other, Vector3 relativeVelocity)
		{
			gameObject = other;
			this.relativeVelocity = relativeVelocity;
		}

		public GameObject gameObject { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	[RequireComponent(typeof(Rigidbody))]
	public class SpringJoint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 connectedAnchor;
		public bool autoConfigureConnectedAnchor = true;
		public float spring;
		public float damper;
		public float minDistance;
		public float maxDistance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		private static IEnumerable<Collider> Colliders(int layerMask)
		{
			return EngineLoop.SceneObjects()
				.Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
				.SelectMany(go => go.GetComponents<Collider>()).Where(c => c.enabled);
		}

		/// <summary>The nearest enabled box or sphere collider on the mask's layers along the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (Collider c in Colliders(layerMask))
			{
				float d;
				if (!Hit(c, ray, out d) || d > best) continue;
				best = d;
				hitInfo = new RaycastHit { point = ray.GetPoint(d), collider = c };
			}
			return hitInfo.collider != null;
		}

		private static bool Hit(Collider c, Ray ray, out float distance)
		{
			SphereCollider sphere = c as SphereCollider;
			if (sphere == null) return c.bounds.IntersectRay(ray, out distance);
			Vector3 toCentre = sphere.bounds.center - ray.origin;
			float along = Vector3.Dot(toCentre, ray.direction);
			float r = sphere.WorldRadius;
			float miss = toCentre.sqrMagnitude - along * along;
			distance = along - Mathf.Sqrt(Mathf.Max(0, r * r - miss));
			if (distance < 0) distance = 0;
			return miss <= r * r && along + Mathf.Sqrt(Mathf.Max(0, r * r - miss)) >= 0;
		}

		/// <summary>Every enabled collider whose bounds meet the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			return Colliders(layerMask).Where(c => (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}
	}
}
