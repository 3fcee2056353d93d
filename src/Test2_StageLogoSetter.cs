/*
 * At Start, copies this object's Image sprite to every listed image, or does nothing if that
 * sprite is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_StageLogoSetter : MonoBehaviour 
{
	public Image[] images;

	// Use this for initialization
	void Start ()
	{
		Sprite sprite = this.GetComponent<Image>().sprite;
		if( sprite == null ){
			return;
		}

		foreach( var image in images ){
			image.sprite = sprite;
		}
	}
}
