/*
 * On pointer down, flips a saved config flag and shows OnImage or OffImage to match its state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Test2_ConfigButton : MonoBehaviour, IPointerDownHandler {
	public Sprite OnImage;
	public Sprite OffImage;
	Image image;

	public bool reverse;
	public string flagName = string.Empty;

	// Use this for initialization
	void Start () {
		image = GetComponent<Image> ();
		UpdateSprite ();
	}

	void UpdateSprite() {
		bool isOn = IsOn ();
		image.sprite = isOn ? OnImage : OffImage;
	}

	public void Switch() {
		bool isOn = IsOn ();
		SetFlag (!isOn);
		UpdateSprite ();
	}

	/// <summary>
	/// The XOR with reverse inverts what is stored. With reverse set, a stored true shows as off,
	/// and SetFlag applies the same XOR, so each switch still flips the shown state.
	/// </summary>
	bool IsOn() {
		return Test2_SaveControl.GetConfigSetting (flagName) ^ reverse;
	}

	void SetFlag(bool isOn) {
		Test2_SaveControl.SetConginSetting (flagName, isOn ^ reverse);
	}

	public void OnPointerDown(PointerEventData e) {
		Switch ();
	}
}
