/*
 * Fills the ending result board with the times and ranks of stages 1 to 5 from save data. It also
 * shows the total time from the time-attack timer with an overall rank, and builds the share
 * message put in Test2_TwitterWindow.tweetString.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_EndingTimeSet : MonoBehaviour {
	public Text[] stageTime;
	public Text[] clearRank;

	public Text allTime;
	public Text allRank;
	public Color sRankColor;

	public float rankTime_S;
	public float rankTime_A;

	void Awake() {

	}
	
	void Start() {
		// Per-stage ranks appear only if at least one stage is rank S; otherwise every rank text
		// is blank.
		bool anyRankS = false;
		for (int i = 1; i <= 5; i++) {
			anyRankS |= (Test2_SaveControl.GetStageRank (i) == "S");
		}

		float allTimeValue = Test2_TimeAttackControl.s_passedTime;

		for (int i = 1; i <= 5; i++) {
			stageTime [i - 1].text = GetTimeText (Test2_SaveControl.GetStageTime (i));

			string rankString = Test2_SaveControl.GetStageRank (i);
			clearRank [i - 1].text = anyRankS ? GetRankText (rankString) : string.Empty;
		}
		allTime.text = GetTimeText (allTimeValue);
		string allRankString = GetAllRank (allTimeValue);
		allRank.text = allRankString;
		// The only other value GetAllRank can return is "S", so only an S total gets sRankColor.
		if (allRankString != "A" && allRankString != string.Empty) {
			allRank.color = sRankColor;
		}

		string congratulations = allRankString == "S" ? "！Congratulations！" : string.Empty;
		string twitterString = "PC向け同人フリゲ「ニュー・スーパーフックガール」Extraモード  トータルタイム{0}でクリアした！";
		string twitterStringNotExtra = "PC向け同人フリゲ「ニュー・スーパーフックガール」をクリアした！";

		// " ランク" and the letter are added only for A or S; an S also gets the congratulations
		// text.
		twitterString += (allRankString == "A" || allRankString == "S" ? " ランク" + allRankString : string.Empty) + congratulations;
		// Outside extra mode the whole message is replaced. The replacement has no {0}, so the
		// Format call below leaves it unchanged.
		if (!Test2_SaveControl.GetBool ("IsExtraMode")) {
			twitterString = twitterStringNotExtra;
		}
		twitterString += " #NewSuperHookGirl";

		Test2_TwitterWindow.tweetString = string.Format(twitterString, GetTimeText(allTimeValue));
	}

	/// <summary>
	/// Both comparisons are strict. With rankTime_S 600 and rankTime_A 900, 599 gives S, 600 gives
	/// A, and 900 gives an empty string.
	/// </summary>
	string GetAllRank(float val) {
		if (val < rankTime_S) {
			return "S";
		}
		if (val < rankTime_A) {
			return "A";
		}
		return string.Empty;
	}

	string GetTimeText(float val) {
		return new Test2_TimeConverter (val).GetAllText ();
	}

	/// <summary>
	/// Only S, A and B pass through; any other value shows as blank.
	/// </summary>
	string GetRankText(string str) {
		if (str == "S") {
			return str;
		}
		if (str == "A") {
			return str;
		}
		if (str == "B") {
			return str;
		}
		return string.Empty;
	}

	string GetRankTextLast(string str) {
		if (str == "S") {
			return str;
		}
		if (str == "A") {
			return str;
		}
		return string.Empty;
	}
}
