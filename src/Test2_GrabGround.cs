/*
 * Carries the object along with the ground its foot trigger touches. Each frame it takes the
 * nearest contact whose collider has no attached Rigidbody2D and shifts the transform by how that
 * ground moved or turned since the previous frame. GrabGameObject holds the ground's previous
 * world-to-local matrix and position: GetDiff maps the object's position through the old frame and
 * back through the current one, then AfterUpdate must store the new frame. SetNextMove adds an
 * offset to the next diff only.
 */
using UnityEngine;

public class Test2_GrabGround : MonoBehaviour {

	const float INF = 1e+9f;
	
	public Test2_HitManager footCollider; // 足が地面に触れているかチェックする、地面がゲームオブジェクトを持つことが前提

	// いずれかの衝突しているオブジェクトに乗っている
	bool prevHit = false;
	Rigidbody2D rigidbody2D;
	
	// スタートはUpdate()より先に呼び出し
	void Start ()
	{
		rigidbody2D = GetComponent<Rigidbody2D> ();
	}
	
	// Update等のメソッド群
	void Update() {
		UpdatePosition();
	}

	
	void UpdatePosition() {
		float minDistance = INF;
		GameObject nearestGameObject = null;
		foreach(Test2_HitManager.Data data in footCollider.CollisionData) {
			// Distance runs from the foot collider's transform to each contact point.
			float distance = (footCollider.transform.position -
			           (Vector3)data.hitPosition).magnitude;
			bool hasRigidbody = data.collider.attachedRigidbody != null; // 何かに乗っていれば、無視する
			if (hasRigidbody)
				continue;
			if (minDistance > distance) {
				minDistance = distance;
				nearestGameObject = data.collider.gameObject;
			}
		}
		// 一番近い座標が取れなかったら登録しない
		if (minDistance == INF) {
			// No usable contact: clearing prevHit forces a fresh grab on the next contact.
			prevHit = false;
			return;
		}

		// 前回のオブジェクトと違っているか、Hitしてなかったら再登録
		if (grabGameObject.GetOpponent () != nearestGameObject || ! prevHit)
			grabGameObject.StartGrab (gameObject, nearestGameObject);
		
		prevHit = true;
		// Right after StartGrab the stored frame is the current one, so the first frame on new
		// ground shifts only by any pending move.
		Vector3 diff = grabGameObject.GetDiff (transform.position);
		MoveDiff (diff);
		// Stores this frame and clears move, so each SetMove affects one diff.
		grabGameObject.AfterUpdate ();
	}
	
	GrabGameObject grabGameObject = new GrabGameObject();


	/*
	 * 地形の移動から生まれる差分を引くか足すかして戻してくれる
	 * */
	void MoveDiff (Vector3 diff) {
		Vector2 nextPosition = transform.position + diff;
		// Assigning through Vector2 sets z to 0.
		transform.position = nextPosition;
	}

	public void SetNextMove(Vector3 move) {
		grabGameObject.SetMove (move);
	}

	public class GrabGameObject {
		GameObject opponent; // 乗っている相手
		Vector3 move; // prevOpponentPositionの相対移動分

		Matrix4x4 prevWorldToLocal;
		Vector3 prevOpponentPosition;
		
		public void StartGrab (GameObject gameObject, GameObject opponentObject)
		{
			opponent = opponentObject;
			AfterUpdate ();
		}

		// 相手のlocal座標でどのように移動したか
		public Vector3 GetDiff (Vector3 objectPosition) {
			if (opponent == null) {
				// Nothing grabbed yet, or the ground object was destroyed: no shift.
				return Vector3.zero;
			}
			//前回位置からlocalに変換
			Vector3 fromOp = GetFromOpponentPosition (prevWorldToLocal, prevOpponentPosition, objectPosition);
			//localの差分を今回のworldに入れる
			Vector3 alignOp = GetWorldPositon (opponent.transform.localToWorldMatrix, opponent.transform.position, fromOp);
			// Example: ground translated by (1,0,0) without turning gives a diff of (1,0,0) plus
			// move.
			Vector3 diff = alignOp - objectPosition + move;
			return diff;
		}

		public GameObject GetOpponent() {
			return this.opponent;
		}

		public void AfterUpdate ()
		{
			if (opponent == null) {
				return;
			}
			prevWorldToLocal = opponent.transform.worldToLocalMatrix;
			prevOpponentPosition = opponent.transform.position;
			move = Vector3.zero;
		}

		public void SetMove (Vector3 move)
		{
			this.move = move;
		}

		Vector3 GetFromOpponentPosition(Matrix4x4 worldToLocal, Vector3 opponentPosition, Vector3 worldPosition) {
			// Vector3 to Vector4 sets w to 0, so the matrix applies only rotation and scale;
			// positions are handled separately.
			return worldToLocal * ((Vector4)(worldPosition - opponentPosition));
		}

		Vector3 GetWorldPositon(Matrix4x4 localToWorld, Vector3 opponentPosition, Vector3 fromOpponentPosition) {
			return opponentPosition + (Vector3)(localToWorld * ((Vector4)(fromOpponentPosition)));
		}
	}
}
