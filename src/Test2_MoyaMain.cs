/*
 * While playerDetecter reports a hit, spawns a bullet at this position at most once every makeWait
 * seconds. Each bullet starts in a random direction with a speed between half and all of
 * bulletSetting.speed, and the lifetime and decay rate are passed along.
 */
using UnityEngine;

public class Test2_MoyaMain : MonoBehaviour {

	private const float INF = 1e9f;
	//-----------------------------------------
	// 　Field
	//-----------------------------------------

	//temp prefab
	public GameObject moyaBulletPrefab;

	//component
	public Test2_HitManager playerDetecter;

	//param
	public BulletSetting bulletSetting;
	public float makeWait = 0.2f;

	//local
	float befMakeTime = -INF;

	//-----------------------------------------
	// 　unity function
	//-----------------------------------------
	// Update is called once per frame
	void Update () {
		// befMakeTime starting at -INF lets the first spawn happen as soon as the player is
		// detected.
		if (playerDetecter.IsHit && Time.time - befMakeTime > makeWait) {
			//request make
			GameObject newMoya = (GameObject) Instantiate(moyaBulletPrefab, transform.position, Quaternion.identity);
			Test2_MoyaBullet bullet = newMoya.GetComponent<Test2_MoyaBullet>();
			float angle = Random.Range(-Mathf.PI, Mathf.PI);
			Vector2 newSpeed =
				new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) *
				Random.Range(bulletSetting.speed / 2, bulletSetting.speed);
			bullet.SetSpeed(newSpeed, bulletSetting.deleteTime, bulletSetting.revPower);

			befMakeTime = Time.time;
		}
	}

	//setting class
	[System.Serializable]
	public class BulletSetting {

		public float deleteTime = 1;
		public float speed = 20;
		public float revPower = 0.1f;
	}
}
