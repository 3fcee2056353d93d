/*
 * At Start, labels the stage from the ActionGameSystem it finds by name. Outside practice mode,
 * texts show the stage number and images get the matching number sprite. In practice mode, texts
 * are blank and images are transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_StageNumberSetter : MonoBehaviour 
{
	private Test2_ActionGameSystem actionGameSystem;
	
	public Sprite transParent;
	public Text[] text;
	public Sprite[] numSprite;
	public Image[] image;
	
	void Start () {
		actionGameSystem = GameObject.Find( "ActionGameSystem" ).GetComponent<Test2_ActionGameSystem>(); 

		bool practice = actionGameSystem.stageMode == Test2_ActionGameSystem.StageMode.Practice;

		foreach( var txt in text ){
			txt.text = ( ! practice ? "ステージ" + actionGameSystem.stageNumber :
			            string.Empty );
		}


		foreach( var img in image ){
			// Stage numbers start at 1, so stage 1 uses numSprite[0]; out-of-range numbers leave
			// an image unchanged.
			int index = actionGameSystem.stageNumber - 1;
			if( index >= 0 && index < numSprite.Length ){
				img.sprite = ( ! practice ? numSprite[ actionGameSystem.stageNumber - 1 ] :
					          transParent );
			}
		}
	}
	
}
