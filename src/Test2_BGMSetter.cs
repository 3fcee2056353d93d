/*
 * At Start, asks the shared music manager to play bgmName, or a random pick of bgmName and
 * bgmName2 when both are set. With uwagaki off, it only does this while the manager's current
 * AudioSource is silent.
 */
using UnityEngine;

public class Test2_BGMSetter : MonoBehaviour {
	public bool uwagaki = true;
	public string bgmName = string.Empty;
	public string bgmName2 = string.Empty;

	// Use this for initialization
	void Start () {
		if (uwagaki || !SingletonMonoBehaviour<Test2_BGMManager>.Instance.GetBGMSource().isPlaying) {
			if (this.bgmName != string.Empty) {
				if (this.bgmName2 == string.Empty) {
					SingletonMonoBehaviour<Test2_BGMManager>.Instance.PlayBGM(this.bgmName);
				} else {
					// Range(0, 9) returns 0 to 8, five of which are even, so bgmName is chosen 5
					// times in 9.
					string playName = Random.Range(0, 9) % 2 == 0 ? this.bgmName : this.bgmName2;
					SingletonMonoBehaviour<Test2_BGMManager>.Instance.PlayBGM(playName);
				}
			}
		}
	}
}
