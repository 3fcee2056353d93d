/*
 * Connects this object's FlickParserListener events to the player's PlayerControl handlers, so
 * touches on this object drive the player. It also holds handlers that show a LineRenderer from
 * the long-touch start to the current point while the touch is held, and hide it on end.
 */
using UnityEngine;
using FlickParser;

using PlayerSpace;

// player control
// this script ,write lineo render
public class InputListener : MonoBehaviour {
	public Player player;

	// save this renderer
	private LineRenderer lineRenderer;
	// save this listener
	private FlickParserListener flickParserListener;

	/// <summary>
	/// Components are cached in OnEnable, which runs before Start, so they exist when Start
	/// subscribes handlers.
	/// </summary>
	private void OnEnable(){
		// get component
		lineRenderer = GetComponent<LineRenderer> ();
		flickParserListener = GetComponent<FlickParserListener> ();
	}

	/// <summary>
	/// Uses +=, so calling this twice would deliver each event twice.
	/// </summary>
	private void SetPlayerControlEvents(){
		flickParserListener.TapEvent += player.playerControl.TapFunc;
		flickParserListener.FlickEvent += player.playerControl.FlickFunc;
		flickParserListener.LongTouchStartEvent += player.playerControl.LongTouchStartFunc;
		flickParserListener.LongTouchUpdateEvent += player.playerControl.LongTouchUpdateFunc;
		flickParserListener.LongTouchEndEvent += player.playerControl.LongTouchEndFunc;
	}

	private void SetPuniconUpdateEvents(){
		lineRenderer.enabled = false;
		flickParserListener.LongTouchStartEvent += SetPunicon;
		flickParserListener.LongTouchUpdateEvent += UpdatePunicon;
		flickParserListener.LongTouchEndEvent += RemovePunicon;
	}

	// Use this for initialization
	void Start () {
		SetPlayerControlEvents ();
		SetPuniconUpdateEvents ();
	}
	
	private void SetPunicon(FlickParserArgs e){
		lineRenderer.enabled = true;
	}

	/// <summary>
	/// Line index 0 is fixed at the touch start and index 1 follows the latest point.
	/// </summary>
	private void UpdatePunicon(FlickParserArgs e){
		lineRenderer.SetPosition (0, e.startPoint);
		lineRenderer.SetPosition (1, e.currentPoint);
	}

	private void RemovePunicon(FlickParserArgs e){
		lineRenderer.enabled = false;
	}
}
