/*
 * Same camera-callback pattern for a Test2_SimpleMouseIcon assigned in the Inspector.
 */
using UnityEngine;

public class Test2_MouseIconUpdaterSimple : MonoBehaviour {

    public Test2_SimpleMouseIcon mouseIcon;

    void OnPreRender()
    {
        mouseIcon.UpdatePosition();
    }

    void OnPostRender()
    {
        mouseIcon.UpdatePosition();
    }
}
