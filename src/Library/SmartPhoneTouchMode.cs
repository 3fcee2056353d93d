/*
 * Kinds of touch input the touch receiver can report.
 */
namespace Library {
	public enum SmartPhoneTouchMode {
		None,
		Tap,
		Flick,
		LongTouch
	}
}
