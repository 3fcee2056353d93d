/*
 * Counts how many of the listed targets report deletion, then pushes the total, the broken count
 * and the remaining time every frame to the information display on the same GameObject.
 */
using UnityEngine;

public class Test2_BreakTargetRuleControl : MonoBehaviour 
{
	// Runule情報をオブジェクトに渡すと色々面倒くさそうなのでいったんpublicに
	public Test2_TargetObject[] targets;		// 規定数を超える破壊対象のターゲット
	public float timeLimit = 30.0f;				// ゲーム制限時間
	int targetAmount;				// 規定数
	float startTime;				// ゲーム開始時の時間
	
	public float readyTime = 4.0f;					// B秒経つと表示するやつは画像3,2,1,Start
	
	Test2_BreakTargeetInformation informationShower;

	// Use this for initialization
	void Start ()
	{
		informationShower = GetComponent<Test2_BreakTargeetInformation>();
		targetAmount = targets.Length;
		startTime = Time.time;
		informationShower.SetValues( targetAmount, 0, timeLimit + readyTime );
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Remaining time includes the ready period and is not clamped: with 30 + 4 and 10 s
		// elapsed it gives 24, and past 34 s it goes negative.
		informationShower.SetValues( targetAmount, DeleatedCount(), timeLimit + readyTime - (Time.time - startTime) );
	}
	
	int DeleatedCount()
	{
		int count = 0;
		foreach(Test2_TargetObject to in targets){
			if(to.IsDeleted()){
				count++;
			}
		}
		return count;
	}
}
