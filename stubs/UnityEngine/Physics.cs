// Plain stand-in for the Unity engine's 2D physics (a host program, not rebuilt): bodies move by
// their velocity, and overlapping colliders get enter and exit messages. No collision response.
// Written for this project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float gravityScale = 1f;
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		protected Vector3 Center { get { return transform.position + Vector3.Scale(offset, transform.lossyScale); } }

		public abstract Bounds bounds { get; }

		public virtual bool OverlapPoint(Vector2 point) { return bounds.Contains(point); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		public override Bounds bounds
		{
			get
			{
				var s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(Center, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		float WorldRadius { get { return radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y)); } }

		public override Bounds bounds { get { return new Bounds(Center, new Vector3(WorldRadius * 2, WorldRadius * 2, 0)); } }

		public override bool OverlapPoint(Vector2 point) { return Vector3.Distance(point, new Vector3(Center.x, Center.y, 0)) <= WorldRadius; }
	}

	public class PolygonCollider2D : Collider2D
	{
		readonly List<Vector2[]> paths = new List<Vector2[]>();

		public int pathCount { get { return paths.Count; } }
		public Vector2[] GetPath(int index) { return paths[index]; }
		public void SetPath(int index, Vector2[] points)
		{
			while (paths.Count <= index) paths.Add(new Vector2[0]);
			paths[index] = points;
		}

		Vector2 World(Vector2 p)
		{
			var s = transform.lossyScale;
			return new Vector2(Center.x + p.x * s.x, Center.y + p.y * s.y);
		}

		public override Bounds bounds
		{
			get
			{
				var pts = paths.SelectMany(p => p).Select(World).ToList();
				if (pts.Count == 0) return new Bounds(Center, Vector3.zero);
				float minX = pts.Min(p => p.x), maxX = pts.Max(p => p.x), minY = pts.Min(p => p.y), maxY = pts.Max(p => p.y);
				return new Bounds(new Vector3((minX + maxX) / 2, (minY + maxY) / 2, 0), new Vector3(maxX - minX, maxY - minY, 0));
			}
		}

		public override bool OverlapPoint(Vector2 point)
		{
			foreach (var path in paths)
			{
				bool inside = false;
				for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
				{
					Vector2 a = World(path[i]), b = World(path[j]);
					if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
						inside = !inside;
				}
				if (inside) return true;
			}
			return false;
		}
	}

	public class Collision2D
	{
		public Collider2D collider;
		public Collider2D otherCollider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
	}

	public static class Physics2D
	{
		static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

		internal static void Reset() { contacts = new Dictionary<(Collider2D, Collider2D), bool>(); }

		static bool Live(Collider2D c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

		internal static void Step(float dt)
		{
			// Gravity, gravityScale and isKinematic are ignored here, so a body moves only by its
			// velocity, where Unity adds gravity to dynamic bodies.
			foreach (var body in Host.LiveComponents().OfType<Rigidbody2D>().ToList())
				if (body.gameObject.activeInHierarchy && body.velocity != Vector2.zero)
					body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);

			var colliders = Host.LiveComponents().OfType<Collider2D>().Where(Live).ToList();
			var now = new Dictionary<(Collider2D, Collider2D), bool>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == null && rb == null) continue;
					if (ra != null && ra == rb) continue;
					// Each collider is tested here by its axis-aligned bounds, so circles and
					// polygons touch as boxes, unlike Unity, which uses the true shapes.
					if (a.bounds.Intersects(b.bounds)) now[(a, b)] = a.isTrigger || b.isTrigger;
				}
			}
			foreach (var pair in contacts.Keys.ToList())
			{
				if (now.ContainsKey(pair)) continue;
				Send(pair.Item1, pair.Item2, contacts[pair], "Exit");
			}
			foreach (var pair in now.Keys)
			{
				if (contacts.ContainsKey(pair)) continue;
				Send(pair.Item1, pair.Item2, now[pair], "Enter");
			}
			contacts = now;
		}

		static void Send(Collider2D a, Collider2D b, bool trigger, string phase)
		{
			Deliver(a, b, trigger, phase);
			Deliver(b, a, trigger, phase);
		}

		static void Deliver(Collider2D self, Collider2D other, bool trigger, string phase)
		{
			if (self.destroyed || self.gameObject.destroyed) return;
			object arg = trigger ? (object)other : new Collision2D { collider = other, otherCollider = self };
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
			// Only the collider's own object gets the message here, where Unity also sends it to
			// the object holding the attached Rigidbody2D.
			foreach (var c in self.gameObject.components.ToList())
				if (!c.destroyed && c is MonoBehaviour) Host.Send(c, message, arg);
		}
	}
}
