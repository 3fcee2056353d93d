/*
 * Draws an on-screen menu that switches the player's wire, movement and jump control schemes and
 * resets the player's position. Each Select method stores the chosen toolbar index and writes the
 * matching mode into player.playerControl; wire selection also changes which gestures the input
 * listener detects, and jump selection shows only the matching input plane. Start runs the
 * selectors once so the stored indices and scene objects match the modes already set on the
 * player.
 */
using UnityEngine;
using PlayerSpace;
using FlickParser;

public class ControlSelectGUI : MonoBehaviour {

	public FlickParserListener inputListener;
	public GUISkin guiSkin;
	public Player player;
	public GameObject jumpTouchPlane;
	public GameObject jumpButtonPlane;

	bool open = false;
	int wireModeNum;
	int moveModeNum;
	int jumpModeNum;

	// Use this for initialization
	void Start () {

		// Maps each current mode to its toolbar index; a mode outside these nine leaves that index
		// at 0 with nothing applied.
		if (player.playerControl.wireMode == PlayerControl.WIREMODE.GRABSCREEN) {SelectWireMode (0);}
		if (player.playerControl.wireMode == PlayerControl.WIREMODE.WIRETOGGLE) {SelectWireMode (1);}
		if (player.playerControl.wireMode == PlayerControl.WIREMODE.FLICKCUT) {SelectWireMode (2);}

		if (player.playerControl.moveMode == PlayerControl.MOVEMODE.PUNICONONLY) {SelectMoveMode (0);}
		if (player.playerControl.moveMode == PlayerControl.MOVEMODE.GRAVITYPULL) {SelectMoveMode (1);}
		if (player.playerControl.moveMode == PlayerControl.MOVEMODE.GRAVITYONLY) {SelectMoveMode (2);}

		if (player.playerControl.jumpMode == PlayerControl.JUMPMODE.GRAVITY) {SelectJumpMode (0);}
		if (player.playerControl.jumpMode == PlayerControl.JUMPMODE.CHARTOUCH) {SelectJumpMode (1);}
		if (player.playerControl.jumpMode == PlayerControl.JUMPMODE.BUTTON) {SelectJumpMode (2);}
	}

	public void SelectWireMode(int num){

		this.wireModeNum = num;

		if (num == 0) {
			player.playerControl.wireMode = PlayerControl.WIREMODE.GRABSCREEN;
			// GRABSCREEN turns off flick and tap detection; the other two wire modes turn both on.
			inputListener.setting.checkFlick = false;
			inputListener.setting.checkTap = false;

		}

		if (num == 1) {
			player.playerControl.wireMode = PlayerControl.WIREMODE.WIRETOGGLE;
			inputListener.setting.checkFlick = true;
			inputListener.setting.checkTap = true;
		}

		if (num == 2) {
			player.playerControl.wireMode = PlayerControl.WIREMODE.FLICKCUT;
			inputListener.setting.checkFlick = true;
			inputListener.setting.checkTap = true;
		}

		// Every wire mode change cuts any active wire, including the call from Start.
		player.WireCut ();
	}

	void SelectMoveMode(int num){

		this.moveModeNum = num;

		if(num == 0) {
			player.playerControl.moveMode = PlayerControl.MOVEMODE.PUNICONONLY;
		}
		if(num == 1) {
			player.playerControl.moveMode = PlayerControl.MOVEMODE.GRAVITYPULL;
		}
		if(num == 2) {
			player.playerControl.moveMode = PlayerControl.MOVEMODE.GRAVITYONLY;
		}
	}

	void SelectJumpMode(int num){

	this.jumpModeNum = num;

		// Each jump mode activates at most one of the two input planes; GRAVITY hides both.
		if (num == 0) {
			player.playerControl.jumpMode = PlayerControl.JUMPMODE.GRAVITY;
			this.jumpButtonPlane.SetActive(false);
			this.jumpTouchPlane.SetActive(false);
		}
		if(num == 1) {
			player.playerControl.jumpMode = PlayerControl.JUMPMODE.CHARTOUCH;
			this.jumpButtonPlane.SetActive(false);
			this.jumpTouchPlane.SetActive(true);
		}
		if (num == 2) {
			player.playerControl.jumpMode = PlayerControl.JUMPMODE.BUTTON;
			this.jumpButtonPlane.SetActive(true);
			this.jumpTouchPlane.SetActive(false);
		
		}
	}

	void OnGUI() {

		GUI.skin = guiSkin;
		
		if (GUI.Button (new Rect (0, Screen.height - 30, 50, 30), "SELECT")) {
			open = !open;
		}

		if (GUI.Button (new Rect (60, Screen.height - 30, 50, 30), "RESET")) {
			player.ResetPosition();
		}

		if(open){
			// Rows stack upward from the SELECT and RESET buttons, 60 pixels apart and 50 high
			// each.
			Rect wireRect = new Rect(0, Screen.height - 210, 240, 50);
			Rect moveRect = new Rect(0, Screen.height - 150, 240, 50);
			Rect jumpRect = new Rect(0, Screen.height - 90, 240, 50);

			int wmn = GUI.Toolbar(wireRect, wireModeNum, new string[]{"GRABSCREEN","WIRETOGGLE","FLICKCUT"});
			int mmn = GUI.Toolbar(moveRect, moveModeNum, new string[]{"PUNICON","GRAVITYPULL","GRAVITYONLY"});
			int jmn = GUI.Toolbar(jumpRect, jumpModeNum, new string[]{"GRAVITY","CAHRTOUCH","BUTTON"});

			// GUI.Toolbar returns the current index every frame, so applying only on change keeps
			// SelectWireMode from cutting the wire each frame.
			if (wireModeNum != wmn) {
				SelectWireMode (wmn);
			}

			if(moveModeNum != mmn){
				SelectMoveMode(mmn);
			}

			if (jumpModeNum != jmn) {
				SelectJumpMode(jmn);
			}
		}
	}
}
