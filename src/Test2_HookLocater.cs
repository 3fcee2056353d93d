/*
 * Exposes the world position of an assigned transform as a 2D point, dropping z.
 */
using UnityEngine;

public class Test2_HookLocater : MonoBehaviour {
    public Transform locatePosition;

    public Vector2 GetPosition()
    {
        return locatePosition.position;
    }
}
