// Stand-in for UnityEngine's physics: colliders (box, sphere, character controller), Physics.Raycast
// against the active colliders of the scene, LayerMask, Rigidbody, and the contacts of the fixed step:
// colliders that overlap, one of them on an object with a Rigidbody or a CharacterController, get
// OnTriggerEnter/Stay/Exit (with the other's collider) or OnCollisionEnter/Stay/Exit (with a Collision).
// No forces, no motion, no layer matrix.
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

		/// <summary>The shape's middle in the world, and a distance from it that holds the whole shape.</summary>
		internal virtual Vector3 Middle { get { return transform.position; } }
		internal virtual float Reach { get { return 0f; } }

		/// <summary>The point of the shape (on it or inside) nearest to p, in the world.</summary>
		internal virtual Vector3 ClosestPoint(Vector3 p) { return Middle; }

		internal static Vector3 Ball(Vector3 c, float r, Vector3 p) { var d = p - c; return d.magnitude <= r ? p : c + d.normalized * r; }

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

		internal override Vector3 Middle { get { return transform.TransformPoint(center); } }
		internal override float Reach { get { return Vector3.Scale(size, LossyScale(transform)).magnitude / 2; } }

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			var o = Divide(Quaternion.Inverse(transform.rotation) * (p - transform.position), LossyScale(transform));
			var h = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) / 2;
			return transform.TransformPoint(new Vector3(Mathf.Clamp(o.x, center.x - h.x, center.x + h.x),
				Mathf.Clamp(o.y, center.y - h.y, center.y + h.y), Mathf.Clamp(o.z, center.z - h.z, center.z + h.z)));
		}

		static Vector3 Divide(Vector3 v, Vector3 s) { return new Vector3(v.x / Safe(s.x), v.y / Safe(s.y), v.z / Safe(s.z)); }
		static float Safe(float f) { return Math.Abs(f) < 1e-6f ? (f < 0 ? -1e-6f : 1e-6f) : f; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Vector3 Middle { get { return transform.TransformPoint(center); } }
		internal override float Reach
		{
			get { var s = LossyScale(transform); return Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
		internal override Vector3 ClosestPoint(Vector3 p) { return Ball(Middle, Reach, p); }

		internal override bool Cast(Vector3 origin, Vector3 direction, out float distance)
		{
			distance = 0f;
			float r = Reach;
			var m = origin - Middle;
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
	/// trigger), which puts the controller's position on that hit point and reports CollisionFlags.Below. Its shape
	/// is Unity's default upright capsule around the position: radius 0.5, height 2.</summary>
	public class CharacterController : Collider
	{
		const float skin = 0.001f;

		float Radius { get { var s = LossyScale(transform); return 0.5f * Math.Max(Math.Abs(s.x), Math.Abs(s.z)); } }
		internal override float Reach { get { return Math.Max(Math.Abs(LossyScale(transform).y), Radius); } }
		internal override Vector3 ClosestPoint(Vector3 p)
		{
			float half = Reach - Radius;
			return Ball(Middle + Vector3.up * Mathf.Clamp(p.y - Middle.y, -half, half), Radius, p);
		}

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

	/// <summary>What OnCollisionEnter/Stay/Exit receive: the other collider, its object and the contacts (one, none
	/// on Exit).</summary>
	public class Collision
	{
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public ContactPoint[] contacts { get; private set; }

		internal Collision(Collider collider, ContactPoint[] contacts) { this.collider = collider; this.contacts = contacts; }
	}

	/// <summary>A point where two colliders touch, and the normal pointing from the other collider to this one.</summary>
	public struct ContactPoint
	{
		public Vector3 point { get; private set; }
		public Vector3 normal { get; private set; }

		internal ContactPoint(Vector3 point, Vector3 normal) : this() { this.point = point; this.normal = normal; }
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

		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>The fixed step's contacts, after FixedUpdate: Exit for the pairs that no longer touch, then Enter or
		/// Stay for the pairs that touch, to both objects. As in Unity, a collider destroyed or deactivated while it
		/// touches gives no Exit: its pair is just forgotten.</summary>
		internal static void Contacts()
		{
			var all = Host.Objects().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();
			var body = all.Select(c => c.go.GetComponent<Rigidbody>() != null || c.go.GetComponent<CharacterController>() != null).ToList();
			var now = new List<(Collider a, Collider b, Vector3 point)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if (all[i].go != all[j].go && (body[i] || body[j]) && Overlap(all[i], all[j], out var point)) now.Add((all[i], all[j], point));
			var pairs = new HashSet<(Collider, Collider)>(now.Select(n => (n.a, n.b)));
			foreach (var p in touching.Where(p => !pairs.Contains(p)).ToList())
			{
				touching.Remove(p);
				if (p.Item1.Live && p.Item2.Live) Tell(p.Item1, p.Item2, "Exit", Vector3.zero);
			}
			foreach (var n in now) Tell(n.a, n.b, touching.Add((n.a, n.b)) ? "Enter" : "Stay", n.point);
		}

		// Nearest points taken in turn on two convex shapes meet where the shapes overlap.
		static bool Overlap(Collider a, Collider b, out Vector3 point)
		{
			point = a.Middle;
			if ((point - b.Middle).magnitude > a.Reach + b.Reach) return false;
			for (int i = 0; i < 50; i++)
			{
				var q = b.ClosestPoint(point);
				if ((q - point).sqrMagnitude < 1e-8f) return true;
				var next = a.ClosestPoint(q);
				if ((next - point).sqrMagnitude < 1e-10f) return false;
				point = next;
			}
			return false;
		}

		static void Tell(Collider a, Collider b, string when, Vector3 point)
		{
			Tell(a, b, a.isTrigger || b.isTrigger, when, point);
			Tell(b, a, a.isTrigger || b.isTrigger, when, point);
		}

		// Sent like SendMessage without a required receiver, to a live object only.
		static void Tell(Collider to, Collider other, bool trigger, string when, Vector3 point)
		{
			if (!to.Live) return;
			if (trigger) { Host.Send(to.go, "OnTrigger" + when, other, true, false); return; }
			var n = to.Middle - point;
			if (n.sqrMagnitude < 1e-8f) n = to.Middle - other.Middle;
			var contacts = when == "Exit" ? new ContactPoint[0] : new[] { new ContactPoint(point, n.sqrMagnitude < 1e-8f ? Vector3.up : n.normalized) };
			Host.Send(to.go, "OnCollision" + when, new Collision(other, contacts), true, false);
		}
	}
}
