/*
 * Reads CSV text whose first row names the columns and whose first column names each row, and
 * gives a table from row name to (column name to cell). Empty lines are skipped.
 */
using System.Collections.Generic;

namespace FileUtility {
	public static class CSVConverter {
		public static Dictionary<string, Dictionary<string, string>> GetDictionary(string text) {
			Dictionary<string, Dictionary<string, string>> table = new Dictionary<string, Dictionary<string, string>>();
			string[] lines = text.Replace("\r", string.Empty).Split('\n');
			string[] columns = lines[0].Split(',');
			for (int i = 1; i < lines.Length; i++) {
				if (lines[i] == string.Empty)
					continue;
				string[] cells = lines[i].Split(',');
				Dictionary<string, string> row = new Dictionary<string, string>();
				for (int j = 1; j < columns.Length; j++) {
					row[columns[j]] = cells[j];
				}
				table[cells[0]] = row;
			}
			return table;
		}
	}
}
