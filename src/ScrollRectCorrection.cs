/*
 * On Awake, sets its ScrollRect's horizontal normalized position to 0 if horizontal scrolling is
 * on, otherwise the vertical one if vertical.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectCorrection : MonoBehaviour {

    private ScrollRect scroll;

	// Use this for initialization
	void Awake() {
        scroll = GetComponent<ScrollRect>();
        
        if (scroll.horizontal)
        {
            scroll.horizontalNormalizedPosition = 0f;
        }
        else if (scroll.vertical)
        {
            scroll.verticalNormalizedPosition = 0f;
        }
	}
}
