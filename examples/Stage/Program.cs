/*
 * The start: builds one stage (StageScene) and plays it frame by frame (1/60 s) from scripted input,
 * as a player at the mouse and keyboard would: the mouse ahead of the player walks, the space bar
 * jumps, the left button throws the hook where the mouse points and letting go drops it. It prints
 * the player's progress about once a second and, at the end, the clear result.
 */
using System;
using UnityEngine;

public static class Program {
	public static void Main() {
		Host.Reset();
		Stage s = StageScene.Build();
		Transform player = s.player.transform;
		Test2_SendHookAction hook = s.player.GetComponent<Test2_SendHookAction>();
		Vector3 anchor = new Vector3(39, 7, 0);	// bottom of the hook anchor over the pit
		int phase = 0, count = 0, frame = 0;
		bool space = false, button = false;

		while (frame < 60 * 60 && s.timeAttackUI.GetMode() != Test2_TimeAttackUI.Mode.CLEAR_RESULT) {
			Vector3 p = player.position;
			Vector3 aim = s.camera.WorldToScreenPoint(p) + new Vector3(200, 0, 0);
			count++;
			if (phase == 0 && p.x > 5.5f) { phase = 1; count = 0; }			// jump the block
			if (phase == 1) space = count < 15;
			if (phase == 1 && p.x > 27.5f) { phase = 2; count = 0; }		// jump at the pit
			if (phase == 2) space = count < 30;
			if (phase == 2 && count >= 15) aim = s.camera.WorldToScreenPoint(anchor);
			if (phase == 2 && count == 15) button = true;				// throw the hook
			if (phase == 2 && button && (p.x > 38 || count > 75 || count > 30 && !hook.IsHookSending())) {
				button = false;												// let go
				phase = 3;
			}
			if (p.y < -3 && phase != 4) { phase = 4; space = button = false; }	// fell: wait for the respawn
			if (phase == 4 && p.y > 0 && p.x < 25) { phase = 1; count = 15; }
			Host.Mouse(aim);
			Host.Key(KeyCode.Space, space);
			Host.MouseButton(0, button);
			Host.Frame(1 / 60f);
			frame++;
			if (frame % 60 == 0)
				Console.WriteLine("t={0,5:F2}s player=({1,6:F2},{2,6:F2}) rest={3}.{4} mode={5}", Time.time, player.position.x, player.position.y,
					s.timeAttackUI.RestTime.text, s.timeAttackUI.RestTimeMilliSec.text, s.timeAttackUI.GetMode());
		}

		Test2_TimeAttackUI ui = s.timeAttackUI;
		Console.WriteLine("mode={0} at t={1:F2}s", ui.GetMode(), Time.time);
		Console.WriteLine("clear time {0}'{1}  stage time {2}'{3}", ui.ClearTime.text, ui.ClearTimeMilli.text, ui.StageTime.text, ui.StageTimeMilli.text);
		Console.WriteLine("rank {0}", ui.clearRankS.activeSelf ? "S" : ui.clearRankA.activeSelf ? "A" : ui.clearRankB.activeSelf ? "B" : "C");
		for (int i = 0; i < ui.rankingText.Length; i++)
			if (ui.rankingParent[i].activeSelf) Console.WriteLine("ranking {0}: {1}", i + 1, ui.rankingText[i].text);
		int n = s.system.stageNumber;
		Console.WriteLine("saved stage {0} time {1:F2} rank {2}, clear time {3:F2}", n, Test2_SaveControl.GetStageTime(n),
			Test2_SaveControl.GetStageRank(n), Test2_SaveControl.GetStageClearTime(n.ToString()));
	}
}
