/*
 * Translates UI keys into text for one language, held in static state. The first read of language
 * picks a name from the device language and loads Resources/Language/<name>, whose key:value lines
 * fill a dictionary; setting a different name loads that file instead. Get returns the stored
 * text, or the key itself when there is none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace EvroLio
{
    public class Localization : MonoBehaviour
    {
        /// <summary>
        /// The first read, or any read after it was set to null or empty, detects the system
        /// language and loads its file.
        /// </summary>
        public static string language
        {
            get
            {
                if (string.IsNullOrEmpty(_language))
                {
                    _language = GetSystemLanguge();
                    LoadAndSelect(_language);
                }
                return _language;
            }
            set
            {
                // Setting the name already in use does not reload.
                if (_language != value)
                {
                    _language = value;
                    LoadAndSelect(value);
                }
            }
        }

        /// <summary>
        /// Load the specified asset and use its values for localization.
        /// </summary>
        static void LoadAndSelect(string lan)
        {
            // A missing file returns before the clear, so the previous texts stay in use even
            // though language already holds the new name.
            TextAsset txt = Resources.Load<TextAsset>("Language/" + lan);
            if (txt == null)
            {
                Debug.Log("语言文件为空，请检查");
                return;
            }
            dict.Clear();
            // Lines split on '\n' only, so CRLF files keep '\r' at the end of each value.
            string[] lines = txt.text.Split('\n');
            foreach (var item in lines)
            {
                if (string.IsNullOrEmpty(item))
                {
                    continue;
                }

                // The text after the first colon is the value, with later colons dropped:
                // "title:Time: 3" gives key "title" and value "Time 3". A line with no colon gets
                // an empty value.
                string[] parts = item.Split(':');
                string value = string.Empty;
                for (int i = 1; i < parts.Length; i++)
                {
                    value += parts[i];
                }
                // The first line with a given key wins.
                if (!dict.ContainsKey(parts[0]))
                {
                    dict.Add(parts[0], value);
                }
            }
        }

        /// <summary>
        /// 获取字符串
        /// </summary>
        public static string Get(string key)
        {
            if (string.IsNullOrEmpty(key)) return key;

            // Reading language here starts the first load if nothing is loaded yet.
            if (language == null)
            {
                Debug.LogError("No localization data present");
                return key;
            }

            if (!dict.ContainsKey(key))
            {
                return key;
            }
            else
            {
                return dict[key];
            }
        }

        static string _language;
        static Dictionary<string, string> dict = new Dictionary<string, string>();



        /// <summary>
        /// 获取系统语言，默认英语
        /// </summary>
        /// <returns></returns>
        public static string GetSystemLanguge()
        {
            // Chinese and ChineseSimplified share one file, and any language not listed falls back
            // to English.
            string langue = string.Empty;
            SystemLanguage lan = Application.systemLanguage;
            switch (lan)
            {
                case SystemLanguage.Arabic:
                    langue = "Arabic";
                    break;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    langue = "Chinese";
                    break;
                case SystemLanguage.ChineseTraditional:
                    langue = "ChineseTraditional";
                    break;
                case SystemLanguage.English:
                    langue = "English";
                    break;
                case SystemLanguage.French:
                    langue = "French";
                    break;
                case SystemLanguage.German:
                    langue = "German";
                    break;
                case SystemLanguage.Indonesian:
                    langue = "Indonesian";
                    break;
                case SystemLanguage.Italian:
                    langue = "Italian";
                    break;
                case SystemLanguage.Japanese:
                    langue = "Japanese";
                    break;
                case SystemLanguage.Korean:
                    langue = "Korean";
                    break;
                case SystemLanguage.Portuguese:
                    langue = "Portuguese";
                    break;
                case SystemLanguage.Russian:
                    langue = "Russian";
                    break;
                case SystemLanguage.Spanish:
                    langue = "Spanish";
                    break;
                case SystemLanguage.Thai:
                    langue = "Thai";
                    break;
                case SystemLanguage.Turkish:
                    langue = "Turkish";
                    break;
                case SystemLanguage.Vietnamese:
                    langue = "Vietnamese";
                    break;
                default:
                    langue = "English";
                    break;
            }

            return langue;
        }
    }

}
