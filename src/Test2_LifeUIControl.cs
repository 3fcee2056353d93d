/*
 * Writes a number into a Text, showing negative values as 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_LifeUIControl : MonoBehaviour {

	public Text numText;

    public void SetNum(int num)
    {
        numText.text = string.Empty + Mathf.Max(0, num);
    }
}
