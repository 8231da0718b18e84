// Stand-in for the I2 Localization plug-in's LocalizationManager: it reads the game's term table
// (Resources/I2Languages.csv beside the program: a Key column, then one column per language)
// and answers terms in the current language.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();

        public static event OnLocalizeCallback OnLocalizeEvent;
        static string language = "English";
        static Dictionary<string, string[]> terms;
        static string[] languages;

        internal static void Reset()
        {
            OnLocalizeEvent = null;
            language = "English";
        }

        /// <summary>Changing the language tells every listener to localize again.</summary>
        public static string CurrentLanguage
        {
            get { return language; }
            set
            {
                if (language == value)
                    return;
                language = value;
                if (OnLocalizeEvent != null)
                    OnLocalizeEvent();
            }
        }

        /// <summary>The term's text in the current language, or null when the table has none.</summary>
        public static string GetTermTranslation(string term)
        {
            if (terms == null)
                Load();
            string[] row;
            int column = Array.IndexOf(languages, language);
            if (column < 1 || !terms.TryGetValue(term, out row) || column >= row.Length)
                return null;
            return row[column];
        }

        static void Load()
        {
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv"));
            languages = lines[0].Split(',');
            terms = new Dictionary<string, string[]>();
            for (int i = 1; i < lines.Length; i++)
            {
                string[] row = lines[i].Split(',');
                if (row[0].Length > 0)
                    terms[row[0]] = row;
            }
        }
    }
}
