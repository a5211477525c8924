// Stand-in for I2 Localization's I2.Loc.LocalizationManager: reads the terms file I2Languages
// (src/Resources/I2Languages.csv, loaded through Resources as a TextAsset) once. Its first line is
// "Key,Type,Desc,English"; each further line is one term. A term is found when its key is in
// the file, and its translation is the column of the first language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static Dictionary<string, List<string>> terms;

        public static bool TryGetTermTranslation(string Term, out string Translation)
        {
            Load();
            Translation = null;
            List<string> row;
            if (Term == null || !terms.TryGetValue(Term, out row))
                return false;
            Translation = row.Count > 3 ? row[3] : string.Empty;
            return true;
        }

        private static void Load()
        {
            if (terms != null)
                return;
            terms = new Dictionary<string, List<string>>();
            TextAsset file = Resources.Load("I2Languages") as TextAsset;
            if (file == null)
            {
                Debug.LogError("I2Languages not found");
                return;
            }
            List<List<string>> rows = ParseCsv(file.text);
            for (int i = 1; i < rows.Count; i++)
            {
                if (rows[i].Count > 0 && rows[i][0].Length > 0 && !terms.ContainsKey(rows[i][0]))
                    terms.Add(rows[i][0], rows[i]);
            }
        }

        // Comma-separated fields; a quoted field may hold commas, newlines and doubled quotes.
        private static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else if (c == '"') quoted = false;
                    else field.Append(c);
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(field.ToString()); field.Length = 0; }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row.Add(field.ToString()); field.Length = 0;
                    rows.Add(row);
                    row = new List<string>();
                }
                else field.Append(c);
            }
            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }
}
