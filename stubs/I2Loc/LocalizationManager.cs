// Stand-in for the localization package (I2.Loc): terms and their translations read from the terms
// file that the project ships in Resources ("I2Languages", CSV: Key, then one column per language).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static List<string> s_languages;
        static Dictionary<string, string[]> s_terms;
        static string s_current;

        static LocalizationManager()
        {
            EngineLoop.PackageReset += () => { s_languages = null; s_terms = null; s_current = null; };
        }

        public static event Action OnLocalizeEvent;

        static void EnsureLoaded()
        {
            if (s_terms != null) return;
            s_terms = new Dictionary<string, string[]>();
            s_languages = new List<string>();
            TextAsset file = Resources.Load<TextAsset>("I2Languages");
            if (file == null) return;
            List<string[]> rows = ParseCsv(file.text);
            s_languages.AddRange(rows[0].Skip(1));
            foreach (string[] row in rows.Skip(1)) s_terms[row[0]] = row.Skip(1).ToArray();
            // It starts in the device's language when the terms have it, else in the first.
            string device = Application.systemLanguage.ToString();
            s_current = s_languages.Contains(device) ? device : s_languages.FirstOrDefault();
        }

        public static string CurrentLanguage
        {
            get { EnsureLoaded(); return s_current; }
            set
            {
                EnsureLoaded();
                if (!s_languages.Contains(value) || value == CurrentLanguage) return;
                s_current = value;
                OnLocalizeEvent?.Invoke();
            }
        }

        /// <summary>
        /// skipDisabled is ignored here, so every language column in the file comes back. The
        /// package leaves out languages marked as disabled when it is true.
        /// </summary>
        public static List<string> GetAllLanguages(bool skipDisabled = true) { EnsureLoaded(); return new List<string>(s_languages); }

        /// <summary>The term's text in the current language, or null when the term is unknown.</summary>
        public static string GetTranslation(string Term)
        {
            EnsureLoaded();
            if (Term == null || !s_terms.TryGetValue(Term, out string[] texts)) return null;
            int index = s_languages.IndexOf(CurrentLanguage);
            return index < texts.Length && texts[index] != "" ? texts[index] : texts.FirstOrDefault();
        }
        public static string GetTermTranslation(string Term) { return GetTranslation(Term); }

        static List<string[]> ParseCsv(string text)
        {
            var rows = new List<string[]>();
            var row = new List<string>();
            var cell = new System.Text.StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                    else if (c == '"') quoted = false;
                    else cell.Append(c);
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row.Add(cell.ToString()); cell.Clear();
                    if (row.Count > 1 || row[0] != "") rows.Add(row.ToArray());
                    row = new List<string>();
                }
                else cell.Append(c);
            }
            if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row.ToArray()); }
            return rows;
        }
    }
}
