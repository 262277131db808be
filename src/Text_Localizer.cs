/*
 * Translates this object's Text through Localization once at Start, and leaves it unchanged if no
 * Localization instance exists yet.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Localizer : MonoBehaviour {
    void Start()
    {    
		if (gameObject.GetComponent<Text>())
        {
            Text t = gameObject.GetComponent<Text>();
			if (Localization.instance != null) {
				t.text = Localization.instance.GetLocalizedText (t.text);
			}
        }
    }
 
}
