/*
 * Wraps a Test2I_EdgeColliderGetter built in Start from this object's EdgeCollider2D and forwards
 * position, grounding, slope and length queries to it, so none of the public methods can be used
 * before Start has run.
 */
using UnityEngine;
using Library;

public class Test2_CoasterController : MonoBehaviour {
	
	const float INF = 1e9f;
	const float EPS = 0.00001f;

	private Test2I_EdgeColliderGetter edgeColliderGetter;

	void Start () {
		edgeColliderGetter = new Test2I_EdgeColliderGetter(GetComponent<EdgeCollider2D>());
	}

	//全体を0～1のlengthにした時の長さを取得
	public float GetLength(Vector2 _position) {
		return edgeColliderGetter.GetLengthFromEdge(_position);
	}

	public Vector3 GetPosition(float length) {
		return edgeColliderGetter.GetPoint(length);
	}


	public bool IsGrounded(Vector2 _position) {
		return edgeColliderGetter.IsGrounded(_position);
	}

	//get
	public float GetSlopeAcceleration(Vector2 position) {
		return edgeColliderGetter.GetSlopeAcceleration(position);
	}

	//if length on
	public bool IsLengthOn(float length) {
		// EPS is the tolerance given to the getter's length check.
		return edgeColliderGetter.IsLengthOn(length, EPS);
	}
}
