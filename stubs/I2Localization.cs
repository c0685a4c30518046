// Stand-in for the I2 Localization asset: languages and terms come from the plain data file
// I2/Loc/Languages.tsv (src/), copied next to the assembly.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static string[] languages;
        static Dictionary<string, string[]> terms;
        static string currentLanguage;

        // Starts as the file's first language; a language made current is saved, as the asset does.
        public static string CurrentLanguage
        {
            get
            {
                Load();
                return currentLanguage;
            }
            set
            {
                Load();
                currentLanguage = value;
                PlayerPrefs.SetString("I2 Language", value);
            }
        }

        public static bool HasLanguage(string name, bool allowDiscartingRegion, bool initialize)
        {
            Load();
            return Array.IndexOf(languages, name) >= 0;
        }

        public static string GetTermTranslation(string term, bool fixForRTL, int maxLineLengthForRTL)
        {
            Load();
            int column = Array.IndexOf(languages, currentLanguage);
            return term != null && terms.TryGetValue(term, out string[] texts) && column < texts.Length ? texts[column] : null;
        }

        static void Load()
        {
            if (languages != null)
            {
                return;
            }
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "I2", "Loc", "Languages.tsv"));
            terms = new Dictionary<string, string[]>();
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split('\t');
                if (cells[0].Length > 0)
                {
                    terms[cells[0]] = cells[1..];
                }
            }
            languages = lines[0].Split('\t')[1..];
            currentLanguage = languages[0];
        }
    }
}
