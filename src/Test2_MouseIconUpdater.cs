/*
 * Placed on a camera, it repositions the Test2_MouseIcon taken from the ActionGameUI object in
 * Start, once just before and once just after that camera renders.
 */
using UnityEngine;


// Cursorのアップデートを効率的に行いたい→カメラのパイプラインを介して実行する
public class Test2_MouseIconUpdater : MonoBehaviour {

    Test2_MouseIcon mouseIcon;

	void Start () {
        mouseIcon = GameObject.Find("ActionGameUI").GetComponent<Test2_ActionGameUI>().mouseIcon;
	}
	
    void OnPreRender()
    {
        mouseIcon.UpdatePosition();
    }

    void OnPostRender()
    {
        mouseIcon.UpdatePosition();
    }
}
