// Stand-in for Unity's physics: colliders, Rigidbody (holds values; no simulation), collision
// reports, and Physics.Raycast against enabled axis-aligned boxes and spheres in world space.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
	}
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
	}

	// What the physics engine reports about a contact: the other object.
	public class Collision
	{
		public GameObject gameObject;
		public Collision(GameObject other) { gameObject = other; }
	}

	public enum RigidbodyConstraints
	{
		None = 0
	}

	public class Rigidbody : Component
	{
		public float mass = 1f, angularDrag = 0.05f;
		public bool useGravity = true, freezeRotation;
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5)
		{
			hitInfo = default;
			bool found = false;
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				// Only BoxCollider and SphereCollider are tested, so any other collider type is
				// never hit by this Raycast, unlike Unity, which also hits mesh and capsule
				// colliders.
				float? d = c is BoxCollider b ? HitBox(ray, b) : c is SphereCollider s ? HitSphere(ray, s) : null;
				if (d == null || d.Value > maxDistance || (found && d.Value >= hitInfo.distance)) continue;
				hitInfo = new RaycastHit { point = ray.GetPoint(d.Value), distance = d.Value, collider = c };
				found = true;
			}
			return found;
		}

		// Slab test; a ray that starts inside the box does not hit it (as in Unity).
		static float? HitBox(Ray ray, BoxCollider b)
		{
			var t = b.transform;
			// The box takes the transform's position and scale but not its rotation, so it stays
			// axis-aligned in world space, unlike Unity, where a BoxCollider turns with its
			// transform.
			Vector3 c = t.TransformPoint(b.center), s = Vector3.Scale(b.size, t.lossyScale);
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { c.x - Math.Abs(s.x) / 2, c.y - Math.Abs(s.y) / 2, c.z - Math.Abs(s.z) / 2 };
			float[] hi = { c.x + Math.Abs(s.x) / 2, c.y + Math.Abs(s.y) / 2, c.z + Math.Abs(s.z) / 2 };
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return null; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			return tmin <= tmax && tmin >= 0 ? tmin : null;
		}

		static float? HitSphere(Ray ray, SphereCollider sc)
		{
			var t = sc.transform;
			Vector3 ls = t.lossyScale;
			float r = sc.radius * Math.Max(Math.Abs(ls.x), Math.Max(Math.Abs(ls.y), Math.Abs(ls.z)));
			Vector3 m = ray.origin - t.TransformPoint(sc.center);
			float bq = Vector3.Dot(m, ray.direction), cq = m.sqrMagnitude - r * r;
			if (cq <= 0) return null;
			float disc = bq * bq - cq;
			if (disc < 0 || bq > 0) return null;
			return -bq - (float)Math.Sqrt(disc);
		}
	}
}
