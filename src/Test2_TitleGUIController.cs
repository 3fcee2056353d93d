/*
 * At startup, connects four Inspector-set stage entries so that a tap on an entry's touch receiver
 * loads that entry's scene by name.
 */
using UnityEngine;

public class Test2_TitleGUIController : MonoBehaviour {

	[System.Serializable]
	public class SceneData
	{
		public string sceneName;
		public Library.SmartPhoneTouchReciever reciever;

		public void TapFunction(Library.SmartPhoneTouchData data)
		{
			Application.LoadLevel (sceneName);
		}

		public void Start()
		{
			// The receiver must be assigned, or this line throws; taps do nothing until this has
			// run.
			reciever.TapEvent += TapFunction;
		}
	}
	public SceneData debugStage1_Setting;
	public SceneData targetStage1_Setting;
	public SceneData targetStage1_s_Setting;
	public SceneData stageApple_Setting;

	// Use this for initialization
	void Start () {
		// 独自型のため、初期化を手動で行う
		debugStage1_Setting.Start ();
		targetStage1_Setting.Start ();
		targetStage1_s_Setting.Start ();
		stageApple_Setting.Start ();
	}
}
