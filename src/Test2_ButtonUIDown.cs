/*
 * Raises the listed rects by dist while a pointer is down on this object, and lowers them on
 * release or exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Test2_ButtonUIDown : MonoBehaviour, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler {
	public RectTransform[] rects;
	public float dist = 10;

	/// <summary>
	/// up makes each raise happen once and be undone once, so repeated downs or an exit followed by
	/// a release never drift the rects. Null entries are skipped.
	/// </summary>
	bool up;

	public void OnPointerDown(PointerEventData e) {
		if (!up) {
			foreach (RectTransform rect in rects) {
				if (rect == null) 
				continue;
				Vector2 p = rect.anchoredPosition;
				p.y += dist;
				rect.anchoredPosition = p;
			}
		}
		up = true;
	}
	public void OnPointerExit(PointerEventData e) {
		OnPointerUp (e);
	}
	public void OnPointerUp(PointerEventData e) {
		if (up) {
			foreach (RectTransform rect in rects) {
				if (rect == null) 
				continue;
				Vector2 p = rect.anchoredPosition;
				p.y -= dist;
				rect.anchoredPosition = p;
			}
		}
		up = false;
	}
}
