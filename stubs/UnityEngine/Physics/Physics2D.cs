// Stand-in for Unity's Physics2D: gravity, ignored pairs and layers, ray casts, and the plain fixed step (move bodies, contact messages, push-out).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Physics2D
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		const float Slop = 1e-5f;

		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		static readonly HashSet<Pair> ignored = new HashSet<Pair>();
		static readonly HashSet<int> ignoredLayers = new HashSet<int>(); // layer1 * 32 + layer2, both ways
		static Dictionary<Pair, bool> touching = new Dictionary<Pair, bool>(); // value: a trigger pair

		struct Pair : IEquatable<Pair>
		{
			public readonly Collider2D a, b;
			public Pair(Collider2D a, Collider2D b) { this.a = a; this.b = b; }
			public bool Equals(Pair o)
			{
				return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a);
			}
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}

		public static void IgnoreCollision(Collider2D a, Collider2D b) { IgnoreCollision(a, b, true); }

		// As in Unity, a missing or destroyed collider is refused.
		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
		{
			if (a == null || b == null) throw new ArgumentNullException(a == null ? "collider1" : "collider2");
			if (ignore) ignored.Add(new Pair(a, b));
			else ignored.Remove(new Pair(a, b));
		}

		// The layer collision matrix: pairs on ignored layers get no messages and no push.
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			foreach (int key in new[] { layer1 * 32 + layer2, layer2 * 32 + layer1 })
				if (ignore) ignoredLayers.Add(key);
				else ignoredLayers.Remove(key);
		}

		static bool Ignored(Collider2D a, Collider2D b)
		{
			return ignored.Contains(new Pair(a, b)) || ignoredLayers.Contains(a.gameObject.layer * 32 + b.gameObject.layer);
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			return RaycastAll(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
		}

		// A zero direction finds the colliders overlapping the origin.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 d = direction.sqrMagnitude > 0f ? direction.normalized : Vector2.zero;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Colliders())
			{
				float t;
				Vector2 n;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Cast(origin, d, distance, out t, out n))
					hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, normal = n, distance = t });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		internal static void ResetWorld()
		{
			gravity = new Vector2(0f, -9.81f);
			ignored.Clear();
			ignoredLayers.Clear();
			touching.Clear();
			Screen.Reset();
		}

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) Move(body, dt);

			Collider2D[] all = Colliders();
			Rigidbody2D[] bodies = new Rigidbody2D[all.Length];
			Vector2[] min = new Vector2[all.Length], max = new Vector2[all.Length];
			for (int i = 0; i < all.Length; i++)
			{
				bodies[i] = all[i].attachedRigidbody;
				all[i].Aabb(out min[i], out max[i]);
			}
			Dictionary<Pair, bool> now = new Dictionary<Pair, bool>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					if (ReferenceEquals(bodies[i], bodies[j])) continue; // both body-less, or one body
					Pair p = new Pair(all[i], all[j]);
					if (Ignored(all[i], all[j]) || !Overlap(min[i], max[i], min[j], max[j]) || !EdgeTouches(all[i], all[j])) continue;
					now[p] = all[i].isTrigger || all[j].isTrigger;
				}

			// As in Unity 5 before 5.6, a pair ended by disabling one of its colliders sends no Exit.
			bool trigger;
			foreach (KeyValuePair<Pair, bool> kv in touching)
				if ((!now.TryGetValue(kv.Key, out trigger) || trigger != kv.Value) && !Disabled(kv.Key.a) && !Disabled(kv.Key.b)) Report(kv.Key, kv.Value, "Exit");
			foreach (KeyValuePair<Pair, bool> kv in now)
			{
				bool stay = touching.TryGetValue(kv.Key, out trigger) && trigger == kv.Value;
				Report(kv.Key, kv.Value, stay ? "Stay" : "Enter");
			}
			touching = now;

			PushOut(all);
		}

		static Collider2D[] Colliders()
		{
			return Object.FindObjectsOfType<Collider2D>().Where(Live).ToArray();
		}

		static bool Live(Collider2D c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		static bool Disabled(Collider2D c)
		{
			return c != null && !c.enabled;
		}

		static bool Overlap(Vector2 amin, Vector2 amax, Vector2 bmin, Vector2 bmax)
		{
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y;
		}

		// Each body moves on its own: dynamic bodies below this one keep their world place, as in Unity.
		static void Move(Rigidbody2D body, float dt)
		{
			var held = body.GetComponentsInChildren<Rigidbody2D>().Where(b => b != body && !b.isKinematic).Select(b => (b, b.position)).ToArray();
			if (body.hasMove) body.position = body.movePosition;
			if (body.hasTurn) body.rotation = body.moveRotation;
			body.hasMove = body.hasTurn = false;
			if (!body.isKinematic && !body.IsSleeping())
			{
				body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
				body.position += body.velocity * dt;
				if (body.angularVelocity != 0f) body.rotation += body.angularVelocity * dt;
			}
			body.force = Vector2.zero;
			foreach ((Rigidbody2D b, Vector2 p) in held) b.position = p;
		}

		static void Report(Pair p, bool trigger, string phase)
		{
			Tell(p.a, p.b, trigger, phase);
			Tell(p.b, p.a, trigger, phase);
		}

		// Sends the message to self's object and, when it differs, to its attached body's object.
		static void Tell(Collider2D self, Collider2D other, bool trigger, string phase)
		{
			if (self == null || !self.gameObject.activeInHierarchy) return;
			object arg = trigger ? (object)other : Hit(self, other, phase == "Exit");
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
			GameObject go = self.gameObject;
			Engine.Send(go, message, arg);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != go) Engine.Send(body.gameObject, message, arg);
		}

		// The collision as self sees it: one contact at the centre of the overlap (with an edge, the edge's point
		// nearest the other's centre), its normal pointing out of other.
		static Collision2D Hit(Collider2D self, Collider2D other, bool exit)
		{
			Collision2D c = new Collision2D { collider = other, contacts = new ContactPoint2D[0] };
			if (other == null) return c;
			c.rigidbody = other.attachedRigidbody;
			if (exit) return c;
			Vector2 amin, amax, bmin, bmax;
			self.Aabb(out amin, out amax);
			other.Aabb(out bmin, out bmax);
			Vector2 lo = new Vector2(Math.Max(amin.x, bmin.x), Math.Max(amin.y, bmin.y));
			Vector2 hi = new Vector2(Math.Min(amax.x, bmax.x), Math.Min(amax.y, bmax.y));
			Vector2 ca = (amin + amax) / 2f, cb = (bmin + bmax) / 2f;
			Vector2 normal = hi.x - lo.x < hi.y - lo.y
				? new Vector2(ca.x >= cb.x ? 1f : -1f, 0f)
				: new Vector2(0f, ca.y >= cb.y ? 1f : -1f);
			Vector2 point = (lo + hi) / 2f;
			EdgeCollider2D edge = other as EdgeCollider2D ?? self as EdgeCollider2D;
			if (edge != null && !(self is EdgeCollider2D && other is EdgeCollider2D))
			{
				point = Nearest(edge.WorldPoints(), edge == other ? ca : cb);
				Vector2 away = edge == other ? ca - point : point - cb;
				if (away.sqrMagnitude > 0f) normal = away.normalized;
			}
			c.contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = self } };
			c.relativeVelocity = Velocity(other) - Velocity(self);
			return c;
		}

		static Vector2 Nearest(Vector2[] w, Vector2 c)
		{
			Vector2 best = w[0];
			for (int i = 0; i + 1 < w.Length; i++)
			{
				Vector2 seg = w[i + 1] - w[i];
				float k = seg.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(c - w[i], seg) / seg.sqrMagnitude) : 0f;
				Vector2 at = w[i] + seg * k;
				if ((c - at).sqrMagnitude < (c - best).sqrMagnitude) best = at;
			}
			return best;
		}

		static Vector2 Velocity(Collider2D c)
		{
			Rigidbody2D body = c.attachedRigidbody;
			return body != null ? body.velocity : Vector2.zero;
		}

		// Dynamic bodies leave solid colliders that have no body or a kinematic one, largest overlap first.
		static void PushOut(Collider2D[] all)
		{
			foreach (Collider2D a in all)
			{
				Rigidbody2D body = a.attachedRigidbody;
				if (!Live(a) || a.isTrigger || body == null || body.isKinematic || body.IsSleeping()) continue;
				Vector2 amin, amax, bmin, bmax;
				a.Aabb(out amin, out amax);
				List<KeyValuePair<Collider2D, float>> solids = new List<KeyValuePair<Collider2D, float>>();
				foreach (Collider2D b in all)
				{
					if (b == a || !Live(b) || b.isTrigger || Ignored(a, b)) continue;
					Rigidbody2D other = b.attachedRigidbody;
					if (other != null && !other.isKinematic) continue;
					b.Aabb(out bmin, out bmax);
					if (!Overlap(amin, amax, bmin, bmax)) continue;
					float area = (Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x)) * (Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y));
					solids.Add(new KeyValuePair<Collider2D, float>(b, area));
				}
				foreach (KeyValuePair<Collider2D, float> s in solids.OrderByDescending(s => s.Value))
				{
					if (s.Key is EdgeCollider2D) PushFromEdge(a, body, (EdgeCollider2D)s.Key);
					else PushFromBox(a, body, s.Key);
				}
			}
		}

		static void PushFromBox(Collider2D a, Rigidbody2D body, Collider2D b)
		{
			Vector2 amin, amax, bmin, bmax;
			a.Aabb(out amin, out amax);
			b.Aabb(out bmin, out bmax);
			if (!Overlap(amin, amax, bmin, bmax)) return;
			float left = amax.x - bmin.x, right = bmax.x - amin.x, down = amax.y - bmin.y, up = bmax.y - amin.y;
			float dx = left < right ? -left : right, dy = down < up ? -down : up;
			Vector2 push = Math.Abs(dx) < Math.Abs(dy) ? new Vector2(dx, 0f) : new Vector2(0f, dy);
			if (push.magnitude > Slop) Push(body, push.normalized, push.magnitude);
		}

		// Each segment that the collider reaches pushes it out.
		static void PushFromEdge(Collider2D a, Rigidbody2D body, EdgeCollider2D e)
		{
			Vector2[] w = e.WorldPoints();
			Vector2 n;
			float depth;
			for (int i = 0; i + 1 < w.Length; i++)
				if (SegmentDepth(a, w[i], w[i + 1], out n, out depth) && depth > Slop) Push(body, n, depth);
		}

		// A pair with an edge touches where a segment meets the other collider (two edges: by their bounds).
		static bool EdgeTouches(Collider2D a, Collider2D b)
		{
			EdgeCollider2D e = a as EdgeCollider2D ?? b as EdgeCollider2D;
			Collider2D o = e == a ? b : a;
			if (e == null || o is EdgeCollider2D) return true;
			Vector2[] w = e.WorldPoints();
			Vector2 n;
			float depth;
			for (int i = 0; i + 1 < w.Length; i++)
				if (SegmentDepth(o, w[i], w[i + 1], out n, out depth)) return true;
			return false;
		}

		// How far a box (its bounds) or a circle reaches into the segment p-q, and the way out: the segment's
		// normal on the side facing up (for an upright one, facing the collider), or for a circle past an end,
		// away from that end. False when they do not touch.
		static bool SegmentDepth(Collider2D a, Vector2 p, Vector2 q, out Vector2 n, out float depth)
		{
			Vector2 amin, amax;
			a.Aabb(out amin, out amax);
			Vector2 c = (amin + amax) / 2f, h = (amax - amin) / 2f, seg = q - p;
			n = Vector2.zero;
			depth = 0f;
			float len = seg.magnitude;
			if (len < Slop) return false;
			Vector2 t = seg / len;
			n = new Vector2(-t.y, t.x);
			if (n.y < 0f || n.y == 0f && Vector2.Dot(n, c - p) < 0f) n = -n;
			float s = Vector2.Dot(c - p, t), d = Vector2.Dot(c - p, n), r;
			if (a is CircleCollider2D)
			{
				r = h.x;
				if (s < 0f || s > len)
				{
					Vector2 off = c - (s < 0f ? p : q);
					float dist = off.magnitude;
					if (dist > r || dist < Slop) return false;
					n = off / dist;
					depth = r - dist;
					return true;
				}
			}
			else
			{
				r = Math.Abs(n.x) * h.x + Math.Abs(n.y) * h.y;
				if (!Overlap(amin, amax, new Vector2(Math.Min(p.x, q.x), Math.Min(p.y, q.y)), new Vector2(Math.Max(p.x, q.x), Math.Max(p.y, q.y)))) return false;
			}
			if (d < -r || d > r) return false;
			depth = r - d;
			return true;
		}

		// Moves the body by depth along n and stops its motion into the surface.
		static void Push(Rigidbody2D body, Vector2 n, float depth)
		{
			body.position += n * depth;
			float into = Vector2.Dot(body.velocity, n);
			if (into < 0f) body.velocity -= n * into;
		}
	}
}
