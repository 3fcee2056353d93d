/*
 * Hides the object at start by disabling its SpriteRenderer, and does nothing when there is none.
 */
using UnityEngine;

public class Test2_SpriteOff : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        this.spriteRenderer = GetComponent<SpriteRenderer>();
        if (this.spriteRenderer != null)
        {

            this.spriteRenderer.enabled = false;
        }
    }
}
