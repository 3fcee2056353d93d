/*
 * Measures how far the player has come along this object's edge collider, maps that into
 * shinchokuMin..shinchokuMax, and keeps the highest value seen. Start must run before the getters,
 * because it finds the player and builds the edge helper.
 */
using UnityEngine;
using Library;

public class Test2_ShinchokuLogger : MonoBehaviour {
	public float shinchokuMin = 0;
	/// <summary>
	/// Until the first Update runs, GetMaxShinchoku returns -1.
	/// </summary>
	private float maxShinchoku = -1;
	public float shinchokuMax = 1;

	private Test2_ActionGameSystem actionGameSystem;
	private EdgeCollider2D edgeCollider2D;

	private Test2_PlayerMain playerMain;

	private Test2I_EdgeColliderGetter edgeColliderGetter;

	// Use this for initialization
	void Start () {
		actionGameSystem = GameObject.Find ("ActionGameSystem").GetComponent<Test2_ActionGameSystem> ();
		edgeCollider2D = GetComponent<EdgeCollider2D> ();
		playerMain = actionGameSystem.player;

		edgeColliderGetter = new Test2I_EdgeColliderGetter (edgeCollider2D);
	}

	// Update is called once per frame
	void Update () {
		maxShinchoku = Mathf.Max (maxShinchoku, GetShinchokuPar ());
	}

	public float GetMaxShinchoku() {
		return maxShinchoku;
	}

	public float GetShinchokuPar() {
		// The ratio is clamped to 0..1 and then mapped linearly. With min 0.2 and max 0.6, halfway
		// gives 0.5 × 0.4 + 0.2 = 0.4.
		return Mathf.Max (0, Mathf.Min (1, GetShincyokuLength () / GetAllLength ()))
		       * (shinchokuMax - shinchokuMin) + shinchokuMin;
	}

	/// <summary>
	/// 現在進んでいる距離
	/// </summary>
	/// <returns>The shincyoku length.</returns>
	public float GetShincyokuLength() {
		return edgeColliderGetter.GetLengthFromEdge (playerMain.transform.position, gameObject.name);
	}

	/// <summary>
	/// エッジ全体の距離
	/// </summary>
	/// <returns>The all length.</returns>
	public float GetAllLength() {
		return edgeColliderGetter.GetAllLength ();
	}

}
