/*
 * Turns CSV text into a table of time-attack thresholds keyed by row. Each row must have Limit,
 * Bronze, Gold and Platinum columns, parsed as floats in the current culture. A new Load clears
 * earlier rows, and GetData returns null for an unknown name.
 */
using UnityEngine;
using System.Collections.Generic;

/// タイムアタックCSVローダー
public class Test2_TimeAttackCSVLoader {

	// タイマーデータ
	[System.Serializable]
    public class Data {
		// 制限
		public float limit;
		// ブロンズ
		public float bronze;
		// ゴールド
		public float gold;
		// プラチナ
		public float platinum;

		// デフォルトコンストラクタ
	    public Data() {}
		
		// コンストラクタ
		public Data(float limit, float bronze, float gold, float platinum) {
			this.limit = limit;
			this.bronze = bronze;
			this.gold = gold;
			this.platinum = platinum;
		}
	}
	
	// データテーブル
    Dictionary<string, Data> data = new Dictionary<string, Data>();

	// コンストラクタ
    public Test2_TimeAttackCSVLoader() {}

    public void Load(string text) {

        var table = FileUtility.CSVConverter.GetDictionary(text);

        data.Clear();

        foreach(var v in table) {

            var d = new Data();

            d.limit = float.Parse(v.Value["Limit"]);
            d.bronze = float.Parse(v.Value["Bronze"]);
            d.gold = float.Parse(v.Value["Gold"]);
            d.platinum = float.Parse(v.Value["Platinum"]);

            // Assigning by key lets a later row replace an earlier one that has the same key.
            data[v.Key] = d;
        }
    }
	
	// データ取得
    public Data GetData(string name) {

        if(!data.ContainsKey(name))
            return null;

        return data[name];
    }
}
