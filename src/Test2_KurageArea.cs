/*
 * Spawns kurageNum copies of kuragePrefab at seeded random points inside the box collider's world
 * rectangle and parents them here. It also registers a callback that wraps a creature to the
 * opposite side when it is outside that rectangle.
 */
using UnityEngine;
using Library;

public class Test2_KurageArea : MonoBehaviour {
	
	//-----------------------------------------
	// 　Field
	//-----------------------------------------

	//object
	public GameObject kuragePrefab;

	//setting
	public int kurageNum = 100;
	public int randomSeed;

	//component
	BoxCollider2D boxColider;

	//-----------------------------------------
	// 　unity function
	//-----------------------------------------
	// Use this for initialization
	void Start () {
		boxColider = GetComponent<BoxCollider2D>();
		MakeKurages();
	}

	public void MakeKurages() {
		// The same seed gives the same layout on every run.
		Xorshift rand = new Xorshift(randomSeed);
		Rect rect = GetRect();

		for (int i = 0; i < kurageNum; i++) {
			int randMax = 100000;
			int randX = rand.Range(0, randMax - 1);
			int randY = rand.Range(0, randMax - 1);
			float rectSizeX = rect.xMax - rect.xMin;
			float rectSizeY = rect.yMax - rect.yMin;
			// Each coordinate is the random integer over randMax scaled to the rect: xMin -10,
			// width 20 and randX 50000 give 20 × 50000 / 100000 − 10 = 0.
			Vector2 randomPos = new Vector2(
				rectSizeX * randX / randMax + rect.xMin,
				rectSizeY * randY / randMax + rect.yMin
			);
			
			MakeKurage(randomPos);
		}
	}

	public void MakeKurage(Vector2 pos) {
		GameObject kurage = (GameObject) Instantiate(kuragePrefab, pos, Quaternion.identity);
		kurage.GetComponent<Test2_Kurage>().SetDestroyAction(KurageDestroyAction);
		kurage.transform.parent = transform;
	}

	void KurageDestroyAction(Test2_Kurage kurage) {
		Rect rect = GetRect();
		Vector3 pos = kurage.transform.position;
		if (pos.x > rect.xMax) { pos.x = rect.xMin; }
		if (pos.x < rect.xMin) { pos.x = rect.xMax; }
		if (pos.y > rect.yMax) { pos.y = rect.yMin; }
		if (pos.y < rect.yMin) { pos.y = rect.yMax; }
		kurage.transform.position = pos;

	}

	Rect GetRect() {
		Vector2 scale = transform.localScale;
		// Applies localScale to offset and size: position (0,0), offset (1,0), size (4,2) and
		// scale (2,1) give center (2,0), size (8,2) and a rect starting at (-2,-1).
		Vector2 centerPos = (Vector2) transform.position +
			new Vector2(boxColider.offset.x * scale.x, boxColider.offset.y * scale.y);
		Vector2 size = new Vector2(boxColider.size.x * scale.x, boxColider.size.y * scale.y);
		return new Rect(centerPos - size / 2 , size);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
