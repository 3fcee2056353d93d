/*
 * Wraps an EdgeCollider2D and answers questions about its polyline: cumulative and total path
 * length, the path position of a point projected onto its nearest segment, the world point at a
 * given path length, ground contact and segment slope. Points are kept in the collider's offset
 * space and converted to world space by adding only the GameObject's position, never rotation or
 * scale. A nested checker keeps a copy of the last point array so callers can ask whether the
 * shape changed since their previous check.
 */
using UnityEngine;

/// <summary>
/// EdgeCollider2Dから便利なものをとる
/// </summary>
public class Test2I_EdgeColliderGetter
{
	/// <summary>
	/// Start value for the minimum-distance search in GetLengthFromEdge.
	/// </summary>
	const float INF = 1e+9f;

	EdgeCollider2D edgeCollider2D;
	/// <summary>
	/// Only this transform's position is used, to shift between world points and the collider's
	/// point offsets.
	/// </summary>
	Transform parentTransform;

	public Test2I_EdgeColliderGetter(EdgeCollider2D edgeCollider2D)
	{
		this.edgeCollider2D = edgeCollider2D;
		parentTransform = edgeCollider2D.gameObject.transform;
	}
	
	
	ArrayDiffChecker arrayDiffChecker = new ArrayDiffChecker();
	
	/// <summary>
	/// EdgeColliderの情報が変わったか
	/// </summary>
	public bool HasDiff() {
		// The first call always returns true; later calls return true when the point count or any
		// point differs from the previous call.
		return arrayDiffChecker.HasDiff(edgeCollider2D.points);
	}


	public Vector2[] GetPoints_Related() {
		// These points are offsets from parentTransform's position, and every length and search
		// method here works in that space.
		return edgeCollider2D.points;
	}


	/// <summary>
	/// LineRendererの線をEdgeColliderの線に合わせる
	/// 注) LineRendererの位置はそのままでEdgeColliderと同じ形にする
	/// </summary>
	public void SetLineRenderer(LineRenderer lineRenderer, float z) {
		// LineRenderer positions are world space, so each offset gets the parent position added in
		// x and y, with the given z.
		lineRenderer.SetVertexCount(edgeCollider2D.points.Length);
		for (int i = 0; i < edgeCollider2D.points.Length; ++i) {
			var offset = edgeCollider2D.points[i];
			var parentOffset = parentTransform.position;
			var position = new Vector3(offset.x + parentOffset.x, offset.y + parentOffset.y, z);
			lineRenderer.SetPosition(i, position);
		}
	}

	/// <summary>
	/// LineDrawerの線をEdgeColliderの線に合わせる
	/// 注) LineDrawerの位置はそのままでEdgeColliderと同じ形にする
	/// </summary>
	public void SetLineDrawer(Library.EditablePolygon2D.LineDrawer lineDrawer, float z) {
		// Unlike SetLineRenderer, no parent offset is added, and z is dropped by the cast to
		// Vector2.
		lineDrawer.SetVertexCount(edgeCollider2D.points.Length);
		for (int i = 0; i < edgeCollider2D.points.Length; ++i) {
			var offset = edgeCollider2D.points[i];
			var position = new Vector3(offset.x, offset.y, z);
			lineDrawer.SetPosition(i, (Vector2)position);
		}
	}

	/// <summary>
	/// 点が辺からどの程度の距離だけ離れているのかの長さで返す。
	/// 辺を一時関数として考え、その一時関数上の座標で扱うことで距離を定義する。
	/// つまり、点から辺に垂線を引いた時、水平方向に離れている距離のこと
	/// </summary>
	public float GetLengthFromEdge (Vector2 point, string debugCode = "")
	{
		bool debug = debugCode != string.Empty;

		Vector2 pointRelated = point - new Vector2(parentTransform.position.x, parentTransform.position.y);
		Vector2[] lines = GetPoints_Related();
		int mini = -1;
		float mind = INF;
		// Picks the segment with the smallest DistanceSP; on equal distances the earlier segment
		// wins because the test is strict.
		for (int i = 0; i < lines.Length - 1; ++i) {
			float d = Geometry2D.DistanceSP(new Geometry2D.Line(lines[i], lines[i + 1]), pointRelated);
			bool intersecting = Geometry2D.IntersectSP(new Geometry2D.Line(lines[i], lines[i + 1]), pointRelated);

			if (d < mind) {
				mind = d;
				mini = i;
			}
		}

		float s = GetLengthSum(mini);
		// Signed projection onto the nearest segment's direction, not clamped to it. Example:
		// points (0,0),(4,0),(4,3), mini 1, relative point (5,1): s is 4, (1,1) projected on (0,1)
		// is 1, result 5.
		float lengthFromEdge = Vector2.Dot(pointRelated - lines[mini], (lines[mini + 1] - lines[mini]).normalized);
		return s + lengthFromEdge;
	}


