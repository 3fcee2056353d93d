/*
 * Stretches, centres and rotates this object so it spans the two top markers, in the editor as
 * well as in play. It uses the distance between the two cell markers to know its own length. A
 * checker keeps the last positions of all four markers and lets the work run only when one has
 * moved by at least 0.0001, so a resting wire only costs the comparisons each frame.
 */
using UnityEngine;

using System;

[ExecuteInEditMode]

/**
 * 電柱ワイヤーの乗れる部分
 * 上につけることを想定
 */
public class Test2_DenchuWireWire : MonoBehaviour {

	public GameObject topPositionA;
	public GameObject topPositionB;
	public GameObject cellPositionA;
	public GameObject cellPositionB;
	public GameObject cellObject;

	public Test2_HitCollider hitCollider;

	public float wireSpeed = 1;

	private UpdateChekcer updateChecker = new UpdateChekcer();

	void Update () {

		UpdateTransform ();
	}

	//ワイヤーの角度を取得
	public float GetDenchuAngle() {
		// The vector runs from B to A, so the angle is in radians in (-π, π] and flips by π if the
		// markers are swapped.
		Vector2 wireVector = Position (topPositionA) - Position (topPositionB);
		return Mathf.Atan2 (wireVector.y, wireVector.x);
	}

	//ワイヤーの角度と位置を調整
	private void UpdateTransform() {
		if (!updateChecker.isUpdated (topPositionA, topPositionB, cellPositionA, cellPositionB)) {
			return;
		}

		float cellLen = len (Position (cellPositionA), Position (cellPositionB));
		float denchuLen = len (Position (topPositionA), Position (topPositionB));

		Vector3 localScale = transform.localScale;

		// cellLen divided by the current x scale is the span at scale 1. For example, cells 2
		// apart at scale 1 with tops 6 apart give scale 3.
		transform.localScale = new Vector3(denchuLen / (cellLen / localScale.x) , localScale.y, localScale.z);

		transform.position = (topPositionA.transform.position + topPositionB.transform.position) / 2f;

		float angle = GetDenchuAngle () * 180 / (float)Math.PI;
		Quaternion rot = transform.rotation;
		// Only z is set; the x and y rotation are kept.
		transform.rotation = Quaternion.Euler(rot.eulerAngles.x,rot.eulerAngles.y, angle);
	}

	private Vector2 Position(GameObject obj) {
		Vector3 pos = obj.transform.position;
		return new Vector2 (pos.x, pos.y);
	}

	private float len(Vector2 a, Vector2 b) {
		return (a - b).magnitude;
	}

	private class UpdateChekcer {
		private Vector3 prevTPA;
		private Vector3 prevTPB;
		private Vector3 prevCPA;
		private Vector3 prevCPB;

		/// <summary>
		/// The stored positions start at zero, so the first call reports a change unless every
		/// marker lies within 0.0001 of the origin.
		/// </summary>
		public bool isUpdated(GameObject topPosiitonA, GameObject topPositoinB, GameObject cellPositionA, GameObject cellPositionB) {
			
			bool result = GetResult (topPosiitonA, topPositoinB, cellPositionA, cellPositionB);

			if (result) {
				//更新
				Update (topPosiitonA, topPositoinB, cellPositionA, cellPositionB);
			}

			return result;
		}

		private bool GetResult(GameObject topPosiitonA, GameObject topPositoinB, GameObject cellPositionA, GameObject cellPositionB) {
			if (!IsEqual (prevTPA, topPosiitonA.transform.position)) {
				return true;
			}
			if (!IsEqual (prevTPB, topPositoinB.transform.position)) {
				return true;
			}
			if (!IsEqual (prevCPA, cellPositionA.transform.position)) {
				return true;
			}
			if (!IsEqual (prevCPB, cellPositionB.transform.position)) {
				return true;
			}

			return false;
		}

		private void Update(GameObject topPosiitonA, GameObject topPositoinB, GameObject cellPositionA, GameObject cellPositionB) {
			prevTPA = topPosiitonA.transform.position;
			prevTPB = topPositoinB.transform.position;
			prevCPA = cellPositionA.transform.position;
			prevCPB = cellPositionB.transform.position;
		}

		//同じと判定できる範囲であればtrue
		private bool IsEqual(Vector3 a, Vector3 b) {
			float epsiron = 0.0001f;
			return ((a - b).magnitude < epsiron);
		}
	}
}
