// Stand-in for the Unity engine's physics, kept plain: colliders are world-space boxes, a
// Rigidbody with gravity falls until it rests on top of a collider under it (OnCollisionEnter to
// both on the first touch); a collider whose top is below the body's centre supports it, so a
// body that overlaps it a little is pushed back out onto its top, as the engine does. Entering a
// trigger box sends OnTriggerEnter to both, and raycasts hit the nearest enabled non-trigger box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Collider : Behaviour
	{
		public bool isTrigger;

		/// <summary>The world box: the object's mesh bounds when it has a MeshFilter, else the BoxCollider's.</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				BoxCollider box = this as BoxCollider;
				if (f != null && f.mesh != null) return Renderer.WorldBox(transform, f.mesh.bounds);
				return Renderer.WorldBox(transform, box != null ? new Bounds(box.center, box.size) : new Bounds(Vector3.zero, Vector3.zero));
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			Bounds b = bounds;
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			int axis = 0;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tNear) { tNear = t1; axis = i; }
				tFar = Math.Min(tFar, t2);
			}
			if (tNear > tFar || tNear < 0 || tNear > maxDistance) return false;
			float[] n = new float[3];
			n[axis] = d[axis] > 0 ? -1 : 1;
			hit.point = ray.GetPoint(tNear);
			hit.normal = new Vector3(n[0], n[1], n[2]);
			hit.distance = tNear;
			hit.collider = this;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public Vector3 velocity;
		internal Collider restingOn;
		internal readonly List<Collider> triggers = new List<Collider>();
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider otherCollider;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		/// <summary>
		/// A fixed downward float in this stub; Unity's Physics.gravity is a settable Vector3, (0,
		/// -9.81, 0) by default.
		/// </summary>
		public const float gravity = -9.81f;

		static List<Collider> Colliders() { return Engine.SceneObjects().SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled).ToList(); }

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit();
			bool found = false;
			Ray ray = new Ray(origin, direction);
			// Trigger colliders are always skipped in this stub, while Unity's raycasts hit
			// triggers by default unless Physics.queriesHitTriggers is turned off.
			foreach (Collider c in Colliders().Where(c => !c.isTrigger))
			{
				RaycastHit h;
				if (c.Raycast(ray, out h, float.MaxValue) && (!found || h.distance < hit.distance)) { hit = h; found = true; }
			}
			return found;
		}

		static bool Overlap(float aMin, float aMax, float bMin, float bMax) { return aMin < bMax - 1e-4f && bMin < aMax - 1e-4f; }

		internal static void Step(float dt)
		{
			if (dt <= 0) return;
			List<Collider> all = Colliders();
			foreach (Rigidbody rb in Engine.SceneObjects().Select(o => o.rigidbody).Where(r => r != null).ToList())
			{
				Collider mine = rb.collider;
				bool hasBox = mine != null && mine.enabled;
				if (!rb.isKinematic && rb.useGravity && rb.constraints != RigidbodyConstraints.FreezeAll)
				{
					Bounds b = hasBox ? mine.bounds : new Bounds(rb.transform.position, Vector3.zero);
					Collider support = null;
					float top = float.NegativeInfinity;
					foreach (Collider c in all)
					{
						if (c.isTrigger || c.gameObject == rb.gameObject || !hasBox) continue;
						Bounds o = c.bounds;
						if (Overlap(b.min.x, b.max.x, o.min.x, o.max.x) && Overlap(b.min.z, b.max.z, o.min.z, o.max.z) && o.max.y <= b.center.y && o.max.y > top)
						{ top = o.max.y; support = c; }
					}
					float v = rb.velocity.y + gravity * dt, dy = v * dt;
					if (support != null && b.min.y + dy <= top + 1e-4f)
					{
						rb.transform.position += new Vector3(0, top - b.min.y, 0);
						rb.velocity = Vector3.zero;
						if (rb.restingOn != support)
						{
							rb.restingOn = support;
							rb.gameObject.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { otherCollider = support, point = rb.transform.position } } });
							support.gameObject.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { otherCollider = mine, point = rb.transform.position } } });
						}
					}
					else
					{
						rb.transform.position += new Vector3(0, dy, 0);
						rb.velocity = new Vector3(0, v, 0);
						rb.restingOn = null;
					}
				}
				if (!hasBox) continue;
				Bounds now = mine.bounds;
				foreach (Collider t in all.Where(c => c.isTrigger && c.gameObject != rb.gameObject))
				{
					Bounds o = t.bounds;
					bool inside = Overlap(now.min.x, now.max.x, o.min.x, o.max.x) && Overlap(now.min.y, now.max.y, o.min.y, o.max.y) && Overlap(now.min.z, now.max.z, o.min.z, o.max.z);
					if (inside && !rb.triggers.Contains(t))
					{
						rb.triggers.Add(t);
						t.gameObject.SendMessage("OnTriggerEnter", mine);
						rb.gameObject.SendMessage("OnTriggerEnter", t);
					}
					else if (!inside) rb.triggers.Remove(t);
				}
			}
		}
	}
}
