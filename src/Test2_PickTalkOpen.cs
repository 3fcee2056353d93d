/*
 * A speech bubble that grows to full size when opened through ClickOpen and shrinks once the
 * pointer has left and endLifeMax seconds have passed. A small image is shown only while the
 * bubble is fully collapsed. Each opening picks a random line, half the time from the list for the
 * highest StageOpen flag set, otherwise, or when no flag is set, from talkList.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Test2_PickTalkOpen : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	public Image popImage;
	public Image popImageSmall;
	public Text talkText;
	public float popUpSpeed = 1;
	public float popDownSpeed = 1;
	/// <summary>
	/// Runs from 0 to 1 and is multiplied by startScale, the image's size in the editor.
	/// </summary>
	float currentScale;
	float startScale = 1;

	public float endLifeMax = 3;
	float endLife;

	public    string[]    talkList;
    public    string[]    stageTalk1;
    public    string[]    stageTalk2;
    public    string[]    stageTalk3;
    public    string[]    stageTalk4;

	bool IsEnter{
		set;get;
	}

	void Start () {
		startScale = popImage.transform.localScale.x;
	}
	
	void Update () {
		// Counts down without a floor; once below zero, only IsEnter keeps the bubble up.
		endLife -= Time.deltaTime;
		
		if (IsEnter || endLife >= 0) {
			currentScale = Mathf.Min (1, currentScale + popUpSpeed * Time.deltaTime);
		}

		if (!IsEnter && endLife < 0) {
			currentScale = Mathf.Max (0, currentScale - popDownSpeed * Time.deltaTime);
		}

		popImage.transform.localScale = Vector3.one * (currentScale * startScale);
		bool hidden = currentScale < 0.0001f;
		// The small image is fully opaque only while the bubble is collapsed, and invisible
		// otherwise.
		popImageSmall.color = new Color (1, 1, 1, hidden ? 1 : 0);
	}

	public void OnPointerEnter (PointerEventData eventData)
	{

	}

	public void ClickOpen()
	{
		OpenPop ();
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		IsEnter = false;
	}

	void OpenPop()
	{
		IsEnter = true;
		endLife = endLifeMax;

		// The integer Random.Range excludes its maximum, so this yields 0 or 1 with equal chance.
		int decide = Random.Range(0, 2);
		string[] data = null;
		if (decide == 1) {
			data = GetStageTalkData();
		}

		if (data == null) {
			data = talkList;
		}

		talkText.text = data[Random.Range(0, data.Length)];
	}


	/// <summary>
	/// Checked from 4 down, so the highest open stage decides which list is used.
	/// </summary>
	string[] GetStageTalkData(){
		if (Test2_SaveControl.GetBool("StageOpen4")) {
			return  stageTalk4;
		}

		if (Test2_SaveControl.GetBool("StageOpen3")) {
			return  stageTalk3;
		}
		
		if (Test2_SaveControl.GetBool("StageOpen2")) {
			return  stageTalk2;
		}

		if (Test2_SaveControl.GetBool("StageOpen1")) {
			return  stageTalk1;
		}

		return null;
	}

	/// <summary>
	/// Collapses the bubble and applies the scale in the same call; endLife is left as is, so the
	/// collapse only holds once that countdown has passed.
	/// </summary>
	public void Off()
	{
		IsEnter = false;
		currentScale = 0;
		Update ();
	}
}
