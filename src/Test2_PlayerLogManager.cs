/*
 * Keeps play records in three static lists (death, clear and player entries) plus a count per
 * player name, and stores them as one delimited string through Test2_SaveControl. Start loads once
 * per process and saves on every later call, so the lists outlive scene changes. Each list is
 * written as a "Key,count" header followed by that many records, with records split by '|' and
 * fields by ','. Loading reads a header and then takes exactly count records after it. The query
 * methods scan the clear list by stage code to count clears, sort records and compute a rank.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;
using System.Globalization;


/// <summary>
/// プレイヤーの記録管理
/// </summary>
public class Test2_PlayerLogManager : SingletonMonoBehaviour<Test2_PlayerLogManager> {

    const string fileName = "PlayLog.txt";
    /// <summary>
    /// GetFloderPath and GetDataPath join this under Application.dataPath with backslashes.
    /// </summary>
    const string folderPath = "Resources\\Save";
    /// <summary>
    /// Key handed to Test2_SaveControl, which adds its own prefix, to hold the whole serialized
    /// log.
    /// </summary>
    const string prefKey = "PlayerLogManager";

	/// <summary>
	/// 死亡記録のデータ
	/// </summary>
	public class DeathData {

        public const string Key = "DeathData";

		public string playerName;
		public string stageCode;
		public Vector2 position;

		public DeathData(string playerName, string stageCode, Vector2 position) {
			this.playerName = playerName;
			this.stageCode = stageCode;
			this.position = position;
		}

		public static DeathData Load(StreamReader sr) {
			return Load(sr.ReadLine());
		}

        /// <summary>
        /// Expects name, stage, x and y in that order. Floats are parsed with the current culture,
        /// the same culture GetString formats them with.
        /// </summary>
        public static DeathData Load(string str) {

            string[] strs = str.Split(',');
			return new DeathData(
				strs[0],
				strs[1],
				new Vector2(float.Parse(strs[2]), float.Parse(strs[3])));
		}

		/// <summary>
		/// 保存用の文字列取得
		/// </summary>
		/// <returns>The string.</returns>
		public string GetString() {
			return playerName + "," +
				stageCode + "," +
				position.x + "," + 
				position.y;
		}
	}

	/// <summary>
	/// クリア記録のデータ
	/// </summary>
	public class ClearData {
        /// <summary>
        /// Sentinel written to both coordinates of lastHitGround when a six-field record carries no
        /// position.
        /// </summary>
        const float INF = 10000f;

        public const string Key = "ClearData";

		public string playerName;
		public string stageCode;
		/// <summary>
		/// A shinchoku of 1 or more counts as a clear in GetClearCount and in GetSortedClearDat
		/// with clearLimit. Higher values sort and rank first.
		/// </summary>
		public float shinchoku;
		public float time;
		public string day;
		public string minute;
		public Vector2 lastHitGround;
		
		
		public ClearData(string playerName, string stageCode, float shinchoku, float time, string day, string minute, Vector2 lastHitGround) {
			this.playerName = playerName;
			this.stageCode = stageCode;
			this.shinchoku = shinchoku;
			this.time = time;
			this.day = day;
			this.minute = minute;
			this.lastHitGround = lastHitGround;
		}

		public static ClearData Load(StreamReader sr) {
			return Load(sr.ReadLine());
		}

        /// <summary>
        /// Accepts six fields, where lastHitGround becomes (-INF, -INF), or eight fields. Any other
        /// count returns null so that LoadFromPref can drop the record.
        /// </summary>
        public static ClearData Load(string str) {

            string[] strs = str.Split(',');

            if(strs.Length == 6) {
                return new ClearData(
				    strs[0],
				    strs[1],
				    float.Parse(strs[2], CultureInfo.InvariantCulture),
				    float.Parse(strs[3], CultureInfo.InvariantCulture),
				    strs[4],
				    strs[5],
                    new Vector2(-INF, -INF));
            }
            if(strs.Length == 8) {
                return new ClearData(
				    strs[0],
				    strs[1],
				    float.Parse(strs[2], CultureInfo.InvariantCulture),
				    float.Parse(strs[3], CultureInfo.InvariantCulture),
				    strs[4],
				    strs[5],
                    new Vector2(float.Parse(strs[6], CultureInfo.InvariantCulture), float.Parse(strs[7], CultureInfo.InvariantCulture)));
            }

            return null;
		}
		
		/// <summary>
		/// 文字列取得
		/// </summary>
		/// <returns>The string.</returns>
		public string GetString() {
			// Always writes eight fields in invariant culture, so reading the result back takes
			// the eight-field branch of Load.
			return playerName + "," +
				stageCode + "," +
				shinchoku.ToString(CultureInfo.InvariantCulture) + "," +
				time.ToString(CultureInfo.InvariantCulture) + "," +
				day + "," +
				minute + "," +
				lastHitGround.x.ToString(CultureInfo.InvariantCulture) + "," + 
				lastHitGround.y.ToString(CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// プレイヤー記録のデータ
	/// </summary>
	public class PlayerData {

        public const string Key = "PlayerData";

		public string playerName;
		public string day;
		public string minute;
		
		public PlayerData(string playerName, string day, string minute) {
			this.playerName = playerName;
			this.day = day;
			this.minute = minute;
		}
		
        public static PlayerData Load(string str) {
            // Only the first three comma fields are used, and fewer than three throws when
            // indexed.
            string[] arr = str.Split(new char[]{ ',' });
			return new PlayerData(arr[0], arr[1], arr[2]);
		}
		
		/// <summary>
		/// データを文字列に変換して取得
		/// </summary>
		/// <returns>The string.</returns>
		public string GetString() {
			return playerName + ","
					+ day + ","
					+ minute;
		}
	}

	/// <summary>
	/// 死亡データのリスト
	/// </summary>
	public static List<DeathData> deathData = new List<DeathData>();
	/// <summary>
	/// クリアデータのリスト
	/// </summary>
	public static List<ClearData> clearData = new List<ClearData>();
	/// <summary>
	/// プレイヤーデータのリスト
	/// </summary>
	public static List<PlayerData> playerData = new List<PlayerData>();
	/// <summary>
	/// 名前の重複データ
	/// </summary>
	static Dictionary<string, int> nameCount = new Dictionary<string, int>();

	/// <summary>
	/// Static, so it stays true across scenes for the rest of the process. It makes Start read the
	/// stored log only once.
	/// </summary>
	static bool loaded = false;

	/// <summary>
	/// The first Start in a process replaces the lists with stored data. Every later Start writes
	/// the in-memory lists back out.
	/// </summary>
	void Start() {

		if(!loaded) {
		    Load();
            loaded = true;
		} else {
            Save();
        }
	}

	/// <summary>
	/// 保存データ全削除
	/// </summary>
	public static void DeleteAll() {
        // Saving after the clears overwrites the stored string with three headers that each have a
        // count of zero.
        deathData.Clear();
        clearData.Clear();
        playerData.Clear();
        nameCount.Clear();

        Save();
	}

	/// <summary>
	/// ステージのクリアした回数を取得
	/// </summary>
	/// <returns>The stage clear count.</returns>
	/// <param name="stageCode">Stage code.</param>
	public static int GetClearCount(string stageCode) {

		int cnt = 0;

		foreach(var dat in clearData) {

            if(dat.stageCode == stageCode) {
                // Records for the stage with shinchoku below 1 are skipped, so only full clears
                // are counted.
                if (dat.shinchoku < 1f)
                    continue;

				cnt++;
			}
		}

		return cnt;
	}

	/// <summary>
	/// クリアした複製ステージのデータをソート
	/// </summary>
	/// <returns>The sorted clear dat.</returns>
	/// <param name="stageCode">Stage code.</param>
	public static List<ClearData> GetSortedClearDat(string stageCode, bool clearLimit = false) {

		List<ClearData> list = new List<ClearData>();

		foreach(var dat in clearData) {

			if(dat.stageCode == stageCode) {

				if (clearLimit) {
					if(dat.shinchoku < 1f)
						continue;
				}

				list.Add(dat);
			}
		}

		// Example: for records (shinchoku 0.5, time 20), (1.0, 40) and (1.0, 30), the sorted order
		// is (1.0, 30), (1.0, 40), (0.5, 20).
		list.Sort(CompareClearData);

		return list;
	}

	/// <summary>
	/// クリアデータの比較
	/// </summary>
	/// <returns>比較結果</returns>
	/// <param name="a">比較するデータ</param>
	/// <param name="b">比較されるデータ</param>
	static int CompareClearData(ClearData a, ClearData b) {

		// 進捗早い順
		if(a.shinchoku != b.shinchoku) {
			// Mathf.Sign returns a float, hence the cast. If a has 0.5 and b has 1.0, the sign of
			// 0.5 is 1, so a sorts after b.
			return (int)Mathf.Sign(b.shinchoku - a.shinchoku);
		} else {
			// 時間早い順
			if(a.time != b.time) {
				// Reached only when progress is equal. A shorter time gives a negative result and
				// sorts earlier.
				return Math.Sign(a.time - b.time);
			}
		}

		// 同着
		return 0;
	}

	/// <summary>
	/// ステージの記録ランキングを取得
	/// </summary>
	/// <returns>The stage clear rank.</returns>
	/// <param name="time">Time.</param>
	/// <param name="stageCode">Stage code.</param>
	public static int GetStageClearRank(float time, float shinchoku, string stageCode) {

		// Starts at 1 and adds one for every same-stage record that beats the query: either higher
		// progress, or equal progress with a strictly shorter time. Example: for records (1.0,
		// 30), (1.0, 50) and (0.8, 20), the query (1.0, 40) is only beaten by (1.0, 30), so the
		// rank is 2. Ties do not push the rank down.
		int rank = 1;

		foreach(var dat in clearData) {

			if(dat.stageCode != stageCode)
				continue;

			if(dat.shinchoku < shinchoku)
				continue;
			
			if(dat.shinchoku > shinchoku) {
				rank++;
				continue;
			}

			if(dat.time < time) {
				rank++;
				continue;
			}
		}

		return rank;
	}

	/// <summary>
	/// ステージのプレイヤーの総数取得
	/// </summary>
	/// <returns>The stage player count.</returns>
	/// <param name="stageCode">Stage code.</param>
	public static int GetStagePlayerCount(string stageCode) {

		int cnt = 0;

		// Counts every record for the stage, including those with shinchoku below 1.
		foreach(var dat in clearData) {

            if(dat.stageCode == stageCode) {
				cnt++;
			}
		}

		return cnt;
	}

	/// <summary>
	/// 読み込み
	/// </summary>
	public static void Load() {
		LoadFromPref();
	}

	/// <summary>
	/// PlayerPrefsから読み込み
	/// </summary>
	static void LoadFromPref() {

		// Fresh lists are made first, so anything added before loading is discarded.
		deathData = new List<DeathData>();
		clearData = new List<ClearData>();
		playerData = new List<PlayerData>();
		nameCount = new Dictionary<string, int>();

		string[] str = Test2_SaveControl.GetStr(prefKey).Split('|');

		// j walks the '|' pieces. Example: "ClearData,2|a|b|PlayerData,1|c|" splits into six
		// pieces. The header at 0 loads pieces 1 and 2, leaving j at 2. The loop step moves to the
		// header at 3, which loads piece 4. The trailing empty piece has fewer than two fields and
		// is skipped.
		for(int j=0; j < str.Length; j++) {
            string s = str[j];

			var strs = s.Split(',');

			if(strs.Length < 2) {
				continue;
			}

			string key = strs[0];
			int length = int.Parse(strs[1]);
			
			for(int i=0; i < length; i++) {
                // Death records are passed over by advancing j without parsing, so deathData stays
                // empty after this load.
                if (key == DeathData.Key) {
                    // 死亡データはここで弾く
                    j++;
                }
                if (key == ClearData.Key) {
                    // Indexing str[j + 1] relies on the header count matching the number of
                    // records that follow it.
                    ClearData data = ClearData.Load(str[j + 1]);
                    // 項目数の合わない記録は飛ばす
                    if (data != null) {
                        clearData.Add(data);
                    }
                    j++;
                }
                if(key == PlayerData.Key) {
                    PlayerData data = PlayerData.Load(str[j + 1]);
                    j++;

                    AddNameCount(data.playerName);

                    playerData.Add(data);
                }
			}
		}
	}

    /// <summary>
    /// ファイルから読み込み
    /// </summary>
    static void LoadFromFile() {

		// Any exception from opening the file is swallowed, and the lists are then left as they
		// were.
		StreamReader sr = null;

		try {
			sr = new StreamReader(GetDataPath());
		} catch {

		}

		if(sr != null) {
			LoadStreamReader(sr);
		}
	}

	/// <summary>
	/// 重複名前回数取得
	/// </summary>
	/// <returns>The name count.</returns>
	/// <param name="s">名前</param>
	public static int GetNameCount(string s) {

		if(nameCount.ContainsKey(s)) {
			return nameCount[s];
		}

		return 0;
	}

	/// <summary>
	/// CSV読み込み
	/// </summary>
	/// <param name="sr">StreamReader</param>
	static void LoadStreamReader(StreamReader sr) {
		// Line-based counterpart of LoadFromPref: a header line, then count lines read one at a
		// time. Unlike LoadFromPref, it parses death records too.
		deathData = new List<DeathData>();
		clearData = new List<ClearData>();
		playerData = new List<PlayerData>();
		nameCount = new Dictionary<string, int>();

		string s;

		// 最終行まで読み込む
		while((s = sr.ReadLine()) != null) {
			
			var strs = s.Split(',');

			if(strs.Length < 2) {
				continue;
			}

			string key = strs[0];
			int length = int.Parse(strs[1]);
			
			for(int i=0; i < length; i++) {
				if(key == DeathData.Key) {
					// Each DeathData.Load and ClearData.Load call reads the next line, so the loop
					// consumes exactly length lines. An eight-field check can still yield null for
					// ClearData.
					deathData.Add(DeathData.Load(sr));
				}
				
				if(key == ClearData.Key) {
					clearData.Add(ClearData.Load(sr));
				}
				
				if(key == PlayerData.Key) {
					PlayerData data = PlayerData.Load(sr.ReadLine());

					AddNameCount(data.playerName);

					playerData.Add(data);
				}
			}
		}
	}

	/// <summary>
	/// 名前の重複をチェックする
	/// </summary>
	/// <param name="s">string</param>
	static void AddNameCount(string s) {
		// Counts how many times each name has been added, so GetNameCount returns 2 after two
		// records with the same name, and 0 for a name never seen.
		if(!nameCount.ContainsKey(s)) {
			nameCount.Add(s, 1);
		} else {
			nameCount[s] += 1;
		}
	}

	/// <summary>
	/// 保存
	/// </summary>
	public static void Save() {
		// The folder is created under Application.dataPath before saving, but the records
		// themselves go to PlayerPrefs through SavePlayerPrefs.
		Directory.CreateDirectory(GetFloderPath());
        SavePlayerPrefs();
	}

	/// <summary>
	/// 保存フォルダのパス取得
	/// </summary>
	static string GetFloderPath() {
		return Application.dataPath + "\\" + folderPath;
	}
	static string GetDataPath() {
        return Application.dataPath + "\\" + folderPath + "\\" + fileName;
	}

	/// <summary>
	/// PlayerPrefsからセーブ
	/// </summary>
	static void SavePlayerPrefs() {
		// Example with one clear record and nothing else: "DeathData,0|ClearData,1|<eight
		// fields>|PlayerData,0|". Every record ends with '|', which leaves an empty last piece
		// when LoadFromPref splits the string.
		string str = string.Empty;
		
		str += DeathData.Key + "," + deathData.Count + "|";

		foreach(var s in deathData) {
			str += s.GetString() + "|";
		}
		
		str += ClearData.Key + "," + clearData.Count + "|";

		foreach(var s in clearData) {
			str += s.GetString() + "|";
		}

		str += PlayerData.Key + "," + playerData.Count + "|";

		foreach(var s in playerData) {
			str += s.GetString() + "|";
		}

		Test2_SaveControl.SetStr(prefKey, str);
	}

	/// <summary>
	/// StreamWriterからセーブ
	/// </summary>
	/// <param name="sw">StreamWriter</param>
	static void SaveStreamWriter(StreamWriter sw) {
        // Writes the same header-then-records layout as SavePlayerPrefs, but one line per item,
        // and closes the writer at the end.
        sw.WriteLine(DeathData.Key + "," + deathData.Count);

		foreach(var s in deathData) {
			sw.WriteLine(s.GetString());
		}

        sw.WriteLine(ClearData.Key + "," + clearData.Count);
		
		foreach(var s in clearData) {
			sw.WriteLine(s.GetString());
		}

        sw.WriteLine(PlayerData.Key + "," + playerData.Count);

		foreach(var s in playerData) {
			sw.WriteLine(s.GetString());
		}

		sw.Close();
	}

	#region  ToolMethod
	/// <summary>
	/// 死亡データを追加
	/// </summary>
	/// <param name="playerName">Player name.</param>
	/// <param name="stageCode">Stage code.</param>
	/// <param name="position">Position.</param>
	public static void AddDeathData(string playerName, string stageCode, Vector2 position) {

		// とりあえず不使用
	}
	
	/// <summary>
	/// クリアデータを追加
	/// </summary>
	/// <param name="playerName">Player name.</param>
	/// <param name="stageCode">Stage code.</param>
	/// <param name="time">Time.</param>
	public static void AddClearData(string playerName, string stageCode, float shinchoku,float time, Vector2 lastHitGround) {
		// Stamps the record with the current day and hour-minute strings. The lists change only in
		// memory until Save runs.
		clearData.Add(new ClearData(playerName, stageCode, shinchoku, time, GetDay(), GetMinute(), lastHitGround));
	}

	/// <summary>
	/// プレイヤーデータを追加
	/// </summary>
	/// <param name="playerName">Player name.</param>
	public static void AddPlayerData(string playerName) {
		// Updates the name count together with the list, matching what the loaders do for stored
		// player records.
		AddNameCount(playerName);
		playerData.Add(new PlayerData(playerName, GetDay(), GetMinute()));
	}

	/// <summary>
	/// 日付を取得
	/// </summary>
	/// <returns>The day.</returns>
	static string GetDay() {
		// Year, month and day are joined with '/' without zero padding.
		return DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day;
	}

	/// <summary>
	/// 時分を取得
	/// </summary>
	/// <returns>The minute.</returns>
	static string GetMinute() {
		// Hour and minute are joined with ':' without padding, so minute 5 is written as "5".
		return DateTime.Now.Hour + ":" + DateTime.Now.Minute;
	}
	#endregion
}
