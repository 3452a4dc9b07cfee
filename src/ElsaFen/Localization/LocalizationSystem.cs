using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace ElsaFen.Localization
{
    /// <summary>
    /// Texts by key in every language, read from the text asset Localization/LOCALIZATION:
    /// { "languages": [ ... ], "texts": { "KEY": [ one text per language ] } }.
    /// The chosen language is kept in PlayerPrefs.
    /// </summary>
    public static class LocalizationSystem
    {
        private const string TablePath = "Localization/LOCALIZATION";
        private const string LanguagePrefsKey = "Language";

        private class Table
        {
            public List<string> languages = new List<string>();
            public Dictionary<string, List<string>> texts = new Dictionary<string, List<string>>();
        }

        private static Table table;
        private static int index = -1;

        private static Table Texts
        {
            get
            {
                if (table == null)
                {
                    TextAsset asset = Resources.Load<TextAsset>(TablePath);
                    table = asset != null ? JsonConvert.DeserializeObject<Table>(asset.text) : null;
                    if (table == null)
                    {
                        Debug.LogError("LocalizationSystem: no table at Resources/" + TablePath);
                        table = new Table();
                    }
                }
                return table;
            }
        }

        /// <summary>
        /// The chosen language's position in GetAvailableLanguages.
        /// </summary>
        public static int Index
        {
            get
            {
                if (index < 0)
                {
                    index = Mathf.Clamp(PlayerPrefs.GetInt(LanguagePrefsKey, 0), 0, Mathf.Max(Texts.languages.Count - 1, 0));
                }
                return index;
            }
            set
            {
                index = Mathf.Clamp(value, 0, Mathf.Max(Texts.languages.Count - 1, 0));
                PlayerPrefs.SetInt(LanguagePrefsKey, index);
                PlayerPrefs.Save();
            }
        }

        public static List<string> GetAvailableLanguages()
        {
            return new List<string>(Texts.languages);
        }

        /// <summary>
        /// The key's text in the chosen language, else in the first language; an unknown key
        /// gives the key itself.
        /// </summary>
        public static string GetText(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            List<string> texts;
            if (!Texts.texts.TryGetValue(key, out texts) || texts == null || texts.Count == 0)
            {
                return key;
            }

            int language = Index;
            if (language < texts.Count && !string.IsNullOrEmpty(texts[language]))
            {
                return texts[language];
            }
            return texts[0] ?? key;
        }
    }
}
