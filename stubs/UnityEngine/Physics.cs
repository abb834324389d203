// Stand-in for the Unity engine: box and sphere colliders, raycasts, overlap tests and trigger
// messages. Collider rotation is ignored.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Vector2 textureCoord;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public abstract Bounds bounds { get; }
		internal abstract float DistanceTo(Vector3 p);
		internal abstract bool Intersect(Ray ray, out float distance);

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float d;
			if (!Intersect(ray, out d) || d > maxDistance) return false;
			Bounds b = bounds;
			Vector3 p = ray.GetPoint(d);
			hitInfo.collider = this;
			hitInfo.point = p;
			hitInfo.distance = d;
			// Filled from the collider's x and y extent in this stub; Unity gives texture
			// coordinates only for mesh colliders and zero for any other collider.
			hitInfo.textureCoord = new Vector2(b.size.x > 0 ? (p.x - b.min.x) / b.size.x : 0, b.size.y > 0 ? (p.y - b.min.y) / b.size.y : 0);
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
		internal override float DistanceTo(Vector3 p)
		{
			Bounds b = bounds;
			return (Vector3.Max(b.min, Vector3.Min(b.max, p)) - p).magnitude;
		}
		// Slab test against the box.
		internal override bool Intersect(Ray ray, out float distance)
		{
			Bounds b = bounds;
			float tmin = 0, tmax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
				float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
				float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
				if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) { distance = 0; return false; } continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			// A ray starting inside the box hits at distance 0 here, whereas Unity's raycasts do
			// not detect a collider that holds the ray's origin.
			distance = tmin;
			return tmin <= tmax;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2); } }
		internal override float DistanceTo(Vector3 p) { return Math.Max(0, (p - transform.TransformPoint(center)).magnitude - WorldRadius); }
		internal override bool Intersect(Ray ray, out float distance)
		{
			Vector3 oc = ray.origin - transform.TransformPoint(center);
			float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - WorldRadius * WorldRadius;
			float disc = b * b - c;
			distance = -b - Mathf.Sqrt(Math.Max(disc, 0));
			// Likewise an origin inside the sphere hits at 0, where Unity reports no hit for that
			// sphere.
			if (distance < 0) distance = 0;
			return disc >= 0 && -b + Mathf.Sqrt(Math.Max(disc, 0)) >= 0;
		}
	}

	public static class Physics
	{
		static IEnumerable<Collider> Active()
		{
			return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled);
		}

		// The nearest enabled collider on an active object.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Active())
			{
				RaycastHit h;
				if (c.Raycast(ray, out h, maxDistance) && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Active().Where(c => c.DistanceTo(position) <= radius).ToArray();
		}

		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		// Sends OnTriggerEnter and OnTriggerExit to both objects as a collider starts or stops
		// overlapping a trigger.
		internal static void UpdateTriggers()
		{
			// No Rigidbody is needed for trigger messages in this stub; Unity sends them only when
			// one of the two objects has one.
			var all = Active().ToList();
			var now = new HashSet<Tuple<Collider, Collider>>();
			foreach (Collider t in all.Where(c => c.isTrigger))
				foreach (Collider o in all)
					if (o.gameObject != t.gameObject && t.bounds.Intersects(o.bounds)) now.Add(Tuple.Create(t, o));
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Send(pair, "OnTriggerEnter");
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Send(pair, "OnTriggerExit");
			touching = now;
		}

		static void Send(Tuple<Collider, Collider> pair, string message)
		{
			if (pair.Item1) pair.Item1.gameObject.SendMessage(message, pair.Item2);
			if (pair.Item2) pair.Item2.gameObject.SendMessage(message, pair.Item1);
		}
	}
}
