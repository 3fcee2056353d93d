using UnityEngine;

/// <summary>
/// データの永続的な保存
/// </summary>
public class Test2_SaveControl : MonoBehaviour {

	/// <summary>
	/// プレフィックス
	/// </summary>
	private const string HEAD = "newSHG__";

    /// <summary>
    /// キーからBoolを取得
    /// </summary>
    /// <returns>Bool</returns>
    /// <param name="key">Key</param>
    public static bool GetBool(string key) {
        return PlayerPrefs.GetInt(HEAD + key) != 0;
    }

    /// <summary>
    /// キーから文字列を取得
    /// </summary>
    /// <returns>string</returns>
    /// <param name="key">key</param>
    public static string GetStr(string key) {
        return PlayerPrefs.GetString(HEAD + key);
    }

    public static float GetFloat(string key) {
        return PlayerPrefs.GetFloat(HEAD + key);
    }

    /// <summary>
    /// キーでBoolを保存
    /// </summary>
    /// <param name="key">key.</param>
    /// <param name="flg">If set to <c>true</c> flg.</param>
    public static void SetBool(string key, bool flg) {
        PlayerPrefs.SetInt(HEAD + key, flg ? 1 : 0);
    }

    /// <summary>
    /// キーで文字列を保存
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="text">文字列</param>
    public static void SetStr(string key, string text) {
        PlayerPrefs.SetString(HEAD + key, text);
    }

    /// <summary>
    /// キーで小数を保存
    /// </summary>
    /// <param name="key">Key</param>
    /// <param name="value">Value.</param>
    public static void SetFloat(string key, float value) {
        PlayerPrefs.SetFloat(HEAD + key, value);
    }

