// Stand-in for the Unity engine: plain physics (colliders as world boxes and spheres, rigidbodies moved by velocity, wheels, overlaps, raycasts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		internal bool Live { get { return enabled && !dead && gameObject.activeInHierarchy && !(this is WheelCollider); } }
		// world centre, axis-aligned half extents, radius (spheres only, else 0)
		internal virtual void Shape(out Vector3 c, out Vector3 e, out float r) { c = transform.position; e = Vector3.zero; r = 0; }
		internal virtual bool Hit(Vector3 o, Vector3 d, out float t) { t = 0; return false; }

		internal Vector3 Closest(Vector3 q)
		{
			Shape(out Vector3 c, out Vector3 e, out float r);
			if (r > 0)
				return (q - c).magnitude <= r ? q : c + (q - c).normalized * r;
			return new Vector3(Mathf.Clamp(q.x, c.x - e.x, c.x + e.x), Mathf.Clamp(q.y, c.y - e.y, c.y + e.y), Mathf.Clamp(q.z, c.z - e.z, c.z + e.z));
		}

		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		void World(out Vector3 c, out Vector3 h, out Quaternion q)
		{
			c = transform.TransformPoint(center);
			h = Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f;
			q = transform.rotation;
		}

		internal override void Shape(out Vector3 c, out Vector3 e, out float r)
		{
			World(out c, out Vector3 h, out Quaternion q);
			// A rotated box becomes the axis-aligned box around it, so overlaps are tested on that
			// larger box, where Unity tests the oriented box.
			e = Abs(q * new Vector3(h.x, 0, 0)) + Abs(q * new Vector3(0, h.y, 0)) + Abs(q * new Vector3(0, 0, h.z));
			r = 0;
		}

		// slab test in the box's own frame; a ray starting inside does not hit
		internal override bool Hit(Vector3 o, Vector3 d, out float t)
		{
			World(out Vector3 c, out Vector3 h, out Quaternion q);
			Quaternion iq = Quaternion.Inverse(q);
			Vector3 lo = iq * (o - c), ld = iq * d;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float a = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, b = i == 0 ? ld.x : i == 1 ? ld.y : ld.z, s = i == 0 ? h.x : i == 1 ? h.y : h.z;
				if (Math.Abs(b) < 1e-9f) {
					if (Math.Abs(a) > s)
						near = float.PositiveInfinity;
					continue;
				}
				float t1 = (-s - a) / b, t2 = (s - a) / b;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			t = near;
			return near <= far && near >= 0;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override void Shape(out Vector3 c, out Vector3 e, out float r)
		{
			Vector3 s = Abs(transform.lossyScale);
			c = transform.TransformPoint(center);
			r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
			e = new Vector3(r, r, r);
		}

		internal override bool Hit(Vector3 o, Vector3 d, out float t)
		{
			Shape(out Vector3 c, out Vector3 e, out float r);
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), k = m.sqrMagnitude - r * r, disc = b * b - k;
			t = -b - (float)Math.Sqrt(Math.Max(disc, 0));
			return k > 0 && disc >= 0 && t >= 0;
		}
	}

	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, suspensionDistance = 0.3f, motorTorque;
		public float rpm { get; internal set; }
	}

	/// <summary>
	/// Only holds fields here: no 2D collider takes part in raycasts or contact messages, unlike
	/// Unity, where they act in 2D physics.
	/// </summary>
	public class Collider2D : Component
	{
		public bool enabled = true, isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset, size = Vector2.one;
	}

	public class CircleCollider2D : Collider2D
	{
		public Vector2 offset;
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1;
		public bool isKinematic;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~4;
		static Dictionary<(Collider, Collider), bool> pairs = new Dictionary<(Collider, Collider), bool>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] all = RaycastAll(origin, direction, distance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : default(RaycastHit);
			return all.Length > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		// nearest first
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector3 d = direction.normalized;
			List<RaycastHit> l = new List<RaycastHit>();
			foreach (Collider c in Host.colliders)
				if ((layerMask & 1 << c.gameObject.layer) != 0 && c.Live && c.Hit(origin, d, out float t) && t <= distance) {
					l.Add(new RaycastHit { collider = c, distance = t, point = origin + d * t });
				}
			l.Sort((a, b) => a.distance.CompareTo(b.distance));
			return l.ToArray();
		}

		internal static void Reset() { pairs.Clear(); }

		static bool Overlap(Collider a, Collider b)
		{
			a.Shape(out Vector3 ca, out Vector3 ea, out float ra);
			b.Shape(out Vector3 cb, out Vector3 eb, out float rb);
			if (ra > 0 && rb > 0)
				return (ca - cb).magnitude < ra + rb;
			if (ra > 0 || rb > 0)
				return ra > 0 ? (b.Closest(ca) - ca).magnitude < ra : (a.Closest(cb) - cb).magnitude < rb;
			Vector3 d = Collider.Abs(ca - cb), s = ea + eb;
			return d.x < s.x && d.y < s.y && d.z < s.z;
		}

		// one fixed step: wheels push their rigidbody forward, rigidbodies move, overlaps send their messages
		internal static void Step(float dt)
		{
			Dictionary<Rigidbody, float> push = new Dictionary<Rigidbody, float>();
			foreach (Collider c in Host.colliders)
				if (c is WheelCollider w && !w.dead && w.enabled && w.gameObject.activeInHierarchy) {
					Rigidbody rb = w.attachedRigidbody;
					if (rb != null)
						push[rb] = (push.TryGetValue(rb, out float f) ? f : 0) + w.motorTorque / w.radius;
				}
			foreach (KeyValuePair<Rigidbody, float> p in push)
				p.Key.velocity += p.Key.transform.forward * (p.Value / p.Key.mass * dt);
			foreach (Rigidbody rb in Host.bodies)
				if (!rb.dead && !rb.isKinematic && rb.gameObject.activeInHierarchy) {
					Transform t = rb.transform;
					// Bodies move by velocity only, with no gravity, drag or push-back from other
					// colliders, unlike Unity, where gravity is on by default and solid colliders
					// block each other.
					t.position += rb.velocity * dt;
					Vector3 w = rb.angularVelocity;
					if (w.sqrMagnitude > 0)
						t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * t.rotation;
				}
			foreach (Collider c in Host.colliders)
				if (c is WheelCollider w && !w.dead) {
					Rigidbody rb = w.attachedRigidbody;
					// rpm here follows the body's forward speed as a rolling wheel would, instead
					// of the wheel's own spin.
					w.rpm = rb == null ? 0 : Vector3.Dot(rb.velocity, rb.transform.forward) / (2 * Mathf.PI * w.radius) * 60;
				}

			List<Collider> live = Host.colliders.FindAll(c => c.Live);
			Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
			foreach (Collider a in live) {
				Rigidbody ra = a.attachedRigidbody;
				if (ra == null)
					continue;
				foreach (Collider b in live) {
					Rigidbody rb = b.attachedRigidbody;
					if ((object)b.gameObject == a.gameObject || (object)ra == rb || rb != null && b.id < a.id || !Overlap(a, b))
						continue;
					now[a.id < b.id ? (a, b) : (b, a)] = a.isTrigger || b.isTrigger;
				}
			}
			Dictionary<(Collider, Collider), bool> old = pairs;
			pairs = now;
			// Only Enter and Stay for collisions and Enter and Exit for triggers are sent here;
			// Unity also sends OnCollisionExit and OnTriggerStay.
			foreach (KeyValuePair<(Collider, Collider), bool> p in now) {
				(Collider a, Collider b) = p.Key;
				if (!a.Live || !b.Live)
					continue;
				if (!p.Value) {
					string m = old.ContainsKey(p.Key) ? "OnCollisionStay" : "OnCollisionEnter";
					Host.Send(a, m, Hit(a, b));
					Host.Send(b, m, Hit(b, a));
				} else if (!old.ContainsKey(p.Key)) {
					Host.Send(a, "OnTriggerEnter", b);
					Host.Send(b, "OnTriggerEnter", a);
				}
			}
			foreach (KeyValuePair<(Collider, Collider), bool> p in old) {
				(Collider a, Collider b) = p.Key;
				if (p.Value && !now.ContainsKey(p.Key) && a.Live && b.Live) {
					Host.Send(a, "OnTriggerExit", b);
					Host.Send(b, "OnTriggerExit", a);
				}
			}
		}

		// the contact point: between the two shapes' points nearest the other's centre
		static Collision Hit(Collider me, Collider other)
		{
			me.Shape(out Vector3 cm, out Vector3 e, out float r);
			other.Shape(out Vector3 co, out e, out r);
			return new Collision { collider = other, contacts = new[] { new ContactPoint { point = (other.Closest(cm) + me.Closest(co)) * 0.5f } } };
		}
	}
}
