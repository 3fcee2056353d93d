/*
 * Per-object receiver for FlickParser. Its settings decide which touch kinds it accepts and how it
 * ranks against other objects hit at the same point, and its Call methods forward events to
 * whatever handlers other scripts have subscribed.
 */
using UnityEngine;
using System;

namespace FlickParser
{
	public class FlickParserListener : MonoBehaviour {
		public FlickParserListenerSetting setting;

		/// <summary>
		/// Read by FlickParser.GetHitListener; a false flag skips this object for that kind, so a
		/// listener behind it can receive the event instead.
		/// </summary>
		public bool CheckTap{ get{ return setting.checkTap; } }
		public bool CheckFlick{ get{ return setting.checkFlick; } }
		public bool CheckLongTouch{ get{ return setting.checkLongTouch; } }
		/// <summary>
		/// First key in FlickParser's ranking; a higher value is treated as further in front.
		/// </summary>
		public float ZIndex{ get{ return setting.zIndex; } }

		/// <summary>
		/// Plain delegates that other scripts add to with +=; each Call method below does nothing
		/// when no handler is subscribed.
		/// </summary>
		public System.Action<FlickParserArgs> TapEvent;
		public System.Action<FlickParserArgs> FlickEvent;
		public System.Action<FlickParserArgs> LongTouchStartEvent;
		public System.Action<FlickParserArgs> LongTouchUpdateEvent;
		public System.Action<FlickParserArgs> LongTouchEndEvent;

		[Serializable]
		public class FlickParserListenerSetting{
			public float zIndex;
			public bool checkTap = true;
			public bool checkFlick = true;
			public bool checkLongTouch = true;
		}

		/// <summary>
		/// Invoked by FlickParser with world-space args.
		/// </summary>
		public void CallTap(FlickParserArgs e){
			if (TapEvent != null) {
				TapEvent(e);
			}
		}

		public void CallFlick(FlickParserArgs e){
			if (FlickEvent != null) {
				FlickEvent(e);
			}
		}

		public void CallLongTouchStart(FlickParserArgs e){
			if (LongTouchStartEvent != null) {
				LongTouchStartEvent(e);
			}
		}
		public void CallLongTouchUpdate(FlickParserArgs e){
			if (LongTouchUpdateEvent != null) {
				LongTouchUpdateEvent(e);
			}
		}

		public void CallLongTouchEnd(FlickParserArgs e){
			if (LongTouchEndEvent != null) {
				LongTouchEndEvent(e);
			}
		}
	}
}
