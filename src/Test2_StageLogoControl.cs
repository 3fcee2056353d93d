/*
 * Fades the logo in and out through its canvas renderer. It stays hidden for onDist seconds, fades
 * in over onTime, holds for distTime, fades out over offTime, then stays hidden. The clock
 * advances each frame unless stopping is set, and SetPowerdView forces full opacity. The result is
 * scaled by maxAlpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_StageLogoControl : MonoBehaviour 
{
	public float onDist = 1f;
	public float onTime = 2f;
	public float distTime = 5f;
	public float offTime = 3f;
	public float maxAlpha = 1f;
	public bool stopping = false;
	private bool poweredView = false;

	Test2_ActionGameSystem actionGameSystem;
	Test2_TimeAttackUI timeAttackUI;

	Image			image;
	CanvasRenderer	canvasRenderer;

	private float nowTime = 0;
	private bool setted = false;

	// Use this for initialization
	void Start () 
	{
		image 			= this.GetComponent<Image>();
		canvasRenderer 	= this.GetComponent<CanvasRenderer>();

		actionGameSystem = GameObject.Find( "ActionGameSystem" ).GetComponent<Test2_ActionGameSystem>();
		timeAttackUI = GameObject.Find( "TimeAttackUI"     ).GetComponent<Test2_TimeAttackUI>();

	}
	
	// Update is called once per frame
	void Update () {
		if( ! stopping ){
			nowTime += Time.deltaTime;
		}

		if( ! setted ){
			if( this.GetAlpha() >= 0.5 ){
				setted = true;
			}
		}

		canvasRenderer.SetAlpha( GetAlpha() );
	}

	private float GetAlpha()
	{
		return this._GetAlphaScale() * maxAlpha;
	}

	private float _GetAlphaScale()
	{
		if( poweredView ) return 1f;

		float now 	 = nowTime;
		float onDis	 = onDist;
		float onEnd  = onDis  + onTime;
		float disEnd = onEnd  + distTime;
		float offEnd = disEnd + offTime;

		if( now < onDis ){
			return 0f;
		}
		else if( now < onEnd ){
			// With the defaults, at now = 2 this gives (2 - 1) / 2 = 0.5.
			return (now - onDis) / onTime;
		}
		else if( now < disEnd ){
			return 1f;
		}
		else if( now < offEnd ){
			// With the defaults disEnd is 8 and offEnd is 11, so at now = 9.5 the scale is 1 - 1.5
			// / 3 = 0.5.
			return 1f - (( now - disEnd ) / offTime );
		}

		return 0;
	}

	public void SetPowerdView( bool flg )
	{
		poweredView = flg;
	}
}
