/*
 * Draws the time-trial screen with legacy OnGUI: a 3, 2, 1, Start! countdown, then the remaining
 * targets and time left, then a clear or time-up message. Its values are pushed in each frame
 * through SetValues, and the clear state is latched in Update.
 */
using UnityEngine;

public class Test2_BreakTargeetInformation : MonoBehaviour
{
	public GUISkin guiSkinBig;
	public GUISkin guiSkinSmall;
	
	// スターを破壊するタイムトライアル用
	// 目標数・破壊済数・残り時間を表示
	// ゲームスタート・終了を表示

	public ValuesControl valueControl;
	// 呼び出し元
	// Test2_BreakTargetRuleControl
	
	float startTime;
	bool isClear;
	float clearTime;

	// Use this for initialization
	void Start ()
	{
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(valueControl.targetAmount - valueControl.targetCount == 0 && !IsEnd()){
			isClear = true;
			// Timed from the end of the countdown, so a clear 15.2 s after Start with
			// showStartTime 3 shows 12.2. Once isClear is set, IsEnd is true, so this value
			// freezes.
			clearTime = (Time.time - startTime) - valueControl.showStartTime;
		}
	}
	
	void OnGUI()
	{
		if( ! IsEnd() ){
			if( ! IsStarted() ){
				GUI.skin = guiSkinBig;
				// Counts down from whole seconds elapsed: 0.5 s gives 3 and 2.4 s gives 1. From
				// 3.0 s on it shows Start! until IsStarted turns true.
				int startCnt = 3 - (int)(Time.time - startTime);
				GUI.Label( new Rect(100,100,200,200), (startCnt >= 1) ? ( "" + startCnt ) : "Start!" );
			}
			if( IsStarted() ){
				GUI.skin = guiSkinSmall;
				GUI.Label( new Rect(20,190,200,200), "残りターゲット数 " + ( valueControl.targetAmount - valueControl.targetCount ) );
				GUI.Label( new Rect(20,215,200,200), "タイムリミットまで " + valueControl.restTime );
			}
		}
		if( IsEnd() ){
			GUI.skin = guiSkinBig;
			string text = ( isClear ) ? "ゲームクリア！" : "タイムアップ!";
			GUI.Label( new Rect(100,100,300,200), text );

			if( isClear ){
				GUI.Label( new Rect(120,200,300,300), "" + clearTime );
			}
		}
	}
	
	public void SetValues(int targetAmount, int targetCount, float restTime)
	{
		valueControl.SetValues( targetAmount, targetCount, restTime );
	}
	
	bool IsStarted()
	{
		return (Time.time - startTime) > valueControl.showStartTime;
	}
	
	bool IsEnd()
	{
		return valueControl.restTime <= 0 || isClear;
	}
	
	[System.Serializable]
	public class ValuesControl
	{
		[HideInInspector]
		public int targetAmount;			// 目標となる総数
		[HideInInspector]
		public int targetCount;			// 破壊済のターゲットの数
		[HideInInspector]
		public float restTime;			// 残り時間
		public float showStartTime = 3.0f;
		
		public void SetValues(int targetAmount, int targetCount, float restTime)
		{
			this.targetAmount = targetAmount;
			this.targetCount = targetCount;
			this.restTime = restTime;
		}
	}
}
