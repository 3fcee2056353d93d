using UnityEngine;

[RequireComponent (typeof (Test2_HitManager))]
public class Test2_KnockBackBody : MonoBehaviour
{
	const float INF = 1000000000.0f;

	// 何かを食らった時に
	public float speed = 10f;

	// en:Attacked to know.
	// jp:食らったことを知る状態
	private Test2_HitManager hitManager; 

	// en:Last attack time
	// jp:最後に食らった時間
	private float lastAttackTime = -INF;
	
	// en:Ignore time.
	// jp:無視する時間
	private float ignoreTimeDistance = 0.12f;

	// Use this for initialization
	void Start ()
	{
		hitManager = GetComponent<Test2_HitManager>();
	}
	
	
	void Update ()
	{
		if (hitManager.IsHit &&
		    Time.time - lastAttackTime > ignoreTimeDistance)
		{
			// en:Hit to rigidbody2D
			// jp:Rigidbody2Dを獲得
			Rigidbody2D rigidbody2d = hitManager.HitCollider.attachedRigidbody;

			if(rigidbody2d != null)
			{
				// en:Let you get away from hit the rigidbody2D.
				// jp:Rigidbody2Dの離れる方向を取得
				Vector3 diffPosition = rigidbody2d.transform.position - transform.position;

				// en:Ramble direction
				// jp:離れる方向にスピードをかけたものを求める。
				Vector2 vec2 = diffPosition.normalized * speed;

				// en:Newly set the velocity to rigidbody2D
				// jp:Rigidbody2Dのvelocityに新しく設定
				rigidbody2d.velocity = vec2;
				
				lastAttackTime = Time.time;
			}
		}
	}
}
