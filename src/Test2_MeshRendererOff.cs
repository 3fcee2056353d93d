/*
 * Hides the object at start by disabling its MeshRenderer, which must be present.
 */
using UnityEngine;

public class Test2_MeshRendererOff : MonoBehaviour
{

	MeshRenderer meshRenderer;

    void Start()
    {
        this.meshRenderer = GetComponent<MeshRenderer>();

        meshRenderer.enabled = false;
    }
}
