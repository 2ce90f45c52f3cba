/*
 * Loads localized UI text once, chosen by the device's system language, and looks strings up by
 * ID. The text is a Resources asset under Language/. It is tried by its integer enum value, then
 * by its lower-case name, then by its exact name. English is used when nothing or an empty text is
 * found. Each line is split at '|' into an ID and a text, and lookups ignore case.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class GameLanguage
{
    static string languageFolder = "Language/";

    static GameTexts _gameTexts;
    public static GameTexts gameTexts
    {
        get
        {
            if (_gameTexts == null)
            {
                // Cached after the first access, so the language is chosen only once per run.
                _gameTexts = loadLanguage(Application.systemLanguage);
            }
            return _gameTexts;
        }
    }

    public static string getText(string nameID)
    {
        return gameTexts.getText(nameID);
    }

    static GameTexts loadLanguage(SystemLanguage language)
    {
        string txt = loadLanguageFile(language); ;
        // If English is also missing, the empty string gives a table with no entries, and every
        // lookup then logs an error and returns empty.
        if (txt == null || txt.Length == 0)
        {
            txt = loadLanguageFile(SystemLanguage.English);
        }

        return new GameTexts(txt);
    }
    static string loadLanguageFile(SystemLanguage language)
    {
        TextAsset txt = (TextAsset)Resources.Load(languageFolder + ((int)language).ToString(), typeof(TextAsset));
        if (txt != null)
            return txt.text;

        txt = (TextAsset)Resources.Load(languageFolder + language.ToString().ToLower(), typeof(TextAsset));
        if (txt != null)
            return txt.text;

        txt = (TextAsset)Resources.Load(languageFolder + language.ToString(), typeof(TextAsset));
        if (txt != null)
            return txt.text;

        return "";
    }

    [System.Serializable]
    public class GameText
    {
        [SerializeField]
        public string font;
        [SerializeField]
        public string name;
        [SerializeField]
        public string text;

        public GameText(string font, string name, string text)
        {
            this.font = font;
            this.name = name;
            this.text = text;
        }

    }

    public class GameTexts
    {
        [SerializeField]
        public GameText[] values;
        public string defaultFont = null;

        public GameTexts(string str)
        {
            List<GameText> gameTexts = new List<GameText>();
            // Lines are split on '\n' alone, so any '\r' stays in the text.
            string[] lines = str.Split('\n');
            foreach (string line in lines)
            {
                if (line.Length > 0)
                {
                    // Parts after a second '|' are ignored, and lines with an empty ID or text are
                    // skipped; a literal backslash followed by n in the text becomes a real line
                    // break.
                    string[] keyValue = line.Split('|');
                    if (keyValue.Length >= 2)
                    {
                        string name = keyValue[0];
                        string text = keyValue[1];
                        if (name.Length > 0 && text.Length > 0)
                        {
                            text = text.Replace("\\n", "\n");
                            gameTexts.Add(new GameText(null, name, text));
                        }
                    }
                }
            }
            values = gameTexts.ToArray();
        }

        public string getText(string name)
        {
            if (name == "" || name.Length == 0)
                return "";
            // Linear search that returns the first match, so with duplicate IDs the earliest line
            // wins.
            foreach (GameText gameText in values)
            {
                if (gameText.name.ToLower().Equals(name.ToLower()))
                    return gameText.text;
            }
            Debug.LogError("Error text at nameID=" + name);
            return "";
        }
        public string getFont(string name)
        {
            // The constructor sets every entry's font to null, so a match returns null.
            foreach (GameText gameText in values)
            {
                if (gameText.name.ToLower().Equals(name.ToLower()))
                    return gameText.font;
            }
            Debug.LogError("Error FONT at nameID=" + name);
            return "";
        }


    }
}
