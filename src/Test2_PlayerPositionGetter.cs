/*
 * Returns the position stored by Test2_RespawnChecker while it reports death, and the current
 * transform position otherwise.
 */
using UnityEngine;

public class Test2_PlayerPositionGetter : MonoBehaviour {
    Test2_RespawnChecker respawnChecker;
    void Start() {
        respawnChecker = GetComponent<Test2_RespawnChecker>();
    }
    public Vector3 GetPlayerPosition() {
        if (respawnChecker.IsDead()) {
            return respawnChecker.GetDeadPosition();
        }
        return transform.position;
    }
}
