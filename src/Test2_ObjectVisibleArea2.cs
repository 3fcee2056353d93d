/*
 * Fades the first material of each listed mesh in while the assigned Test2_HitManager reports a
 * hit and out otherwise, skipping null or disabled renderers.
 */
using UnityEngine;


public class Test2_ObjectVisibleArea2 : MonoBehaviour {
    public Test2_HitManager hitManager;
    public MeshRenderer[] transparentMesh;

    float alpha;

    public float startAlpha;
    public float fadeInSpee = 3.0f;
    public float fadeOutSpeed = -2.0f;
    bool before_flag;

    // Use this for initialization
    void Start () {
        alpha = startAlpha;
	}
	
	// Update is called once per frame
	void Update () {

        // With the defaults, alpha rises from 0 to 1 in a third of a second and falls back in half
        // a second, clamped to [0, 1].
        alpha = Mathf.Min(1.0f, Mathf.Max(0.0f, alpha + (hitManager.IsHit ? fadeInSpee : fadeOutSpeed) * Time.deltaTime));

        for (int i = 0; i < transparentMesh.Length; i++) {

            // Empty slots or disabled renderers are left untouched instead of throwing or being
            // recoloured.
            if (transparentMesh[i] == null || !transparentMesh[i].enabled) {
                continue;
            }
            Color col = transparentMesh[i].material.color;
            col.a = alpha;
            transparentMesh[i].material.color = col;
        }
	}
}
