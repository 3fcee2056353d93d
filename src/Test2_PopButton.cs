/*
 * Scales popImage between zero and its starting size: it grows while the pointer is over it or
 * after ClickOpen, and shrinks after the pointer leaves. popUpSpeed and popDownSpeed are fractions
 * of full size per second. With clickOpen set, hovering does not open it and only ClickOpen does.
 * Off, called by the home screen's ResetPopButton, collapses it at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Test2_PopButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	public Image popImage;
	public bool clickOpen;
	public float popUpSpeed = 1;
	public float popDownSpeed = 1;
	float currentScale;
	float startScale = 1;

	bool IsEnter{
		set;get;
	}

	void Start () {
		startScale = popImage.transform.localScale.x;
	}
	
	void Update () {
		if (IsEnter) {
			currentScale = Mathf.Min (1, currentScale + popUpSpeed * Time.deltaTime);
		}

		if (!IsEnter) {
			currentScale = Mathf.Max (0, currentScale - popDownSpeed * Time.deltaTime);
		}

		// Applied every frame, so the image's editor scale is used only as startScale.
		popImage.transform.localScale = Vector3.one * (currentScale * startScale);
	}

	public void OnPointerEnter (PointerEventData eventData)
	{
		if (clickOpen) {
			return;
		}

		IsEnter = true;
	}

	public void ClickOpen()
	{
		IsEnter = true;
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		IsEnter = false;
	}

	/// <summary>
	/// Calls Update so the zero scale is applied within this call.
	/// </summary>
	public void Off()
	{
		IsEnter = false;
		currentScale = 0;
		Update ();
	}
}
