/*
 * Shows the stored account name and its button only when an access response exists. Kaijo resets
 * the stored access and refreshes the display.
 */
using UnityEngine;

public class Test2_HomeTwitterConfig : MonoBehaviour 
{
	public UnityEngine.UI.Text accountName;
	public GameObject button;

	void Start () 
	{
		SetValues();
	}
	
	public void SetValues()
	{
		var twres=Test2_TwitterWindow.MakeAccsesTakenResponce();

		if(twres == null)
		{
			accountName.gameObject.SetActive(false);
			button.SetActive(false);
		}

		if(twres != null)
		{
			accountName.gameObject.SetActive(true);
			button.SetActive(true);
			// The screen name is shown with an "@" in front.
			accountName.text="@" + twres.ScreenName;
		}
	}

	public void Kaijo()
	{
		Test2_TwitterWindow.ResetAccessTaken();
		SetValues();
	}

}
