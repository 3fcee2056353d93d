/*
 * Activates the referenced GameObject at start if it is inactive; this field hides the inherited
 * gameObject property.
 */
using UnityEngine;

public class Test2_ObjectOn : MonoBehaviour
{
    public GameObject gameObject;

    void Start()
    {
        if(gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }
    }
}
