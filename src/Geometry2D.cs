/*
 * Plane geometry on segments: the distance from a point to a segment, and whether a point lies on
 * a segment.
 */
using UnityEngine;

public static class Geometry2D {
	const float EPS = 1e-4f;

	public class Line {
		public Vector2 start;
		public Vector2 end;

		public Line(Vector2 start, Vector2 end) {
			this.start = start;
			this.end = end;
		}
	}

	// Distance to the segment's nearest point: the foot of the perpendicular, or an end when the
	// foot falls outside.
	public static float DistanceSP(Line line, Vector2 point) {
		Vector2 dir = line.end - line.start;
		float t = Mathf.Clamp01(Vector2.Dot(point - line.start, dir) / dir.sqrMagnitude);
		return (line.start + dir * t - point).magnitude;
	}

	// On the segment (ends included) when going through the point is no longer than the segment.
	public static bool IntersectSP(Line line, Vector2 point) {
		float detour = (line.start - point).magnitude + (line.end - point).magnitude;
		return detour - (line.end - line.start).magnitude < EPS;
	}
}
