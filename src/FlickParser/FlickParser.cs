/*
 * Turns raw touches and the held left mouse button into tap, flick and long-touch events, and
 * sends each kind to the front-most listener under the touch's start point. Each frame, Update
 * calls UpdateAllTouchData. It reads the current touches and keeps one TouchData per finger id in
 * touchDatas. That TouchData collects screen points and elapsed time until the finger is gone.
 * Listeners are resolved once, when a touch first appears. A touch is promoted to long touch while
 * it is held, and is classified as a tap or flick only when it ends.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FlickParser
{
	public class FlickParser : MonoBehaviour {
		/// <summary>
		/// Thresholds for classifying a touch; the distance is in screen pixels, the time in
		/// seconds.
		/// </summary>
		public FlickParserSetting setting;

		// nonpublic variables
		private List<TouchData> touchDatas = new List<TouchData> ();
		/// <summary>
		/// Running counter that gives every new touch a distinct id, which listeners use to match a
		/// long-touch end to its start.
		/// </summary>
		private int idCount;
		/// <summary>
		/// True while the mouse button was held on the previous frame, so the first held frame
		/// reports zero deltaPosition.
		/// </summary>
		private bool prevHit;

		// const
		private enum TouchMode{
			NULL,
			LONGTOUCH,
			TAP,
			FLICK,
			SIZE
		}

		// setting
		[System.Serializable]
		public class FlickParserSetting{
			/// <summary>
			/// Seconds a touch must be held before it becomes a long touch.
			/// </summary>
			public float flickTimeSplit = 0.6f;
			/// <summary>
			/// Maximum pixel distance from start to latest point for a release to count as a tap.
			/// </summary>
			public float flickDistanceSPlit = 21f;
		}
			
		// inner class
		private class TouchData{
			/// <summary>
			/// TouchData holds one finger's history in screen coordinates; the points list is never
			/// empty, because it gets its first point on creation.
			/// </summary>
			public TouchMode touchMode;
			public int id;
			public int fingerID;
			public float deltaTime;
			public FlickParserListener tapListener;
			public FlickParserListener flickListener;
			public FlickParserListener longTouchListener;
			public List<Vector2> points;
			/// <summary>
			/// Points are raw screen positions; they are converted to world space only when event
			/// args are built.
			/// </summary>
			public Vector2 startPoint{get{ return points [0];} }
			public Vector2 endPoint{get{ return points [points.Count - 1]; } }

			public TouchData(int fingerID, int id){
				this.fingerID = fingerID;
				this.id = id;
				this.touchMode = TouchMode.NULL;
				points = new List<Vector2> ();
				deltaTime = 0;
			}

			/// <summary>
			/// Called once per frame the finger is present, so deltaTime adds up the total hold
			/// time.
			/// </summary>
			public void Update(MyTouch touch){
				points.Add (touch.position);
				deltaTime += touch.deltaTime;
			}
		}

		// inner class
		private class ZIndex{
			/// <summary>
			/// ZIndex ranks hit listeners; isBack marks an empty starting value that any real
			/// candidate replaces.
			/// </summary>
			public bool isBack;
			public float listenerZIndex;
			public float objectZPosition;
			public int orderInLayer;

			// return new Backobject
			public ZIndex(){
				isBack = true;
			}

			public ZIndex(float listenerZIndex, float objectZPosition, int orderInLayer){
				this.listenerZIndex = listenerZIndex;
				this.objectZPosition = objectZPosition;
				this.orderInLayer = orderInLayer;
				isBack = false;
			}

			/// <summary>
			/// Returns true when the argument should replace this one: always when this is the
			/// empty value, else by the listener zIndex (higher wins), then on a tie by the sorting
			/// order (higher wins), then on a tie by a smaller z position. Example: current
			/// (zIndex 0, order 1, z 5) against candidate (0, 0, 3): zIndex is equal and order is
			/// lower, so the current one stays.
			/// </summary>
			public bool ArgIsFront(ZIndex zindex){
				if (this.isBack) {
					return true;
				}
				if (this.listenerZIndex != zindex.listenerZIndex) {
					return this.listenerZIndex < zindex.listenerZIndex;
				}

				if (this.orderInLayer != zindex.orderInLayer) {
					return this.orderInLayer < zindex.orderInLayer;
				}

				if (this.objectZPosition > zindex.objectZPosition) {
					return true;
				}
					
				return false;
			}
		}


		// inner class
		private class MyTouch{
			public Vector2 deltaPosition;
			public Vector2 position;
			public float deltaTime;
			public int fingerId;

			public MyTouch(UnityEngine.Touch touch){
				deltaPosition = touch.deltaPosition;
				position = touch.position;
				deltaTime = touch.deltaTime;
				fingerId = touch.fingerId;
			}

			public MyTouch(Vector2 deltaPosition,Vector2 position, float deltaTime, int fingerId){
				this.deltaPosition = deltaPosition;
				this.position = position;
				this.deltaTime = deltaTime;
				this.fingerId = fingerId;
			}
		}


		/// <summary>
		/// Returns the front-most listener under the screen point that accepts this touch kind, or
		/// null when none qualifies.
		/// </summary>
		private FlickParserListener GetHitListener(MyTouch touch, TouchMode touchMode){
			FlickParserListener target = null;
			ZIndex zIndex = new ZIndex();

			Vector2 raycastVec = Camera.main.ScreenToWorldPoint(touch.position);
			// raycastVec
			RaycastHit2D[] hits =  Physics2D.RaycastAll(raycastVec, Vector2.zero);


			// A zero-direction RaycastAll returns every collider overlapping the world point. Hits
			// are unordered, so each one is ranked through ZIndex.
			foreach(RaycastHit2D hit in hits){
				// getcomponent
				FlickParserListener listener = hit.collider.gameObject.GetComponent<FlickParserListener> ();
				// if noflick listener,cotinew
				if(listener == null){
					continue;
				}
				// not tap listen , continew
				if (touchMode == TouchMode.TAP && listener.CheckTap == false) {
					continue;
				}
				// not flick listen ,continew
				if (touchMode == TouchMode.FLICK && listener.CheckFlick == false) {
					continue;
				}
				// not longTouch listen, continew
				if (touchMode == TouchMode.LONGTOUCH && listener.CheckLongTouch == false) {
					continue;
				}

				// get orderitnlayer
				int orderInLayer = 0;
				// Objects without a SpriteRenderer rank with sorting order 0.
				SpriteRenderer render = hit.collider.gameObject.GetComponent<SpriteRenderer> ();
				if (render) {
					orderInLayer = render.sortingOrder;
				}
				// new zindx
				ZIndex currentZIndex = new ZIndex (listener.ZIndex, listener.gameObject.transform.position.z, orderInLayer);
				// The first qualifying hit always wins over the empty ZIndex; later hits replace
				// it only if ArgIsFront says so.
				if (zIndex.ArgIsFront (currentZIndex)) {
					zIndex = currentZIndex;
					target = listener;
				}
			}
			return target;
		}


		private TouchData MakeNewTouchData(MyTouch touch){
			// The post-increment keeps ids unique across touches even when finger ids are reused.
			TouchData touchData = new TouchData (touch.fingerId, idCount++);

			touchData.Update (touch);
			// get listener
			touchData.tapListener = GetHitListener (touch, TouchMode.TAP);
			touchData.flickListener = GetHitListener (touch, TouchMode.FLICK);
			touchData.longTouchListener = GetHitListener (touch, TouchMode.LONGTOUCH);
			return touchData;
		}

		private bool IsEqualTouch(TouchData touchData, MyTouch touch){
			if (touchData.fingerID != touch.fingerId) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Matches on finger id alone; if there were duplicates the last one would be returned, but
		/// UpdateAllTouchData adds at most one per id.
		/// </summary>
		private TouchData GetEqualTouchData(MyTouch touch){
			TouchData target = null;
			foreach (TouchData touchData in touchDatas) {
				if (IsEqualTouch (touchData, touch)) {
					target = touchData;
				}
			}
			return target;
		}

		/// <summary>
		/// Converts the stored screen start and latest points to world space and packs them with
		/// the total hold time and touch id.
		/// </summary>
		private FlickParserArgs GetTouchEventArgs(TouchData touchData){
			Vector2 startPoint = Camera.main.ScreenToWorldPoint(touchData.startPoint);
			Vector2 endPoint = Camera.main.ScreenToWorldPoint(touchData.endPoint);

			return new FlickParserArgs(startPoint, endPoint, touchData.deltaTime, touchData.id);
		}

		// wirte by my hand
		private bool IsLongTouch(TouchData touchData){
			// Order matters: an existing long touch stays long, and any other decided mode blocks
			// promotion.
			if (touchData == null) {
				return false;
			}
			if (touchData.touchMode == TouchMode.LONGTOUCH) {
				return true;
			}
			if (touchData.touchMode != TouchMode.NULL) {
				return false;
			}

			// if touch>click
			{
				// When the object only listens for long touch, the touch is promoted on its second
				// frame without waiting, because no tap or flick could be delivered anyway.
				bool onlyLongTouch = touchData.touchMode == TouchMode.NULL;
				// and hasnt click&&tapListenr : return true
				onlyLongTouch &= touchData.longTouchListener != null;
				onlyLongTouch &= touchData.tapListener == null;
				onlyLongTouch &= touchData.flickListener == null;
				if (onlyLongTouch) {
					return true;
				}
			}
			// Otherwise promotion waits for the time threshold; with the default 0.6 s and 60 fps
			// frames that is about 36 frames.
			bool flickTimeOver = touchData.deltaTime >= setting.flickTimeSplit;

			if (flickTimeOver) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Measures pixels from the first to the last point and ignores the path between. Example:
		/// (100,100) to (110,115) is about 18.0 ≤ 21, so it is a tap.
		/// </summary>
		private bool IsTap(TouchData touchData){
			bool isTap = (touchData.endPoint - touchData.startPoint).magnitude <= setting.flickDistanceSPlit;
			return isTap;
		}

		private void UpdateTouchData(TouchData touchData, MyTouch touch){
			touchData.Update (touch);
		}

		private void SendLongTouchStart(TouchData touchData){
			// if touchlistener exist, call longtouchstart 
			if (touchData.longTouchListener != null) {
				touchData.longTouchListener.CallLongTouchStart (GetTouchEventArgs (touchData));
			}
		}

		private void SendLongTouchUpdate(TouchData touchData){
			// if touchlistener exist, call longtouchupdate
			if (touchData.longTouchListener != null) {
				touchData.longTouchListener.CallLongTouchUpdate (GetTouchEventArgs (touchData));
			}
		}

		private void SendEndTouch(TouchData touchData){
			FlickParserArgs e = GetTouchEventArgs (touchData);

			// if touch mode is NULL
			if (touchData.touchMode == TouchMode.NULL) {
				// A touch never promoted is decided at release: short distance sends a tap,
				// otherwise a flick, each only if that listener exists.
				if (IsTap (touchData)) {
					// if hastaplistenr , call
					if (touchData.tapListener != null) {
						touchData.tapListener.CallTap (e);
					}
				} else {
					// if hasflicklistener, call
					if (touchData.flickListener != null) {
						touchData.flickListener.CallFlick (e);
					}

				}
			}
			// if touchmode is longtouch
			if (touchData.touchMode == TouchMode.LONGTOUCH) {
				// if haslongtouchlistener, call
				if (touchData.longTouchListener != null) {
					touchData.longTouchListener.CallLongTouchEnd (e);
				}
			}
		}

		private void SetLongTouch(TouchData touchData){
			touchData.touchMode = TouchMode.LONGTOUCH;
		}

		// interface function ---------------
		// mouse input:true
		// touch input:false / unity inspector execute error
		private bool HasMouseInput(){
			// Any touch disables mouse input, so both sources never feed the parser in the same
			// frame.
			if (Input.touchCount != 0) {
				return false;
			}

			return Input.GetMouseButton (0); 
		}

		/// <summary>
		/// Last mouse position, used to compute deltaPosition on the following held frame.
		/// </summary>
		private Vector3 _GetMouseInput_prevPosition = Vector2.zero;
		/// <summary>
		/// Returns null when the button is not held, and updates prevHit as it goes.
		/// </summary>
		private MyTouch GetMouseInput(){
			MyTouch myTouch = null;

			if (HasMouseInput ()) {
				// The fixed fingerId -1 makes the mouse one continuous TouchData across frames.
				int fingerId = -1;
				Vector2 deltaPosition = Vector2.zero;
				if (prevHit) {
					deltaPosition = Input.mousePosition - _GetMouseInput_prevPosition;
				}

				myTouch = new MyTouch (deltaPosition,Input.mousePosition, Time.deltaTime ,fingerId);
				_GetMouseInput_prevPosition = Input.mousePosition;
				prevHit = true;
			} else {
				prevHit = false;
			}

			return myTouch;
		}


		private MyTouch[] ConvertMyTouchOneFinger(MyTouch[] multiFinger){
			// no input, no multi
			if (multiFinger.Length <= 1) {
				return multiFinger;
			}

			MyTouch[] ret = new MyTouch[1];
			// always return first finger
			ret [0] = multiFinger [0];

			return ret;
		}

		private MyTouch[] GetMyTouch(){
			MyTouch[] ret;

			bool hasMouse = HasMouseInput ();
			// Touches fill the array first and the mouse takes the last slot, which exists only
			// when HasMouseInput is true.
			ret = new MyTouch[Input.touches.Length + (hasMouse ? 1 : 0)];

			for (int i = 0; i < Input.touches.Length; i++) {
				ret[i] = new MyTouch (Input.touches [i]);
			}
			// GetMouseInput is not null here, because HasMouseInput was true just above.
			if (hasMouse) {
				ret [ret.Length - 1] = GetMouseInput ();
			}

			return ret;
		}

		/// <summary>
		/// First pass: create or advance a TouchData for each current touch. Second pass: end every
		/// TouchData whose finger id is not present this frame.
		/// </summary>
		private void UpdateAllTouchData(){
			// get Touch
			MyTouch[] touches = GetMyTouch ();
			// update touch data
			foreach (MyTouch myTouch in touches) {
				// get equal
				TouchData touchData = GetEqualTouchData (myTouch);
				// if unavail ,add
				if (touchData == null) {
					// A new touch only records its first point and listeners; classification
					// starts on its next frame.
					touchDatas.Add (MakeNewTouchData (myTouch));
				}
				// if have to ,update
				if (touchData != null) {
					// The point is appended before IsLongTouch runs, so the time check includes
					// this frame.
					UpdateTouchData (touchData, myTouch);
					// if the touch is "longtouch"、update longtouch
					if (touchData.touchMode == TouchMode.NULL && IsLongTouch (touchData)) {
						SetLongTouch (touchData);

						SendLongTouchStart (touchData);
					}
					// Every later frame of a long touch sends an update carrying the latest point.
					if (touchData.touchMode == TouchMode.LONGTOUCH) {
						SendLongTouchUpdate (touchData);
					}
				}
			}
			// end touch,send end events
			for (int i = 0; i < touchDatas.Count; i++) {
				// A touch counts as ended when no current touch shares its finger id.
				TouchData touchData = touchDatas [i];
				// if not touch, cotinew
				bool isEnded = true;
				foreach (MyTouch touch in touches) {
					if (IsEqualTouch (touchData, touch)) {
						isEnded = false;
					}
				}

				// if touch is ended
				if (isEnded) {
					// call send
					SendEndTouch(touchData);
					// remove from list
					touchDatas.RemoveAt (i);
					// Steps back after RemoveAt so the element shifted into index i is not
					// skipped.
					i--;
				}
			}
		}


		/// <summary>
		/// Runs all input handling once per frame.
		/// </summary>
		void Update () {
			UpdateAllTouchData ();
		}
	}
}
