/*
 * Fades the shared music out while the hit manager reports a hit, and brings it back when the hit
 * ends. The first hit saves the volume, and each frame then lowers it by fadeOutSpeed per second
 * until it reaches 0. At that point it records the play position and stops the track. When the hit
 * clears, it replays restartBGM, from the recorded position if DoRestart is set, and restores the
 * saved volume.
 */
using UnityEngine;

public class Test2_MusicStopArea : MonoBehaviour {
	public Test2_HitManager hitManager;
	private bool stopped;
	private bool bgmStopped;
	private float par;
	private float savedVolume;
	public float fadeOutSpeed = 1f;
	public bool DoRestart = false;
	public string restartBGM;

	private void Start () {
		if (this.hitManager == null) {
			this.hitManager = GetComponent<Test2_HitManager> ();
		}
	}

	// Update is called once per frame
	private void Update () {
		if (this.hitManager.IsHit && !stopped) {
			stopped = true;
			// 音量記録
			savedVolume = SingletonMonoBehaviour<Test2_BGMManager>.Instance.GetBGMVolume();
		}

		if (stopped && !bgmStopped) {
			float vol = SingletonMonoBehaviour<Test2_BGMManager>.Instance.GetBGMVolume();
			vol = Mathf.Min(1f, Mathf.Max(0f, vol - this.fadeOutSpeed * Time.deltaTime));
			SingletonMonoBehaviour<Test2_BGMManager>.Instance.SetBGMVolume (vol);
			if (vol == 0f) {
				this.bgmStopped = true;
				// 再生位置記録
				par = SingletonMonoBehaviour<Test2_BGMManager>.Instance.GetBGMPosition();

				SingletonMonoBehaviour<Test2_BGMManager>.Instance.StopBGM();
			}
		}

		if (!this.hitManager.IsHit && stopped) {

			float resPar = this.DoRestart ? par : 0;
			SingletonMonoBehaviour<Test2_BGMManager>.Instance.PlayBGM(this.restartBGM, resPar);
			// This must follow PlayBGM, which resets the target volume to 1.
			SingletonMonoBehaviour<Test2_BGMManager>.Instance.SetBGMVolume (savedVolume);
			stopped = false;
			bgmStopped = false;
		}
	}
}
