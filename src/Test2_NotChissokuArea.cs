/*
 * Each frame, reads the sibling Test2_HitManager's colliders, registers this area with every
 * Test2_PlayerInWater found above them through Test2_ParentTracker, and sets IsHit when at least
 * one was found.
 */
using UnityEngine;

public class Test2_NotChissokuArea : MonoBehaviour {
    Test2_HitManager hitManager;
    public bool IsHit { get; private set; }
    public bool isWaterMove = true;
    void Start () {
        hitManager = GetComponent<Test2_HitManager>();
	}
	void Update () {
        bool hit = false;
        if (hitManager.IsHit) {
            foreach (var collider in hitManager.HitColliders) {
                var playerInWater = Test2_ParentTracker.Track<Test2_PlayerInWater>(collider.gameObject);
                if (playerInWater != null) {
                    playerInWater.AddNotChissokuArea(this);
                    hit = true;
                }
            }
        }
        // Recomputed every frame, so IsHit drops to false in the first frame with no player
        // contact.
        IsHit = hit;
	}
}
