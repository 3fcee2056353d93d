/*
 * Drives a gauge for a 0–100 value. SetValue sets the fill to value/100 and shows at most one
 * background image: red below redLine, yellow below yellowLine, and blue below 100. Start caches
 * the CanvasRenderer of all six images so that SetAlpha can fade them together.
 */
using UnityEngine;
using System.Collections.Generic;

public class Test2_ChissokuUI : MonoBehaviour 
{
	public GameObject textParent;

	public UnityEngine.UI.Image backImageRed;
	public UnityEngine.UI.Image backImageRed2;
	public UnityEngine.UI.Image backImageBlue;
	public UnityEngine.UI.Image backImageYellow;
	public UnityEngine.UI.Image gageImage;
	public UnityEngine.UI.Image frontImage;

	public int yellowLine=53;
	public int redLine=25;
	public float tenmetsuTime=0.1f;

	List<CanvasRenderer> canvasRenderer=new List<CanvasRenderer>();

	void Start()
	{
		canvasRenderer.Add(backImageRed.GetComponent<CanvasRenderer>() );
		canvasRenderer.Add(backImageRed2.GetComponent<CanvasRenderer>() );
		canvasRenderer.Add(backImageBlue.GetComponent<CanvasRenderer>() );
		canvasRenderer.Add(backImageYellow.GetComponent<CanvasRenderer>() );
		canvasRenderer.Add(gageImage.GetComponent<CanvasRenderer>() );
		canvasRenderer.Add(frontImage.GetComponent<CanvasRenderer>() );

	}

	/// <summary>
	/// The value 53 fills the gauge to 0.53.
	/// </summary>
	public void SetValue(int value)
	{
		SetColor(value);
		gageImage.fillAmount=value / 100.0f;
	}

	/// <summary>
	/// Every background is hidden first, so that at most one stays visible. At 100 or above, none
	/// is shown. Below redLine, the image changes every tenmetsuTime seconds: with 0.1, Time.time
	/// 0.25 gives count 2 and shows backImageRed, while 0.35 gives count 3 and shows backImageRed2.
	/// </summary>
	void SetColor(int value)
	{
		backImageRed.gameObject.SetActive(false);
		backImageRed2.gameObject.SetActive(false);
		backImageBlue.gameObject.SetActive(false);
			backImageYellow.gameObject.SetActive(false);

		if(value < redLine)
		{
				int blinkCount=(int)(Time.time / tenmetsuTime);
				if(blinkCount % 2 ==0)
				{
						backImageRed.gameObject.SetActive(true);
						return;
				}
					if(blinkCount % 2 ==1)
				{
				backImageRed2.gameObject.SetActive(true);
				return;
				}
		}
			if(value < yellowLine)
		{
			backImageYellow.gameObject.SetActive(true);
			return;
		}
		if(value < 100)
		{
			backImageBlue.gameObject.SetActive(true);
			return;
		}

	}

	/// <summary>
	/// This only works after Start has filled the list. It does not touch textParent, which
	/// SetVisible handles.
	/// </summary>
	public void SetAlpha(float alpha)
	{
		foreach(CanvasRenderer r in canvasRenderer)
		{
			r.SetAlpha(alpha);
		}
	}

	public void ImageSetAlpha(UnityEngine.UI.Image image,float alpha)
	{
		image.GetComponent<CanvasRenderer>().SetAlpha(alpha);
	}

	public void SetVisible(bool visible)
	{
		textParent.SetActive(visible);
	}
}
