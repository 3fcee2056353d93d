using UnityEngine;

[RequireComponent (typeof (Test2_HitManager))]
public class Test2_RefrectBody : MonoBehaviour
{
	const float INF = 1000000000.0f;
	
	// 何かのブロックに当たった時に給えた速度
	[Header("うまく跳ね返らない")]
	[Header("ColliderをIsTriggerにしないと")]
	public float AddSpeed = 10f;

	// en:Attacked to know.
	// jp:食らったことを知る状態
	private Test2_HitManager hitManager; 
	
	// en:Last attack time
	// jp:最後に食らった時間
	private float lastAttackTime = -INF;
	
	// en:Ignore time.
	// jp:無視する時間最後に食らった時間
	private float ignoreTimeDistance = 0.1f;
	
	// Use this for initialization
	void Start()
	{
		hitManager = GetComponent<Test2_HitManager>();
	}
	
	
	void Update()
	{
		if (hitManager.IsHit &&
		    Time.time - lastAttackTime > ignoreTimeDistance)
		{
			Test2_HitManager.Data data = hitManager.CollisionData[0];

			// en:Hit to rigidbody2D
			// jp:Rigidbody2Dを獲得
			Rigidbody2D rigidbody2d = hitManager.HitCollider.attachedRigidbody;
			
			Collider2D collider2d = GetComponent<Collider2D>();
			
			if(rigidbody2d != null)
			{
				// en:Let you get away from hit the rigidbody2D.
				// jp:動いている方向を取得
				Vector2 movedir = rigidbody2d.velocity;
				
				// en:投げられた物がほかのものへぶつかっている箇所（あくまで大体
				// jp:投げられた物がほかのものへぶつかっている箇所（あくまで大体
				Vector2 hitPointA = data.collider.offset + (Vector2)data.collider.transform.position;
				// jp:当てた物の
				Vector2 hitPointB = collider2d.offset + (Vector2)collider2d.transform.position;

				// en:This is hit from an object to the point received hit from the object
				// jp:当てた物から当たったもの当てた箇所を引く
				Vector2 hitVec = hitPointA - hitPointB;
				
				// en:Seek the reflection vector
				// jp:反射ベクトルを求める
				Vector2 reflectVec = movedir - (Vector2.Dot(hitVec.normalized, movedir) * hitVec.normalized * 2);

				if(hitVec.magnitude != 0)
				{
					// jp:何かに当たった時に足される方向と力をここで求める
					Vector2 addVec = new Vector2(hitVec.x, hitVec.y).normalized * AddSpeed;
					
					reflectVec += addVec;
				}
				
				// en:Rigidbody2Dのvelocityに新しく設定
				// jp:Newly set the velocity to rigidbody2D
				rigidbody2d.velocity = reflectVec;
			
				lastAttackTime = Time.time;
			}
		}
	}
}