    /// <summary>
    /// 全削除
    /// </summary>
    public static void DeleteAll() {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// 中断中のステージを取得
    /// </summary>
    /// <returns>The intarupt stage.</returns>
    public static string GetIntaruptStage() {
        return GetStr("IntaruptStage");
    }

    /// <summary>
    /// 中断中のステージを設定
    /// </summary>
    /// <param name="name">中断中ステージ名</param>
    public static void SetIntaruptStage(string name) {
        SetStr("IntaruptStage", name);
		SetBool("HasIntaruptStage", true);
    }

    /// <summary>
    /// 中断ステージがあるか？
    /// </summary>
    /// <returns><c>true</c>, if intapurt stage was hased, <c>false</c> otherwise.</returns>
	public static bool HasIntaruptStage() {
		return GetBool("HasIntaruptStage");
	}

    /// <summary>
    /// 中断フラグをリセットする
    /// </summary>
	public static void ResetIntruptStage() {
		SetBool("HasIntaruptStage", false);
		SetStr("IntaruptStage", string.Empty);
	}

	/// <summary>
	/// チュートリアル終了
	/// </summary>
	/// <returns><c>true</c>, if tutorial end was ised, <c>false</c> otherwise.</returns>
	public static bool IsTutorialEnd() {
		return GetBool("TutorialEnd");
	}
	/// <summary>
	/// チュートリアルを終了する
	/// </summary>
	public static void SetTutorialEnd() {
		SetBool("TutorialEnd", true);
	}

	/// <summary>
	/// ステージタイムをリセットする
	/// </summary>
	public static void ResetStageTimes() {
		for(int i = 0; i < 10; ++i) {
			SetFloat("StageTime" + i, 0);
			SetBool("HasStageTime" + i, false);
		}
	}
	/// <summary>
	/// ステージのタイムがあるか取得する
	/// </summary>
	/// <returns><c>true</c> if has stage time the specified index; otherwise, <c>false</c>.</returns>
	/// <param name="index">Index.</param>
	public static bool HasStageTime(int index) {
		return GetBool("HasStageTime" + index);
	}
	/// <summary>
	/// ステージのタイムを取得する
	/// </summary>
	/// <returns>The stage time.</returns>
	/// <param name="index">Index.</param>
	public static float GetStageTime(int index) {
		return GetFloat("StageTime" + index);
	}
    /// <summary>
	/// ステージのランク取得する
	/// </summary>
	/// <returns>The stage rank.</returns>
	/// <param name="index">Index.</param>
	public static string GetStageRank(int index) {
		return GetStr("StageRank" + index);
	}
	/// <summary>
	/// ステージのタイムとランクを設定する
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="value">Value.</param>
    public static void SetStageTimeRank(int index, float value,string rank) {
		SetBool("HasStageTime" + index, true);
		SetFloat("StageTime" + index, value);
        SetStr("StageRank" + index, rank);
    }

    /// <summary>
	/// コンフィグの設定を拾ってくる
	/// </summary>
	/// <param name="name">Configの名前</param>
	/// <returns>ConfigのBool値</returns>
	public static bool GetConfigSetting (string name)
	{
		return GetBool ("Config" + name);
	}

    /// <summary>
	/// コンフィグの設定を記録
	/// </summary>
	/// <param name="name">Configの名前</param>
	/// <param name="flg">設定値</param>
	public static void SetConginSetting (string name, bool flg)
	{
		SetBool ("Config" + name, flg);
	}

    /// <summary>
    /// この助言をしたか
    /// </summary>
    /// <param name="key">キー</param>
    /// <returns><c>true</c> 助言した
    /// <c>false</c> 助言はしていない</returns>
    public static bool HasAdviceOnce(string key) {
		return GetBool(key);
	}

    /// <summary>
    /// この助言をしたことを記録する
    /// </summary>
    /// <param name="key">キー</param>
    public static void SetAdviceOnce(string key) {
		SetBool(key, true);
	}

    /// <summary>
    /// プラクティスモード中か否か
    /// </summary>
    /// <returns>プラクティスモードか否か</returns>
    public static bool IsPracticeMode() {
		return GetBool("IsPracticeMode");
	}

    /// <summary>
    /// プラクティスモード中か否かを設定する
    /// </summary>
    /// <param name="flg">プラクティスモード中かどうか</param>
    public static void SetPracticeMode(bool flg) {
		SetBool("IsPracticeMode", flg);
	}

    /// <summary>
    /// ローテの練習を解禁しているかどうか
    /// </summary>
    public static bool IsExtraMode() {
        return GetBool("IsExtraMode");
    }

    /// <summary>
    /// ローテの練習を解禁する
    /// </summary>
    /// <param name="flg">ローテ練習解禁設定</param>
    public static void SetExtraMode(bool flg) {
        SetBool("IsExtraMode", flg);
    }

    /// <summary>
    /// ステージをクリアしたことを設定する
    /// </summary>
    /// <param name="name">ステージ名</param>
    public static void SetStageClear(string name) {
        SetBool("StageClear" + name, true);
    }

    /// <summary>
    /// ステージをクリアしたかどうか
    /// </summary>
    public static bool IsStageClear(string name) {
        return GetBool("StageClear" + name);
    }

    /// <summary>
    /// ステージクリアタイムを設定する
    /// </summary>
    /// <param name="name">ステージ名</param>
    /// <param name="value">クリアタイム</param>
    public static void SetStageClearTime(string name, float value) {
        SetFloat("StageTime" + name, value);
    }

    /// <summary>
    /// ステージのクリアタイムを取得する
    /// </summary>
    /// <returns>The stage time.</returns>
	/// <param name="name">ステージ名</param>
	public static float GetStageClearTime(string name) {
        return GetFloat("StageTime" + name);
    }

    /// <summary>
    /// ステージクリアのランクを設定する
    /// </summary>
    /// <param name="name">ステージ名</param>
    /// <param name="rank">ランク</param>
    public static void SetStageClearRank(string name,string rank)
    {
        SetBool("StageRank" + name+rank, true);
    }

    /// <summary>
    /// ステージクリアのランクを取得する
    /// </summary>
	public static bool GetStageClearRank(string name, string rank)
    {
        return GetBool("StageRank" + name+rank);
    }
}
