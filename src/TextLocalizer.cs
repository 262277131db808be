/*
 * Treats a Text component's content as a lookup key and replaces it at Start with its
 * LocalizationText translation. Before that, it applies any font settings listed for the language
 * saved in PlayerPrefs. The result can then be uppercased and truncated with a suffix.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CustomFont
{
    public string Language;
    public Font TargetFont;
    public int FontSizeMin;
    public int FontSizeMax;
    public int FontSize;
}
public class TextLocalizer : MonoBehaviour
{
    public Text TargetText;
    public int TruncateLimit;
    public string EclipsSet;
    public CustomFont[] Fonts = new CustomFont[0];
    public bool ToUpper;
    void Awake()
    {
        TargetText = GetComponent<Text>();
    }
    public void Start()
    {
        Refresh();
    }
    /// <summary>
    /// Refreshs the text.
    /// </summary>
    public void Refresh()
    {
        if (Fonts.Length > 0)
        {
            for (var i = 0; i < Fonts.Length; i++)
            {
                if (PlayerPrefs.GetString(Const.PP_LOCALIZATION_KEY).Equals(Fonts[i].Language))
                {
                    TargetText.font = Fonts[i].TargetFont;
                    // Sizes are applied only when both bounds are non-zero or a fixed size is
                    // given. A fixed FontSize also turns off best fit: FontSize 24 with zero
                    // bounds sets both bounds to 0 and the size to 24.
                    if ((Fonts[i].FontSizeMax != 0 && Fonts[i].FontSizeMin != 0) || Fonts[i].FontSize != 0)
                    {
                        TargetText.resizeTextMaxSize = Fonts[i].FontSizeMax;
                        TargetText.resizeTextMinSize = Fonts[i].FontSizeMin;
                        if (Fonts[i].FontSize != 0)
                        {
                            TargetText.fontSize = Fonts[i].FontSize;
                            TargetText.resizeTextForBestFit = false;
                        }
                    }
                    break;
                }
            }
        }
        if (!string.IsNullOrEmpty(TargetText.text))
        {
            if (ToUpper)
            {
                TargetText.text = LocalizationText.GetText(TargetText.text).ToUpper();
            }
            else
            {
                TargetText.text = LocalizationText.GetText(TargetText.text);
            }
            // With a limit of 10 and a three-character suffix, the first 7 characters are kept and
            // the suffix is appended, so the result is exactly 10 characters long.
            if (TargetText.text.Length > TruncateLimit && TruncateLimit > 0)
            {
                string shortText = TargetText.text.Substring(0, TruncateLimit - EclipsSet.Length);
                TargetText.text = shortText + EclipsSet;
            }
        }
    }
}
