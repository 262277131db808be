/*
 * Picks a language code from the Android device locale at Awake and translates English strings
 * through a table parsed from a JSON text asset. Awake stores the component in the static
 * instance, resolves _currentLanguage through GetAndroidLanguage and Getlanguage, then parses
 * localization_data into m_localizationText. GetLocalizedText reads that table, so it works only
 * after Awake has run. Any locale without a matching code falls back to US English.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Localization : MonoBehaviour
{
    public static string _currentLanguage;
    /// <summary>
    /// Each code is a lowercase language and country joined by an underscore, the same form
    /// GetAndroidLanguage builds, and each names a LocalizedText field.
    /// </summary>
    public static string US = "en_us",
							 UK = "en_gb",
							 CANADA = "en_ca",
							 FRANCE = "fr_fr",
							 BRAZIL = "pt_br",
							 LATIN_AMERICA = "es_lam",
							 GERMANY = "de_de",
							 ITALY = "it_it",
							 POLAND = "pl_pl",
							 RUSSIA = "ru_ru",
							 SPANISH = "es_es",
							 TURKISH = "tr_tr";
	public LocalizationjsonText m_localizationText;
	public TextAsset localization_data;
	public static Localization instance;
    
	void Awake()
	{
		instance = this;
        _currentLanguage = US;
        Getlanguage();        
        // GetLocalizedText searches this table's Data rows by their en_us text.
        m_localizationText = JsonUtility.FromJson<LocalizationjsonText>(localization_data.text);
    }

    /// <summary>
    /// Gets the localized text.
    /// </summary>
    /// <returns>The localized text.</returns>
    /// <param name="englishtext">Englishtext.</param>
    public string GetLocalizedText(string englishtext)
	{
        // The input comes back unchanged when no row matches, or when the row has no text in the
        // current language's column.
        string localizedText = englishtext;
        // Find returns the first row whose en_us matches exactly, so duplicate English keys
        // resolve to the earliest row, and the comparison is case sensitive.
        LocalizedText row = m_localizationText.Data.Find(x => x.en_us == englishtext);
        if (row != null)
        {
            // en_us has no case and falls to default, which keeps the English input. For example,
            // with fr_fr and a row whose fr_fr field is empty, the check below restores the
            // English text.
            switch (_currentLanguage)
            {
                case "es_lam":
                    {
                        localizedText = row.es_lam;
                        break;
                    }
                case "en_gb": localizedText = row.en_gb; break;
                case "en_ca": localizedText = row.en_ca; break;
                case "fr_fr": localizedText = row.fr_fr; break;
                case "pt_br": localizedText = row.pt_br; break;
                case "de_de": localizedText = row.de_de; break;
                case "it_it": localizedText = row.it_it; break;
                case "pl_pl": localizedText = row.pl_pl; break;
                case "ru_ru": localizedText = row.ru_ru; break;
                case "es_es": localizedText = row.es_es; break;
                case "tr_tr": localizedText = row.tr_tr; break;
                default:
                    {
                        break;
                    }
            }
            if (string.IsNullOrEmpty(localizedText))
            {
                localizedText = englishtext;
            }
        }
        else
        {
            Debug.Log("can't find the language text for this  ==" + englishtext);
        }

        return localizedText;
    }

    void Getlanguage()
	{       
		_currentLanguage = GetAndroidLanguage();
        // Each constant equals its case label, so the switch's real effect is that any culture not
        // listed, such as de_at, becomes US.
        switch (_currentLanguage)
        {
            case "en_us":
                {
                    _currentLanguage = US;
                    break;
                }
            case "en_gb":
                {
                    _currentLanguage = UK;
                    break;
                }
            case "en_ca":
                {
                    _currentLanguage = CANADA;
                    break;
                }
            case "fr_fr":
                {
                    _currentLanguage = FRANCE;
                    break;
                }
            case "pt_br":
                {
                    _currentLanguage = BRAZIL;
                    break;
                }
            case "es_lam":
                {
                    _currentLanguage = LATIN_AMERICA;
                    break;
                }
            case "de_de":
                {
                    _currentLanguage = GERMANY;
                    break;
                }
            case "it_it":
                {
                    _currentLanguage = ITALY;
                    break;
                }
            case "pl_pl":
                {
                    _currentLanguage = POLAND;
                    break;
                }
            case "ru_ru":
                {
                    _currentLanguage = RUSSIA;
                    break;
                }
            case "es_es":
                {
                    _currentLanguage = SPANISH;
                    break;
                }
            case "tr_tr":
                {
                    _currentLanguage = TURKISH;
                    break;
                }
            default:
                {
                    _currentLanguage = US;
                    break;
                }
		}
    }
	/// <summary>
	/// Reads the default java.util.Locale through the Android Java bridge and joins its lowercase
	/// language and country. For example, Spanish in Mexico gives es_mx, which the list below turns
	/// into es_lam.
	/// </summary>
	public static string GetAndroidLanguage()
	{
		string deviceCulture = string.Empty;
		string deviceCountry = string.Empty;
		string deviceLanguage = string.Empty;
		using (AndroidJavaClass javaLocaleClass = new AndroidJavaClass("java.util.Locale"))
		{
			using (AndroidJavaObject defaultLocale = javaLocaleClass.CallStatic<AndroidJavaObject>("getDefault"))
			{
				deviceLanguage = defaultLocale.Call<string>("getLanguage").ToLower();
				deviceCountry = defaultLocale.Call<string>("getCountry").ToLower();
				deviceCulture = deviceLanguage + "_" + deviceCountry;
			}
		}
		// Only these Spanish cultures map to es_lam. Any other Spanish culture is returned as
		// built and, unless it is es_es, ends up as US in Getlanguage.
		string[] latinLanguages = { "es_sr", "es_it", "es_ni", "es_sv", "es_mx", "es_pa", "es_pe", "es_ag", "es_ve", "es_uy", "es_py", "es_ar", "es_bs", "es_bb", "es_bz", "es_bo", "es_ky", "es_cl", "es_co", "es_cr", "es_dm", "es_do", "es_ec", "es_gf", "es_gd", "es_gt", "es_gy", "es_hn" };
		foreach (string latinCulture in latinLanguages)
		{
			if (deviceCulture.Equals(latinCulture))
			{
				deviceCulture = "es_lam";
				break;
			}
		}

		return deviceCulture;

	}
}

/// <summary>
/// One translation row. Each field name matches a language code, so JsonUtility fills it from the
/// JSON key of the same name, and a key missing from the row leaves its field null.
/// </summary>
[System.Serializable]
public class LocalizedText
{
    public string en_gb;
    public string en_ca;
    public string fr_fr;
    public string it_it;
    public string de_de;
    public string es_lam;
    public string es_es;
    public string pt_br;
    public string ru_ru;
    public string pl_pl;
    public string tr_tr;
    public string en_us;
}
