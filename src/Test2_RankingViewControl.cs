/*
 * Clears every ranking text, then fills the texts in order from the entries of three stages until
 * the texts or the entries run out.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Test2_RankingViewControl : MonoBehaviour {
	public Text[] rankingText;

	void Start() {
		for (int i = 0; i < rankingText.Length; i++) {
			rankingText [i].text = string.Empty;
		}

		List<string> allStrings = new List<string> ();

		allStrings.AddRange (GetRankString("sorazima"));
		allStrings.AddRange (GetRankString("tenkuu_kai"));
		allStrings.AddRange (GetRankString("water_wood_kai"));

		for (int i = 0; i < Mathf.Min(allStrings.Count, rankingText.Length); i++) {
			// Example: the second entry becomes "2位", three spaces, then the entry string.
			rankingText [i].text = string.Empty + (i + 1) + "位" + "   " + allStrings[i];
		}

	}

	List<string> GetRankString(string stagename) {
		List<string> strings = new List<string> ();
		foreach (Test2_PlayerLogManager.ClearData d in Test2_PlayerLogManager.GetSortedClearDat (stagename, true))
			strings.Add (d.playerName + "   " + new Test2_TimeConverter (d.time).GetAllText ());

		return strings;
	}
}
