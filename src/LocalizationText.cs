/*
 * Loads a JSON resource of per-key translation entries into a static dictionary and answers text
 * lookups and language-specific sprite names for the current language. Content loads the
 * dictionary lazily whenever it is empty, and changing the language through SetLanguage reloads
 * it. GetText parses the stored entry for a key, reads the value under the current language and
 * falls back to US. GetImageText picks between a language-suffixed and a US-suffixed sprite name
 * by probing Resources.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public  class LocalizationText
{
    private static IDictionary<string, string> _content = new Dictionary<string, string>();

    private static string _language = Const.US;

    private static string Language
    {
        get
        {
            return _language;
        }
        set
        {
            // Only a different value triggers a reload. LoadContent replaces entries key by key,
            // so keys no longer in the resource stay in the dictionary.
            if (_language != value)
            {
                _language = value;
                LoadContent();
            }
        }
    }

    public static string GetText(string key, bool _isRequiredCaps = false)
    {

        string result = string.Empty;
        // A missing key leaves result null, and then the key itself is returned below, the same as
        // for an empty entry.
        Content.TryGetValue(key, out result);        
        if (string.IsNullOrEmpty(result))
        {
            return key;
        }
        JSONObject node = new JSONObject(result);
        if (_language.Equals("DEFAULT") || _language.Equals("default"))
        {
            _language = Const.US;
        }
        // The language field is read from the entry's first child. ToString keeps JSON quote
        // characters, which the next line removes everywhere in the string, so a stored "Hola"
        // becomes Hola.
        result = node[0][_language].ToString();        
        
        result = result.Replace("\"", string.Empty);
        if (result.Equals(string.Empty))
        {
            result = node[0][Const.US].ToString();
            result = result.Replace("\"", string.Empty);
        }

        if (_isRequiredCaps)
        {
            result = result.ToUpper();
        }

        node = null;
        
        return result;
    }

    public static string GetImageText(string key)
    {
        // For example, key Sign with language X tries Sign_X and otherwise returns Sign_ followed
        // by Const.US, without checking that this second sprite exists.
        if (IsImageAvailableInResourceFolder(key + "_" +_language))
        {
            return key + "_" + _language;
        }
        else
        {
            return key + "_" + Const.US;
        }        
    }

    public static string GetLanguage()
    {
        return Language;
    }

    public static void SetLanguage(string language)
    {
        Language = language;
    }

    private static IDictionary<string, string> Content
    {
        get
        {
            if (_content == null || _content.Count == 0)
            {
                LoadContent();
            }
            return _content;
        }
    }

    private static IDictionary<string, string> GetContent()
    {
        
        if ((_content == null || _content.Count == 0))
        {
            LoadContent();
        }
        return _content;
    }

    static bool IsImageAvailableInResourceFolder(string _imageName)
    {
        Sprite sprite;
        sprite = (Sprite)Resources.Load("SpritesArt/HUB/Signs/LANGUAGES/" + _imageName, typeof(Sprite));
        if (sprite != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public static bool IsStickerImageAvailableInResourceFolder(string _imageName)
    {
        Sprite sprite;
        sprite = (Sprite)Resources.Load("SpritesArt/Art/" +_imageName, typeof(Sprite));
        if (sprite != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    private static void LoadContent()
    {        
        TextAsset dataAsset;        
        dataAsset = (TextAsset)Resources.Load("Data/LocalizationText", typeof(TextAsset));
        string jsonString = dataAsset.text;

        var jsonData = new JSONObject(jsonString);
        for (int i = 0; i < jsonData.list.Count; i++)
        {
            string key = jsonData.keys[i];
            if (_content.ContainsKey(key))
            {
                _content.Remove(key);
                _content.Add(key, jsonData[i].ToString());
            }
            else
            {
                _content.Add(key, jsonData[i].ToString());
            }
        }

        jsonData = null;
    }
}
