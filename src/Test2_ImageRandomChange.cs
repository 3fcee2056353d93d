/*
 * Shows the sprites in an Image at random, changing every changeTime seconds, fading alpha in
 * after each change and out just before the next.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_ImageRandomChange : MonoBehaviour {

    public Sprite[] sprites;
    public float changeTime = 10;
    public float fadeInTime = 0.3f;
    public float fadeOutTime = 0.1f;

    Image image;
    int current;
    float setTimeSum;

    void Start()
    {
        image = GetComponent<Image>();

        // -1 matches no index, so any sprite can be shown first.
        current = GetRandIgnoreCurrent(-1);
        image.sprite = sprites[current];
    }

    void Update()
    {
        setTimeSum += Time.deltaTime;
        if (setTimeSum > changeTime) {
            setTimeSum = 0;
            current = GetRandIgnoreCurrent(current);
            image.sprite = sprites[current];
        }

        // Example with changeTime 10, fadeInTime 0.3 and fadeOutTime 0.1: at 0.15 s alpha is 0.5,
        // at 9.95 s it is 0.5, otherwise 1; the fade-out check runs second, so it decides when the
        // two windows overlap.
        float alpha = 1;
        if (setTimeSum < fadeInTime) {
            alpha = setTimeSum / fadeInTime;
        }

        if (changeTime - setTimeSum < fadeOutTime) {
            alpha = (changeTime - setTimeSum) / fadeOutTime;
        }

        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }


    /// <summary>
    /// Tries up to 100 draws for an index other than current; with a single sprite every draw is 0,
    /// so on a repeat change the loop runs out and 0 is returned.
    /// </summary>
    int GetRandIgnoreCurrent(int current)
    {
        const int MAX_ITERATION_NUM = 100;
        for (int i = 0; i < MAX_ITERATION_NUM; i++) {
            int randValue = Random.Range(0, sprites.Length);
            if (randValue != current) {
                return randValue;
            }
        }

        return 0;
    }
}
