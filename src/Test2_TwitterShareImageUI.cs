/*
 * The result on the share image that the Twitter window's capture takes. Test2_TimeAttackControl sets
 * it at time up or clear; each frame the texts show the stage name, the stage number (blank in
 * practice), the clear time as Test2_TimeConverter writes it or the progress as a percentage, and the
 * rank (blank at time up).
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_TwitterShareImageUI : MonoBehaviour {
	static string s_stageName = string.Empty;
	static string s_stageNumber = string.Empty;
	static string s_result = string.Empty;
	static string s_rank = string.Empty;

	public Text stageNameText;
	public Text stageNumberText;
	public Text resultText;
	public Text rankText;

	public static void SetNormalTimeUp(string stageName, int stageNumber, float shinchoku) {
		Set(stageName, stageNumber.ToString(), GetParText(shinchoku), string.Empty);
	}

	public static void SetPracticeTimeUp(string stageName, float shinchoku) {
		Set(stageName, string.Empty, GetParText(shinchoku), string.Empty);
	}

	public static void SetNormalClear(string stageName, int stageNumber, float time, string rank) {
		Set(stageName, stageNumber.ToString(), new Test2_TimeConverter(time).GetAllText(), rank);
	}

	public static void SetPracticeClear(string stageName, float time, string rank) {
		Set(stageName, string.Empty, new Test2_TimeConverter(time).GetAllText(), rank);
	}

	static void Set(string stageName, string stageNumber, string result, string rank) {
		s_stageName = stageName;
		s_stageNumber = stageNumber;
		s_result = result;
		s_rank = rank;
	}

	// As the time-up panel writes it: rounded to a whole percent, at most 99.
	static string GetParText(float shinchoku) {
		return Mathf.Min(99, (int)(shinchoku * 100 + 0.5f)) + "%";
	}

	void Update() {
		stageNameText.text = s_stageName;
		stageNumberText.text = s_stageNumber;
		resultText.text = s_result;
		rankText.text = s_rank;
	}
}
