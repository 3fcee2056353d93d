/*
 * Holds per-stage settings and references, and answers mode queries by combining this stage's own
 * mode with flags kept through Test2_SaveControl. Awake writes those flags, so they are in place
 * before any Start in the scene runs.
 */
using UnityEngine;

public class Test2_ActionGameSystem : SingletonMonoBehaviour<Test2_ActionGameSystem> {

	// ステージコード
	public string _stageCode;
	// 表示上のステージ名
	public string stageName;
	// 表示上のステージ番号
	public int stageNumber;

	// ステージモード
	public StageMode stageMode = StageMode.Normal;
	// プレイヤーの参照
	public Test2_PlayerMain player;
	// カメラの参照
	public Camera camera;

	// タイムアタックコントローラの参照
	public Test2_TimeAttackControl timeAttackControl;

	// 進捗記録の参照
	public Test2_ShinchokuLogger shinChokuLogger;

	// ステージの種類
	public enum StageMode {
		Normal,		// 通常モード
		Practice,	// プラクティスモード
	}

	void Awake () {
		// The practice flag is only ever set here, never cleared. IsNormalMode then comes out true
		// only when neither the practice flag nor the extra flag is set.
		if (this.stageMode == StageMode.Practice) {
			Test2_SaveControl.SetBool ("IsPracticeMode", true);
		}

		bool isNormalMode = (!Test2_SaveControl.GetBool ("IsPracticeMode")) && (!Test2_SaveControl.GetBool ("IsExtraMode"));
		Test2_SaveControl.SetBool ("IsNormalMode", isNormalMode);
	}
	void Start () {}

	public string GetStageCode() {
		 // An empty stage code falls back to the name of the loaded scene.
		 return (_stageCode == string.Empty) ? Application.loadedLevelName : _stageCode; 
	}

	// メモしてた進捗取得する
	public float GetShinchoku() {
		return this.shinChokuLogger.GetMaxShinchoku();
	}

	// プラクティスモードかどうか
	public bool IsPracticeMode() {
		return Test2_SaveControl.IsPracticeMode() || this.stageMode == StageMode.Practice;
	}

	public bool IsNormalStage() {
		return this.stageMode == StageMode.Normal;
	}

	public bool IsExtraMode() {
		return Test2_SaveControl.IsExtraMode();
	}
}