	/// <summary>
	/// 最後の点までの長さの合計
	/// </summary>
	public float GetAllLength() {
		var lines = GetPoints_Related();
		// Passing the last index sums every segment.
		return GetLengthSum(lines.Length - 1);
	}

	/// <summary>
	/// 最初から指定の点まで(指定の点まで含まず)の長さの合計
	/// </summary>
	public float GetLengthSum(int index) {
		var lines = GetPoints_Related();
		float sum = 0;
		// Index 0 gives 0; index n-1 gives the full path length.
		for (int i = 0; i < index; ++i) {
			sum += (lines[i + 1] - lines[i]).magnitude;
		}
		return sum;
	}

	public Vector2 GetPoint(float lengthFromEdge) {
		var lines = GetPoints_Related();
		float fromLength = 0;
		for (int i = 0; i < lines.Length - 1; ++i) {
			float l = (lines[i + 1] - lines[i]).magnitude;
			// Example: segment lengths 4 and 3, request 5: the first fails (4 < 5), the second
			// holds (7 >= 5), and the point lies 1 unit along it.
			if (fromLength + l >= lengthFromEdge) {
				float apart = lengthFromEdge - fromLength;
				Vector2 p = lines[i] + (lines[i + 1] - lines[i]).normalized * apart;
				return new Vector3(p.x, p.y, 0) + parentTransform.position;
			}
			fromLength += l;
		}
		// Lengths past the total clamp to the last point; a negative length passes the first test
		// and lands before the first point.
		return (Vector2)parentTransform.position + lines[lines.Length - 1];
	}

	public bool IsGrounded(Vector2 point) {
		var lines = GetPoints_Related();
		Vector2 pointRelated = point - new Vector2(parentTransform.position.x, parentTransform.position.y);
		// Grounded means within 2 units of any segment in offset space.
		float limitDist = 2;
		for (int i = 0; i < lines.Length - 1; ++i) {
			float d = Geometry2D.DistanceSP(new Geometry2D.Line(lines[i], lines[i + 1]), pointRelated);
			if (d < limitDist)
				return true;
		}
		return false;
	}

	public float GetSlopeAcceleration(Vector2 position) {
		var lines = GetPoints_Related();
		float lengthFromEdge = GetLengthFromEdge(position);
		float fromLength = 0;
		for (int i = 0; i < lines.Length - 1; ++i) {
			Vector2 line = lines[i + 1] - lines[i];
			if (lengthFromEdge <= fromLength + line.magnitude) {
				// Rise over run of the segment holding the position's path length; 0 is returned
				// when that length lies past every segment.
				return line.y / line.x;
			}
			fromLength += line.magnitude;
		}
		return 0;
	}

	/// <summary>
	/// 指定の長さが、辺の始点終点の間にあるかを判定
	/// true: 始点終点の間にある
	/// false 始点終点と重なっている、または外にある
	/// </summary>
	public bool IsLengthOn(float length, float EPS = 1e-5f) {
		// Both bounds are strict, so lengths within EPS of either end count as off.
		return EPS < length && length < GetAllLength() - EPS;
	}

	class ArrayDiffChecker
	{
		bool once = false;
		Vector2[] memo;

		public bool HasDiff(Vector2[] points) {
			bool ret = false;
			// 1回もデータを渡されていなければ、それはデータが変わったように思わせる
			if (!once) {
				ret = true;
			}
			if (memo == null || memo.Length != points.Length) {
				ret = true;
			}
			else {
				for (int i = 0;i < points.Length;++ i) {
					if (memo[i] != points[i]) {
						ret = true;
					}
				}
			}

			if (ret) {
				// Copied element by element, so memo doesn't share the caller's array.
				memo = new Vector2[points.Length];
				for (int i = 0;i < points.Length;++ i)
					memo[i] = points[i];
			}


			once = true;
			return ret;
		}
	}
}
