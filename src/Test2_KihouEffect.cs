/*
 * Moves a short-lived effect object: it starts at a random offset, rises with a random sideways
 * sway, drifts with a decaying push set by SetValues, and destroys itself after a random lifetime
 * between lifeMin and lifeMax.
 */
using UnityEngine;

public class Test2_KihouEffect : MonoBehaviour {
    public float randDistance = 5.0f;
    float currentAngle;
    public float upSpeed = 10.0f;
    public float randUpMin = 0.1f;
    public float randUpMax = 0.2f;
    public float yureWidth = 6.0f;
    public float yureHeight = 0.4f;
    public float lifeMin = 0.5f;
    public float lifeMax = 1.0f;
    float life;
    float timeSum;

    public float playerEffectFliction = 10.0f;
    public float playerEffectPar = 0.7f;
    Vector2 playerEffect;

    // Use this for initialization
    void Start() {
        // The angle is in radians, so a value from 0 to 100 works as a random direction for an
        // offset of up to randDistance.
        float angle = Random.Range(0, 100);
        transform.position += (Vector3)new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * Random.Range(0, randDistance);
        currentAngle = Random.Range(0, 1000);
        life = Random.Range(lifeMin, lifeMax);
    }
    public void SetValues(Vector2 velocity) {
        playerEffect = velocity * playerEffectPar;
    }
    // Update is called once per frame
    void Update() {
        // The phase advances slowly (0.1 to 0.2 rad per second by default), so the sine and cosine
        // sway changes gradually.
        currentAngle += Random.Range(randUpMin, randUpMax) * Time.deltaTime;

        float moveY = (upSpeed + Mathf.Abs(Mathf.Cos(currentAngle)) * yureHeight) * Time.deltaTime;
        float moveX = Mathf.Sin(currentAngle) * yureWidth * Time.deltaTime;

        transform.position += (Vector3)(new Vector2(moveX, moveY) + playerEffect * Time.deltaTime);
        timeSum += Time.deltaTime;

        // The push loses about playerEffectFliction times itself per second; at 60 fps with 10, it
        // keeps about 84% each frame.
        playerEffect -= playerEffect * playerEffectFliction * Time.deltaTime;

        if (timeSum > life) {
            Destroy(gameObject);
        }
    }
}
