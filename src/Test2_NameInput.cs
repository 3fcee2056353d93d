/*
 * Lets a player type a name of up to lengthMax characters on on-screen kana or alphanumeric
 * keyboards. It suggests past names from the player log that extend what has been typed. The name
 * is a static field, so other scripts read PlayerName and edit it through AddBack and Exchange.
 * The input UI stays hidden until the first mouse press, and after that Update mirrors the name
 * and deletes a character on right click. OKAction ends input, hands control to the player and
 * logs the name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Library;

public class Test2_NameInput : SingletonMonoBehaviour<Test2_NameInput> {
	const int lengthMax = 12;

	private static string _playerName = string.Empty;
	public static string PlayerName {
		get {
			return _playerName;
		}
	}

	// Use this for initialization
	void Start () {
		// The static field outlives scene loads, so each entry screen starts from an empty name.
		_playerName = string.Empty;
		SetHiragana ();
		actionGameSystem = GameObject.Find ("ActionGameSystem").GetComponent<Test2_ActionGameSystem> ();
		stageLogoControl.SetPowerdView (true);
		UpdateSugest ();
	}

	void UpdateSugest() {
		List<string> sugestStrings = GetSugest (PlayerName);
		for (int i = 0; i < sugest.Length; i++) {
			if (i < sugestStrings.Count) {
				sugest [i].SetText (sugestStrings [i]);
				int sugestNum = Test2_PlayerLogManager.GetNameCount (sugestStrings [i]);
				sugest [i].SetNum (sugestNum);
			} else {
				sugest [i].SetText (string.Empty);
				sugest [i].SetNum (0);
			}
		}
	}

	/// <summary>
	/// Walks the log from newest to oldest and keeps names strictly longer than now that start with
	/// it. Duplicates are dropped through the set, and the walk stops when every suggestion slot is
	/// full. Example: now "あ" with the log あい, か, あい, あう gives あう then あい.
	/// </summary>
	List<string> GetSugest(string now) {
		List<string> strings = new List<string> ();
		HashSet<string> addedNames = new HashSet<string> ();
		for (int i = Test2_PlayerLogManager.playerData.Count - 1; i >= 0; i--) {
			string s = Test2_PlayerLogManager.playerData [i].playerName;
			// Besides excluding exact matches, this length check keeps Substring within s.
			if (s.Length <= now.Length) {
				continue;
			}
			if (s.Substring (0, now.Length) == now &&
				!addedNames.Contains(s)) {
				strings.Add (s);
				addedNames.Add (s);
				if (strings.Count >= sugest.Length) {
					break;
				}
			}

			//strとかだと、str_ってのとかも出てくる様になる
		}
		return strings;
	}

	// Update is called once per frame
	void Update () {
		if (!started) {
			if (Input.GetMouseButtonDown (1) || Input.GetMouseButton (0)) {
				uiParent.SetActive (true);
				started = true;
				stageLogoControl.SetPowerdView (false);
				UpdateSugest ();
			}
		}
		if (started && !ended) {
			// The name changes through buttons and static calls, so comparing with the shown text
			// finds edits, and suggestions are rebuilt only then.
			if (nameText.text != PlayerName) {
				nameText.text = PlayerName;
				UpdateSugest ();
			}

			if (Input.GetMouseButtonDown (1)) {
				PushBack ();
			}
		}
	}

	/// <summary>
	/// The three layers share the same row and column layout, so GetHenkan can cycle a character
	/// through plain, voiced and small or semi-voiced forms. '＊' marks a slot that has no form.
	/// </summary>
	private string[][] hiragana = new string[][] {
		new string[] {
        //-- 通常50
        "あいうえお",
		"かきくけこ",
		"さしすせそ",
		"たちつてと",
		"なにぬねの",
		"はひふへほ",
		"まみむめも",
		"や　ゆ　よ",
		"らりるれろ",
		"わ　を　ん"
	},
	new string[] {
		//-- 濁点25
        "＊＊＊＊＊",
		"がぎぐげご",
		"ざじずぜぞ",
		"だぢづでど",
		"＊＊＊＊＊",
		"ばびぶべぼ",
		"＊＊＊＊＊",
		"＊＊＊＊＊",
		"＊＊＊＊＊",
		"＊＊＊＊＊"
	},
	new string[] {
		//-- 小文字7
        "ぁぃぅぇぉ",
		"＊＊＊＊＊",
		"＊＊＊＊＊",
		"＊＊＊＊＊",
		"＊＊＊＊＊",
		"ぱぴぷぺぽ",
		"＊＊＊＊＊",
		"ゃ＊ゅ＊ょ",
		"＊＊＊＊＊",
		"ゎ＊＊＊＊"
	}
	};
	private string[][] katakana = new string[][] {
		new string[] {
        //-- 通常50
        "アイウエオ",
		"カキクケコ",
		"サシスセソ",
		"タチツテト",
		"ナニヌネノ",
		"ハヒフヘホ",
		"マミムメモ",
		"ヤ　ユ　ヨ",
		"ラリルレロ",
		"ワ　ヲ　ン"
	},
	new string[] {
		//-- 濁点25
        "＊＊＊＊＊",
		"ガギグゲゴ",
		"ザジズゼゾ",
		"ダヂヅデド",
		"＊＊＊＊＊",
		"バビブベボ",
		"＊＊＊＊＊",
		"＊＊＊＊＊",
		"＊＊＊＊＊",
		"＊＊＊＊＊"
	},
	new string[] {
		//-- 小文字7
        "ァィゥェォ",
		"＊＊＊＊＊",
		"＊＊＊＊＊",
		"＊＊＊＊＊",
		"＊＊＊＊＊",
		"パピプペポ",
		"＊＊＊＊＊",
		"ャ　ュ　ョ",
		"＊＊＊＊＊",
		"ヮ＊＊＊＊",
	}};

	private string[] alphabet = new string[] {
		"０Ｐ＋－＊",
		"９ＯＬ＞）",
		"８ＩＫ＜（",
		"７ＵＪＭ＠",
		"６ＹＨＮ＆",
		"５ＴＧＢ％",
		"４ＲＦＶ＄",
		"３ＥＤＣ＃",
		"２ＷＳＸ？",
		"１ＱＡＺ！",
	};

	public Test2_StageLogoControl stageLogoControl;

	public UnityEngine.UI.Text nameText;
	public GameObject uiParent;

	Test2_ActionGameSystem actionGameSystem;

	public void SetHiragana() {
		SetKeyBoard (hiragana [0]);
	}

	public void SetKatakana() {
		SetKeyBoard (katakana [0]);
	}

	public void SetAlphabet() {
		SetKeyBoard (alphabet);
	}

	/// <summary>
	/// Each string fills one key group, and its Update is called so the new text appears. Only the
	/// first kana layer is ever passed in.
	/// </summary>
	public void SetKeyBoard(string[] str) {
		for (int i = 0; i < str.Length; i++) {
			aiueoParent [i].str = str [i];
			aiueoParent [i].Update ();
		}
	}

	bool started;
	bool ended;

	public Test2_PlayerNameButton[] sugest;

	public Test2_AIUEOParent[] aiueoParent;

	public void HeadHenkan() {
		if (PlayerName.Length == 0) {
			return;
		}
		_playerName = PlayerName.Substring (0, PlayerName.Length - 1) + GetHenkan (PlayerName [PlayerName.Length - 1]);
	}

	/// <summary>
	/// Finds c in the hiragana, then the katakana tables, at layer gyo, row retsu and column num.
	/// It then steps to the same spot in the following layers, wrapping around and skipping '＊'.
	/// Example: は becomes ば, ば becomes ぱ, and ぱ wraps back to は. A character found nowhere, and
	/// '＊' itself, is returned unchanged.
	/// </summary>
	char GetHenkan(char c) {
		string[][][] strings = new string[][][] {
			hiragana,
			katakana
		};

		for (int typeCount = 0; typeCount < strings.Length; typeCount++) {
			for (int gyo = 0; gyo < strings [typeCount].Length; gyo++) {
				for (int retsu = 0; retsu < strings [typeCount] [gyo].Length; retsu++) {
					for (int num = 0; num < strings [typeCount] [gyo] [retsu].Length; num++) {
						if (c != '＊' && strings [typeCount] [gyo] [retsu] [num] == c) {
							int loopCount = 1;
							while (true) {
								char nextChar = strings [typeCount] [(gyo + loopCount) % strings [typeCount].Length] [retsu] [num];
								if (nextChar != '＊') {
									return nextChar;
								}
								loopCount++;
							}
						}
					}
				}
			}
		}

		return c;
	}

	/// <summary>
	/// An empty name is ignored. Setting ended stops Update from editing or mirroring the name.
	/// </summary>
	public void OKAction() {
        if (PlayerName == string.Empty)
        {
            return;
        }
		actionGameSystem.player.canControl = true;
		Test2_CameraMain cameraMain = actionGameSystem.camera.GetComponent<Test2_CameraMain> ();
		cameraMain.canCameraExpend = true;
		uiParent.SetActive (false);
		stageLogoControl.stopping = false;
		Test2_PlayerLogManager.AddPlayerData (PlayerName);
		ended = true;
		Test2_AdviceComment.Set (PlayerName + "さんがスタートしました", 4, Test2_AdviceComment.FaceMode.基本, Test2_AdviceComment.FaceMode.基本);
	}

	public void PushSpace() {
		if (PlayerName.Length < lengthMax) {
			_playerName += "　";
		}
	}

	public void PushBack() {
		if (PlayerName.Length >= 1) {
			_playerName = PlayerName.Substring (0, PlayerName.Length - 1);
		}
	}

	/// <summary>
	/// Appends, then cuts to lengthMax; 11 characters plus "あい" keeps only "あ".
	/// </summary>
	public static void AddBack(string s) {
		_playerName += s;
		_playerName = _playerName.Substring (0, Mathf.Min(_playerName.Length, lengthMax));
	}

	public static void Exchange(string s) {
		_playerName = s;
		_playerName = _playerName.Substring (0, Mathf.Min(_playerName.Length, lengthMax));
	}
}
