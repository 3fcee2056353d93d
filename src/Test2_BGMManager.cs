/*
 * Plays background music that survives scene loads, using one persistent instance and two
 * AudioSources taken in turn. PlayBGM clears the current source, starts the requested clip on the
 * other one and swaps the indices, so current always names the playing source. Each Update moves
 * the volume toward the target from SetBGMVolume and applies it to both sources. It also wraps
 * clips that have an additional section back from its end time to its start time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

// 独自BGM作らないとなぁと思った
public class Test2_BGMManager : SingletonMonoBehaviour<Test2_BGMManager> {
	[Serializable]
	public class BGMData {
		// ステージ固有の何か
		public string key;
		// 曲
		public AudioClip clip;
		// 追加設定
		public AdditionalSetting additional;
		// 追加設定クラス
		[Serializable]
		public class AdditionalSetting {
			// 追加設定を使用するか
			public bool isAdditional;
			// G1開始時点
			public float startTime;
			// G1終了時点
			public float endTime;
		}
		// その他曲設定
		public OtherSetting otherSetting;
		[Serializable]
		public class OtherSetting {
			public bool notLoop;
		}
	}
	public List<BGMData> BGM;

	// G1側 0
	// G2側 1
	private AudioSource[] bgmSource = new AudioSource[2];
	// フェードインの速度
	public float bgmFadeInSpeed = .8f;
	// フェードアウトの速度
	public float bgmFadeOutSpeed = 1.5f;

	private float currentBGMVolume = 1f;
	private float nextBGMVolume = 1f;

	// NOTE: すごい汚い実装だけど、とりあえず動くからオッケー
	// 現在流れているBGM
	private BGMData currentBGMData = null;
	// BGMのディクショナリー
	private Dictionary<string, BGMData> bgmDict;

	// 現在の再生先
	private int current;
	// 現在の再生先と逆
	private int next = 1;
	
	// 一度でも更新したか
	private bool onceUpdated = false;

	private bool prevHit;
	
	// AudioSourceの初期化をする
	public void Awake() {
		// Any copy other than the found instance destroys itself, leaving a single persistent
		// manager.
		if(this != Instance) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);

		// AudioListenerが無かったら追加
		if (FindObjectsOfType(typeof(AudioListener)).All(o => !((AudioListener)o).enabled)) {
			gameObject.AddComponent<AudioListener>();
		}

		bgmSource[0] = gameObject.AddComponent<AudioSource>();
		bgmSource[1] = gameObject.AddComponent<AudioSource>();

		// ディクショナリー化
		bgmDict = new Dictionary<string, BGMData>();
		// キーが被ってたら素通り
		Action<Dictionary<string, BGMData>, BGMData> addClipDict = (dict, c) => {
			// When keys repeat, the first entry in the BGM list wins.
			if (!dict.ContainsKey(c.key)) {
				dict.Add(c.key, c);
			}
		};
		// ディクショナリー化する
		BGM.ForEach(bgm => addClipDict(bgmDict, bgm));

		currentBGMVolume = nextBGMVolume = 1f;
	}

	// フェードインとフェードアウトを管理
	private void Update() {
		// G1/G2切り替え実装の無理やり感
		if (onceUpdated && currentBGMData != null && bgmSource[current].isPlaying) {
			if (currentBGMData.additional.isAdditional) {
				float start = currentBGMData.additional.startTime;
				float end = currentBGMData.additional.endTime;
				// The wrap keeps the overshoot: with start 10, end 70 and time 70.05, playback
				// resumes at 10.05.
				if (bgmSource[current].time > end) {
					// 終了時点より進んでいたら戻す
					bgmSource[current].time = start + (bgmSource[current].time - end);
				}
			}
		}

		// デバッグ B1最終がきつい
		if (Input.GetKey (KeyCode.M) && Application.isEditor) {
			bgmSource[current].time = currentBGMData.additional.endTime - 2f;
		}

		// フェード
		onceUpdated = true;
		// Fades step toward the target without passing it. At the default rates, 0 to 1 takes 1.25
		// s and 1 to 0 takes about 0.67 s.
		if (currentBGMVolume < nextBGMVolume) {
			currentBGMVolume = Math.Min (nextBGMVolume, 
				currentBGMVolume + bgmFadeInSpeed * Time.deltaTime);
		}
		if (currentBGMVolume > nextBGMVolume) {
			currentBGMVolume = Math.Max (nextBGMVolume, 
				currentBGMVolume - bgmFadeOutSpeed * Time.deltaTime);
		}
		// ボリューム反映
		bgmSource[current].volume = currentBGMVolume;
		// 次の再生先も設定しておく
		bgmSource[next].volume = currentBGMVolume;
	}

	// 今流れているBGMのAudioSourceを取得する
	public AudioSource GetBGMSource() {
		return bgmSource[current]; 
	}

	// 音量を設定
	public void SetBGMVolume(float value) {
		nextBGMVolume = value;
	}

	// 現在流れてるBGMの音量を取得する
	public float GetBGMVolume() {
		return bgmSource[current].volume;
	}

	// 再生位置を得る
	public float GetBGMPosition() {
		// Returns the fraction of the clip already played, from 0 to 1; PlayBGM's par argument
		// uses the same scale.
		return bgmSource[current].time / bgmSource[current].clip.length;
	}


	// BGMを再生する
	public void PlayBGM(string bgmName, float par = 0f) {
		if (!bgmDict.ContainsKey(bgmName)) {
			throw new ArgumentException(bgmName + " not found", "bgmName");
		}

		// 音量を最大にする
		SetBGMVolume(1f);

		// 同じBGMなら素通り
		if (bgmSource[current].clip == bgmDict[bgmName].clip) {
			// The volume reset above still applies here, so repeating a request restores full
			// volume without restarting the track. Because StopBGM clears the clip, the same track
			// can start again after a stop.
			return;
		}

		currentBGMData = bgmDict[bgmName];

		// 今までのBGMを止める
		bgmSource[current].Stop();
		// 今の設定をリセット
		bgmSource[current].clip = null;
		bgmSource[current].time = 0f;

		// 次のBGMを設定する
		bgmSource[next].clip = currentBGMData.clip;
		bgmSource[next].loop = !currentBGMData.otherSetting.notLoop;
		if (par != 0f) {
			// par seeks by fraction of length; for example, 0.5 on a 120 s clip starts at 60 s.
			bgmSource[next].time = bgmSource[next].clip.length * par;
		}

		// 再生開始
		bgmSource[next].Play ();

		// BGM再生先を切り替える
		int tmp = next;
		// After the swap, current names the source now playing and next names the cleared source
		// that the following PlayBGM will use.
		next = current;
		current = tmp;

		// 以前流れていたBGMから新しいBGMに切り替わったばかりなので、とりあえずfalseにしておく
		onceUpdated = false;
	}

	// BGMを止める
	public void StopBGM() {
		// 今までのBGMを止める
		bgmSource[current].Stop();
		// 今の設定をリセット
		bgmSource[current].clip = null;
	}
}
