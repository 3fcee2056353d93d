/*
 * Slides the object's anchored position in a fixed direction each frame. Once x falls below minx,
 * it jumps the position by the move offset, making a looping background.
 */
using UnityEngine;

public class Test2_TitleAmikakeMove : MonoBehaviour 
{
    RectTransform rectTransform;

    public GameObject item1;
    public GameObject item2;

    public float moveAngle = 6;
    public float moveSpeed = 10;

    public float minx = -100;
    public Vector2 move = new Vector2(879, 93);

	// Use this for initialization
	void Start()
    {
        rectTransform = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
    void Update()
    {
        // moveAngle is in degrees from the y axis. At 6 degrees and speed 10, the step is about
        // 1.05 units per second in x and 9.95 in y.
        float angle = moveAngle / 180 * Mathf.PI;

        Vector2 pos = rectTransform.anchoredPosition;

        pos.x += Mathf.Sin(angle) * moveSpeed * Time.deltaTime;
        pos.y += Mathf.Cos(angle) * moveSpeed * Time.deltaTime;

        if(pos.x < minx)
        {
            pos.x += move.x;
            pos.y += move.y;
        }

        rectTransform.anchoredPosition = pos;
	}
}
