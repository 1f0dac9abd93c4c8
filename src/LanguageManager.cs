using System.Collections.Generic;
using UnityEngine;

// Lazy singleton for the texts, font and voice folder of the language in use. Texts come from
// Resources/Language/<language>.txt, one key=value a line.
public class LanguageManager
{
    private static LanguageManager _instance;
    public static LanguageManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LanguageManager();
            }
            return _instance;
        }
    }

    private string language;
    private Dictionary<string, string> texts = new Dictionary<string, string>();

    public LanguageManager()
    {
        // The system language is used when there is a table for it, else English.
        language = Application.systemLanguage.ToString();
        TextAsset table = Resources.Load<TextAsset>("Language/" + language);
        if (table == null)
        {
            language = "English";
            table = Resources.Load<TextAsset>("Language/" + language);
        }
        foreach (string line in table.text.Split('\n'))
        {
            int i = line.IndexOf('=');
            if (i > 0)
            {
                texts[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
        }
    }

    // A key without an entry comes back as it is.
    public string GetTargetStr(string key)
    {
        string value;
        return texts.TryGetValue(key, out value) ? value : key;
    }

    public Font GetFont()
    {
        return Resources.Load<Font>("Font/" + language);
    }

    public string GetLanguageName()
    {
        return language;
    }

    // Put after "Sound/Voice/" by AudioPlayer.
    public string GetVoiceFolder()
    {
        return language + "/";
    }
}
