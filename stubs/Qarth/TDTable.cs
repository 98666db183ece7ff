// Stand-in for Qarth's table reading: Data/<Name>.txt beside the build, tab-separated, header row, '#' lines skipped.
using System;
using System.Collections.Generic;
using System.IO;

namespace Qarth
{
    internal static class TDTable
    {
        public static List<Dictionary<string, string>> Read(string name)
        {
            var rows = new List<Dictionary<string, string>>();
            string path = Path.Combine(AppContext.BaseDirectory, "Data", name + ".txt");
            if (!File.Exists(path))
            {
                Log.e("TDTable: missing " + path);
                return rows;
            }
            string[] head = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] cells = line.Split('\t');
                if (head == null)
                {
                    head = cells;
                    continue;
                }
                var row = new Dictionary<string, string>();
                for (int i = 0; i < head.Length; i++)
                {
                    row[head[i].Trim()] = i < cells.Length ? cells[i].Trim() : "";
                }
                rows.Add(row);
            }
            return rows;
        }
    }

    public static class TDLanguageTable
    {
        private static Dictionary<string, string> s_Texts;

        // The text for the key, or the key itself when missing.
        public static string Get(string key)
        {
            if (s_Texts == null)
            {
                s_Texts = new Dictionary<string, string>();
                foreach (var row in TDTable.Read("TDLanguage"))
                {
                    s_Texts[row["id"]] = row.ContainsKey("text") ? row["text"] : "";
                }
            }
            string text;
            return key != null && s_Texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
