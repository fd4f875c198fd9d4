// Part of the plain engine stand-in (not Unity): plain box physics, raycasts, collision and trigger messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Only Force and Acceleration exist in this stub; Unity's ForceMode also has Impulse and
	/// VelocityChange.
	/// </summary>
	public enum ForceMode { Force = 0, Acceleration = 5 }

	/// <summary>
	/// Only None and FreezeAll exist here, and Simulate checks only FreezeAll, unlike Unity, which
	/// can also freeze single position and rotation axes.
	/// </summary>
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider { get; internal set; }
	}

	/// <summary>
	/// Collision carries no data in this stub, unlike Unity's, which holds the contacts, relative
	/// velocity and other collider.
	/// </summary>
	public class Collision
	{
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// Kept here, keyed by pair, so that copied components carry none of it.
		static HashSet<Pair> ignored = new HashSet<Pair>();
		static HashSet<Pair> contacts = new HashSet<Pair>();
		static HashSet<Pair> triggers = new HashSet<Pair>();

		struct Pair : IEquatable<Pair>
		{
			public Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Pair o)
			{
				return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
			}
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			if (ignore) ignored.Add(new Pair(a, b));
			else ignored.Remove(new Pair(a, b));
		}

		static List<Collider> EnabledColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.enabled) list.Add(c);
			}
			return list;
		}

		static float C(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
		static Vector3 Axis(int k, float s) { return new Vector3(k == 0 ? s : 0, k == 1 ? s : 0, k == 2 ? s : 0); }

		// How far boxes a and b overlap on their thinnest axis (negative when apart); k and sign
		// give the way to push a out of b.
		static float Overlap(Vector3 alo, Vector3 ahi, Vector3 blo, Vector3 bhi, out int k, out float sign)
		{
			float least = float.MaxValue;
			k = 0;
			sign = 1;
			for (int i = 0; i < 3; i++)
			{
				float o = Math.Min(C(ahi, i), C(bhi, i)) - Math.Max(C(alo, i), C(blo, i));
				if (o < least)
				{
					least = o;
					k = i;
					sign = C(alo, i) + C(ahi, i) < C(blo, i) + C(bhi, i) ? -1 : 1;
				}
			}
			return least;
		}

		static bool Apart(Vector3 alo, Vector3 ahi, Vector3 blo, Vector3 bhi, float gap)
		{
			return alo.x > bhi.x + gap || blo.x > ahi.x + gap || alo.y > bhi.y + gap || blo.y > ahi.y + gap || alo.z > bhi.z + gap || blo.z > ahi.z + gap;
		}

		// One fixed step: move the bodies, push them out of static boxes, then send the trigger messages.
		internal static void Simulate(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody body = (Rigidbody)o;
				Vector3 a = body.acceleration + (body.useGravity ? gravity : Vector3.zero);
				body.acceleration = Vector3.zero;
				if (body.constraints == RigidbodyConstraints.FreezeAll)
				{
					body.velocity = Vector3.zero;
					body.angularVelocity = Vector3.zero;
					continue;
				}
				body.velocity += a * dt;
				body.transform.position += body.velocity * dt;
				float w = body.angularVelocity.magnitude;
				if (w > 0) body.transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, body.angularVelocity) * body.transform.rotation;
				bodies.Add(body);
			}

			List<Collider> cols = EnabledColliders();
			Rigidbody[] owners = new Rigidbody[cols.Count];
			Vector3[] lo = new Vector3[cols.Count], hi = new Vector3[cols.Count];
			bool[] trig = new bool[cols.Count];
			List<int> statics = new List<int>();
			for (int i = 0; i < cols.Count; i++)
			{
				owners[i] = cols[i].attachedRigidbody;
				Bounds b = cols[i].bounds;
				lo[i] = b.min;
				hi[i] = b.max;
				trig[i] = cols[i].isTrigger;
				if (owners[i] == null && !trig[i]) statics.Add(i);
			}

			HashSet<Pair> touching = new HashSet<Pair>();
			foreach (Rigidbody body in bodies)
			{
				for (int i = 0; i < cols.Count; i++)
				{
					if (trig[i] || !ReferenceEquals(owners[i], body)) continue;
					// A body is pushed out of static solid boxes only, never out of another body's
					// colliders, unlike Unity, where rigid bodies also collide with each other.
					foreach (int j in statics)
					{
						if (Apart(lo[i], hi[i], lo[j], hi[j], 0.001f)) continue;
						Pair p = new Pair(cols[i], cols[j]);
						if (ignored.Contains(p)) continue;
						int k;
						float sign;
						float depth = Overlap(lo[i], hi[i], lo[j], hi[j], out k, out sign);
						if (depth > 0)
						{
							Vector3 push = Axis(k, sign * depth);
							body.transform.position += push;
							for (int m = 0; m < cols.Count; m++)
							{
								if (!ReferenceEquals(owners[m], body)) continue;
								lo[m] += push;
								hi[m] += push;
							}
							Vector3 n = Axis(k, sign);
							float into = Vector3.Dot(body.velocity, n);
							if (into < 0) body.velocity -= n * into;
						}
						touching.Add(p);
						if (!contacts.Contains(p))
						{
							// Only the body's object gets OnCollisionEnter here, and there is no
							// OnCollisionStay or OnCollisionExit, unlike Unity, which sends all
							// three to both objects.
							body.gameObject.SendMessage("OnCollisionEnter", new Collision(), SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
			contacts = touching;

			HashSet<Pair> now = new HashSet<Pair>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					if (!trig[i] && !trig[j] || ReferenceEquals(owners[i], owners[j])) continue; // two statics, or one body
					if (!Apart(lo[i], hi[i], lo[j], hi[j], -1e-6f) && !ignored.Contains(new Pair(cols[i], cols[j]))) now.Add(new Pair(cols[i], cols[j]));
				}
			}
			HashSet<Pair> before = triggers;
			triggers = now;
			foreach (Pair p in now)
			{
				string message = before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
				p.a.gameObject.SendMessage(message, p.b, SendMessageOptions.DontRequireReceiver);
				p.b.gameObject.SendMessage(message, p.a, SendMessageOptions.DontRequireReceiver);
			}
			foreach (Pair p in before)
			{
				if (now.Contains(p)) continue;
				if (p.a && p.a.gameObject.activeInHierarchy) p.a.gameObject.SendMessage("OnTriggerExit", p.b, SendMessageOptions.DontRequireReceiver);
				if (p.b && p.b.gameObject.activeInHierarchy) p.b.gameObject.SendMessage("OnTriggerExit", p.a, SendMessageOptions.DontRequireReceiver);
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			foreach (Collider c in EnabledColliders())
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				// The ray is tested against the collider's axis-aligned bounds box, unlike Unity,
				// which tests the collider's real shape.
				Vector3 min = c.bounds.min, max = c.bounds.max;
				float near = float.MinValue, far = float.MaxValue;
				int k = 0;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = C(origin, i), di = C(d, i);
					if (Math.Abs(di) < 1e-8f)
					{
						miss = o < C(min, i) || o > C(max, i);
						continue;
					}
					float t1 = (C(min, i) - o) / di, t2 = (C(max, i) - o) / di;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > near) { near = t1; k = i; }
					if (t2 < far) far = t2;
					miss = near > far;
				}
				// A ray starting inside a box does not hit it.
				if (miss || near < 0 || near > distance || (hitInfo.collider != null && near >= hitInfo.distance)) continue;
				hitInfo.collider = c;
				hitInfo.distance = near;
				hitInfo.point = origin + d * near;
				hitInfo.normal = Axis(k, C(d, k) > 0 ? -1 : 1);
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}
	}
}
