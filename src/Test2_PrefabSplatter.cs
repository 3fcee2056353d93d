/*
 * MakeSplats spawns splatCount copies of splatPrefab at this object. Each copy can get a
 * Test2_AutoDestroy with a random destroyTime, and a Rigidbody2D (added if missing) with random
 * gravity-scaled launch, spin and start offset.
 */
using UnityEngine;

public class Test2_PrefabSplatter : MonoBehaviour {
    public GameObject splatPrefab;
    public int splatCount = 5;
    [System.Serializable] public class AutoDestroySetting {
        public bool doSetAutoDestroy = true;
        public float autoDestroyTimeMin = 0.5f;
        public float autoDestroyTimeMax = 1.0f;
        public void Set(Test2_AutoDestroy autoDestroy) {
            // Each splat gets its own lifetime between autoDestroyTimeMin and autoDestroyTimeMax.
            autoDestroy.destroyTime = UnityEngine.Random.Range(autoDestroyTimeMin, autoDestroyTimeMax);
        }
    };
    [System.Serializable] public class RigidbodySetting {
        public bool doSetRigidbody = true;
        public float splatAngleCenter = 90.0f;
        public float splatAngleWidth = 180.0f;
        public float speedMax = 5.0f;
        public float speedMin = 2.0f;
        public float rotateSpeedMax = 5.0f;
        public float rotateSpeedMin = 2.0f;
        public float gravity = 0.1f;
        public float startPositionDistMin = 0.5f;
        public float startPositionDistMax = 1.5f;
        public void Set(Rigidbody2D rigidbody) {
            rigidbody.gravityScale = gravity;
            // The angle spans the centre plus or minus the width in degrees, so 90 ± 180 covers a
            // full circle from -90 to 270.
            float angle = splatAngleCenter + UnityEngine.Random.Range(-splatAngleWidth, splatAngleWidth);
            float speed = UnityEngine.Random.Range(speedMin, speedMax);
            // The integer Range(0, 2) gives 0 or 1, mapped to a spin direction of -1 or +1.
            float rotateSpeed = UnityEngine.Random.Range(rotateSpeedMin, rotateSpeedMax) * (UnityEngine.Random.Range(0, 2) * 2 - 1);
            rigidbody.velocity = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * speed;
            rigidbody.angularVelocity = rotateSpeed;
        }
    };
    public RigidbodySetting rigidbodySetting;
    public AutoDestroySetting autoDestroySetting;
    public void MakeSplats() {
        for (int i = 0; i < splatCount; i++) {
            MakeSplatObject();
        }
    }
    void MakeSplatObject() {
        var splatObject = Instantiate(splatPrefab) as GameObject;
        splatObject.transform.position = transform.position;
        if (autoDestroySetting.doSetAutoDestroy) {
            var autoDestroy = splatObject.GetComponent<Test2_AutoDestroy>();
            if (autoDestroy == null) {
                // The component is added only when the prefab lacks one, so a prefab's own
                // settings are reused apart from destroyTime.
                autoDestroy = splatObject.AddComponent(typeof(Test2_AutoDestroy)) as Test2_AutoDestroy;
            }
            autoDestroySetting.Set(autoDestroy);
        }
        if (rigidbodySetting.doSetRigidbody) {
            var rigidbody = splatObject.GetComponent<Rigidbody2D>();
            if (rigidbody == null) {
                rigidbody = splatObject.AddComponent(typeof(Rigidbody2D)) as Rigidbody2D;
            }
            rigidbodySetting.Set(rigidbody);
            // The offset lies along the launch velocity, scaled by a random factor; e.g. speed 4
            // with factor 1 starts the splat 4 units out. Without the rigidbody setting, splats
            // stay at this object's position.
            var dist = rigidbody.velocity * Random.Range(rigidbodySetting.startPositionDistMin, rigidbodySetting.startPositionDistMax);
            splatObject.transform.position = transform.position + new Vector3(dist.x, dist.y, 0);
        }
    }
}
