// Stand-in for UnityEngine's physics: colliders (box, sphere, character controller), Physics.Raycast
// against the active colliders of the scene, LayerMask, Rigidbody, and the Collision and ContactPoint
// that the host builds to hand to OnCollisionEnter/OnCollisionStay. No simulation runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;

		internal bool Live { get { return !destroyed && go != null && !go.destroyed && go.activeInHierarchy; } }

		/// <summary>Where a ray (direction of length 1) first enters this collider: the distance along the ray.
		/// A ray that starts inside does not hit, as in Unity.</summary>
		internal virtual bool Cast(Vector3 origin, Vector3 direction, out float distance)
		{
			distance = 0f;
			return false;
		}

		// The transform's scale in the world: its own scale times its parents'.
		internal static Vector3 LossyScale(Transform t)
		{
			var s = t.localScale;
			for (var p = t.parent; p != null; p = p.parent) s = Vector3.Scale(p.localScale, s);
			return s;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool Cast(Vector3 origin, Vector3 direction, out float distance)
		{
			distance = 0f;
			var t = transform;
			var s = LossyScale(t);
			var rot = t.rotation;
			var inv = Quaternion.Inverse(rot);
			// The ray in the box's own space; the ray parameter stays a world distance.
			var o = Divide(inv * (origin - t.position), s);
			var d = Divide(inv * direction, s);
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z };
			float[] lo = { center.x - Math.Abs(size.x) / 2, center.y - Math.Abs(size.y) / 2, center.z - Math.Abs(size.z) / 2 };
			float[] hi = { center.x + Math.Abs(size.x) / 2, center.y + Math.Abs(size.y) / 2, center.z + Math.Abs(size.z) / 2 };
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dd[i]) < 1e-12f)
				{
					if (oo[i] < lo[i] || oo[i] > hi[i]) return false;
					continue;
				}
				float a = (lo[i] - oo[i]) / dd[i], b = (hi[i] - oo[i]) / dd[i];
				if (a > b) { var x = a; a = b; b = x; }
				if (a > enter) { enter = a; axis = i; }
				if (b < exit) exit = b;
				if (enter > exit) return false;
			}
			if (axis < 0 || exit < 0f || enter < -1e-4f) return false;
			distance = Math.Max(enter, 0f);
			return true;
		}

		static Vector3 Divide(Vector3 v, Vector3 s) { return new Vector3(v.x / Safe(s.x), v.y / Safe(s.y), v.z / Safe(s.z)); }
		static float Safe(float f) { return Math.Abs(f) < 1e-6f ? (f < 0 ? -1e-6f : 1e-6f) : f; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool Cast(Vector3 origin, Vector3 direction, out float distance)
		{
			distance = 0f;
			var s = LossyScale(transform);
			float r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			var c = transform.TransformPoint(center);
			var m = origin - c;
			float b = Vector3.Dot(m, direction), k = Vector3.Dot(m, m) - r * r;
			float disc = b * b - k;
			if (disc < 0f) return false;
			float t = -b - (float)Math.Sqrt(disc);
			if (t < -1e-4f) return false;
			distance = Math.Max(t, 0f);
			return true;
		}
	}

	[Flags]
	public enum CollisionFlags { None = 0, Below = 4 }

	/// <summary>Moves its transform as told; a downward move stops on the first collider below (not itself, not a
	/// trigger), which puts the controller's position on that hit point and reports CollisionFlags.Below.</summary>
	public class CharacterController : Collider
	{
		const float skin = 0.001f;

		public CollisionFlags Move(Vector3 motion)
		{
			var flags = CollisionFlags.None;
			var from = transform.position;
			var to = from + motion;
			if (motion.y < 0f)
			{
				var start = new Vector3(to.x, from.y + skin, to.z);
				if (Physics.Cast(start, Vector3.down, out var hit, -motion.y + skin, Physics.AllLayers, this, false))
				{
					to = hit.point;
					flags |= CollisionFlags.Below;
				}
			}
			transform.position = to;
			return flags;
		}
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}

	/// <summary>What OnCollisionEnter/OnCollisionStay receive: the other collider, its object and the contacts.
	/// The host makes one with a constructor.</summary>
	public class Collision
	{
		GameObject other;
		public Collider collider { get; set; }
		public GameObject gameObject { get { return other != null ? other : collider != null ? collider.gameObject : null; } }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];

		public Collision(Collider collider, params ContactPoint[] contacts)
		{
			this.collider = collider;
			this.contacts = contacts ?? new ContactPoint[0];
		}
		public Collision(GameObject gameObject, params ContactPoint[] contacts)
		{
			other = gameObject;
			collider = gameObject != null ? gameObject.GetComponent<Collider>() : null;
			this.contacts = contacts ?? new ContactPoint[0];
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }

		public ContactPoint(Vector3 point, Vector3 normal) : this() { this.point = point; this.normal = normal; }
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;
		public Vector3 point { get; set; }
		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
	}

	/// <summary>A set of layers: bit (1 &lt;&lt; layer) stands for GameObject.layer == layer.</summary>
	public struct LayerMask
	{
		int mask;
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int v) { return new LayerMask { mask = v }; }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(ray.origin, ray.direction, out hitInfo, distance, layerMask, null, true);
		}

		/// <summary>The nearest hit within distance among the active, enabled colliders on the mask's layers.</summary>
		internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask, Collider ignore, bool triggers)
		{
			hitInfo = default(RaycastHit);
			var dir = direction.normalized;
			if (dir.sqrMagnitude == 0f || distance < 0f) return false;
			float best = float.PositiveInfinity;
			foreach (var g in Host.Objects())
			{
				if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (var c in g.components.OfType<Collider>().ToList())
				{
					if (!c.Live || ReferenceEquals(c, ignore) || (!triggers && c.isTrigger)) continue;
					if (!c.Cast(origin, dir, out var d) || d > distance || d >= best) continue;
					best = d;
					hitInfo = new RaycastHit { hitCollider = c, point = origin + dir * d };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
