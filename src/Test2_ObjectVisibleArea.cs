/*
 * Fades a set of sprites and mesh materials in while the assigned Test2_HitManager reports a hit
 * and out otherwise, and switches the enableObject list on only while the shared alpha is above
 * 0.8.
 */
using UnityEngine;

public class Test2_ObjectVisibleArea : MonoBehaviour {
    public Test2_HitManager hitManager;
    public SpriteRenderer[] sprite;
    public MeshRenderer[] transparentMesh;

    public GameObject[] enableObject;

    float alpha;

    public float startAlpha;
    public float fadeInSpeed = 0.1f;
    public float fadeOutSpeed = -0.1f;

    // Use this for initialization
    void Start () {
        alpha = startAlpha;
	}
	
	// Update is called once per frame
	void Update () {

        // Alpha moves by the fade speed per second and is clamped to [0, 1]; at 0.1 a full fade-in
        // takes ten seconds, and a negative fadeOutSpeed is what makes it fall.
        alpha = Mathf.Min(1.0f, Mathf.Max(0.0f, alpha + (hitManager.IsHit ? fadeInSpeed : fadeOutSpeed) * Time.deltaTime));

        for (int i = 0; i < sprite.Length; i++ ) {
            Color col = sprite[i].color;
            col.a = alpha;
            sprite[i].color = col;
        }
        for (int i = 0; i < transparentMesh.Length; i++) {
            // Every material on each renderer gets the same alpha, with its colour channels kept.
            for (int j = 0; j < transparentMesh[i].materials.Length; j++) {
                var mat = transparentMesh[i].materials[j];
                Color col = mat.color;
                col.a = alpha;
                transparentMesh[i].materials[j].color = col;
            }
        }

        for (int i = 0; i < enableObject.Length; i++) {
            // Objects appear only near full opacity, e.g. 0.81 enables them and 0.8 disables them
            // again.
            if (alpha > 0.8f) {
                enableObject[i].SetActive(true);
            } else {
                enableObject[i].SetActive(false);
            }
        }
	}
}
