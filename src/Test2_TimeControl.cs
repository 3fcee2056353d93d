/*
 * Holds one static time scale that DeltaTime applies to Unity's frame delta. For example, a scale
 * of 0.5 with a delta of 0.02 gives 0.01.
 */
using UnityEngine;

/// <summary>
/// タイム制御
/// </summary>
public class Test2_TimeControl : MonoBehaviour {
	
	static float timeScale = 1f;
	
	public static float TimeScale {
		set {
            timeScale = value;
        }
		get {
            return timeScale;
        }
	}
	
	public static float DeltaTime {
		get {
			return timeScale * Time.deltaTime;
		}
	}

    public static void SetTimeScale(float value) {
        timeScale = value;
    }
	
	/// <summary>
	/// True for any scale below 1, including 0.
	/// </summary>
	public static bool IsSlow() {
		return TimeScale < 1f;
	}
}
