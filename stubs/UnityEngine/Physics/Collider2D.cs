// Stand-in for Unity's 2D colliders (Collider2D, BoxCollider2D, CircleCollider2D, EdgeCollider2D): world-space bounds and ray tests.
using System;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null) return body;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				Vector2 min, max;
				Aabb(out min, out max);
				Vector2 c = (min + max) / 2f;
				return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(max.x - min.x, max.y - min.y, 0f));
			}
		}

		/// <summary>
		/// Tests the axis-aligned bounds, so a point in a corner of a circle's or rotated box's
		/// bounds counts as inside, while Unity tests the shape itself.
		/// </summary>
		public bool OverlapPoint(Vector2 point)
		{
			Vector2 min, max;
			Aabb(out min, out max);
			return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
		}

		// World-space axis-aligned box of the collider.
		internal virtual void Aabb(out Vector2 min, out Vector2 max)
		{
			min = max = transform.position;
		}

		// Ray (unit or zero direction) against the collider; t is the distance along it.
		internal virtual bool Cast(Vector2 o, Vector2 d, float maxDistance, out float t, out Vector2 normal)
		{
			Vector2 min, max;
			Aabb(out min, out max);
			t = 0f;
			normal = -d;
			float far = maxDistance;
			for (int axis = 0; axis < 2; axis++)
			{
				float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
				float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
				if (Math.Abs(da) < 1e-9f)
				{
					if (oa < lo || oa > hi) return false;
					continue;
				}
				float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > t)
				{
					t = t1;
					normal = axis == 0 ? new Vector2(-Math.Sign(da), 0f) : new Vector2(0f, -Math.Sign(da));
				}
				far = Math.Min(far, t2);
				if (t > far) return false;
			}
			return true;
		}

		internal static void Grow(ref Vector2 min, ref Vector2 max, Vector2 p, bool first)
		{
			if (first) { min = max = p; return; }
			min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
			max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override void Aabb(out Vector2 min, out Vector2 max)
		{
			min = max = Vector2.zero;
			for (int i = 0; i < 4; i++)
			{
				float x = offset.x + (i % 2 == 0 ? -size.x : size.x) / 2f;
				float y = offset.y + (i < 2 ? -size.y : size.y) / 2f;
				Grow(ref min, ref max, transform.TransformPoint(new Vector3(x, y, 0f)), i == 0);
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override void Aabb(out Vector2 min, out Vector2 max)
		{
			Vector2 c = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			min = new Vector2(c.x - r, c.y - r);
			max = new Vector2(c.x + r, c.y + r);
		}
	}

	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		internal Vector2[] WorldPoints()
		{
			Vector2[] w = new Vector2[points.Length];
			for (int i = 0; i < w.Length; i++)
				w[i] = transform.TransformPoint(new Vector3(points[i].x + offset.x, points[i].y + offset.y, 0f));
			return w;
		}

		internal override void Aabb(out Vector2 min, out Vector2 max)
		{
			min = max = transform.position;
			Vector2[] w = WorldPoints();
			for (int i = 0; i < w.Length; i++) Grow(ref min, ref max, w[i], i == 0);
		}

		internal override bool Cast(Vector2 o, Vector2 d, float maxDistance, out float t, out Vector2 normal)
		{
			t = float.PositiveInfinity;
			normal = Vector2.zero;
			Vector2[] w = WorldPoints();
			for (int i = 0; i + 1 < w.Length; i++)
			{
				Vector2 e = w[i + 1] - w[i], po = w[i] - o;
				float denom = Cross(d, e);
				if (Math.Abs(denom) < 1e-9f) continue;
				float ti = Cross(po, e) / denom, s = Cross(po, d) / denom;
				if (s < 0f || s > 1f || ti < 0f || ti > maxDistance || ti >= t) continue;
				t = ti;
				normal = new Vector2(-e.y, e.x).normalized;
				if (Vector2.Dot(normal, d) > 0f) normal = -normal;
			}
			return !float.IsPositiveInfinity(t);
		}

		static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }
	}
}
