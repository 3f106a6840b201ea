using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core.Localisation
{
    /// <summary>
    /// The table of localised texts, loaded once from the resource "Localisation/strings".
    /// </summary>
    public class TextManager : ScriptableObject
    {
        private const string STRINGS_PATH = "Localisation/strings";

        [Serializable]
        public class Entry
        {
            public string key;
            public string text;
        }

        [SerializeField]
        private Entry[] m_strings;

        private static Dictionary<string, string> s_texts;

        /// <summary>
        /// The text for the key, or the key itself when the table has no text for it.
        /// </summary>
        public static string Get(string key)
        {
            if (s_texts == null)
            {
                s_texts = new Dictionary<string, string>();

                foreach (Entry entry in Resources.Load<TextManager>(STRINGS_PATH).m_strings)
                {
                    s_texts[entry.key] = entry.text;
                }
            }

            string text;

            return s_texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
