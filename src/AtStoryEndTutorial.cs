/*
 * Shows a character popup with three fixed localized messages, driven by a counter that the close
 * button advances. Init must run first. It wires the button and makes the first step itself. The
 * fourth advance saves the story-tutorial flag in PlayerPrefs, opens the first level item on the
 * map, clears the tutorial-running flag and destroys this object.
 */
using UnityEngine.UI;
using UnityEngine;

public class AtStoryEndTutorial : MonoBehaviour {

	GameObject popupTutorial;
	Text displayText;
	GameObject Hand;

	GameObject bg;
	int screenCount;
	EAspectRatio aspect;

	public void Init () {
		aspect = Utility.sharedInstance.FindTheAspectRatio ();
		// The same child path is looked up four times. The sprite must be set before
		// SetNativeSize, so the size comes from the camille thumbnail.
		transform.FindChild ("PopUpPanel/Character/Image").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Sprites/Collections/characters/Thumbnails/camille");
		transform.FindChild ("PopUpPanel/Character/Image").GetComponent<Image> ().SetNativeSize ();
		transform.FindChild ("PopUpPanel/Character/Image").localScale = new Vector3 (1.1f,1.1f,1.1f);
		transform.FindChild ("PopUpPanel/Character/Image").GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (0,34f,0);
		screenCount = 0;
		displayText = transform.FindChild ("PopUpPanel/PopUp/Text").GetComponent<Text> ();
		transform.FindChild ("PopUpPanel/Button_Close").GetComponent<Button> ().onClick.AddListener (OnClickNext);
		// Init counts as the first step, so screenCount is 1 and the first message is already
		// showing when Init returns.
		OnClickNext ();
	}

	public void OnClickNext () {

		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f);

		/* Poped first text followed by popup2 */
		screenCount++;
		DisplayScreen ();
	}

	void DisplayScreen () {

		// The counter picks the message: 1, 2 and 3 show text, and 4 ends the tutorial. Any other
		// value changes nothing.
		if (screenCount == 1) {
			displayText.text = Localization.instance.GetLocalizedText ("Ready to play again? ");
		} else if (screenCount == 2) {
			displayText.text = Localization.instance.GetLocalizedText ("Earn more acorns by playing Easy, Medium and Hard levels.");
		}else if (screenCount == 3) {
			displayText.text = Localization.instance.GetLocalizedText ("Tap the book to repeat the story.");
		} else if(screenCount == 4) {

			// The flag is stored before the map item is opened, so it is already set when the
			// level map runs.
			PlayerPrefs.SetInt (Const.PP_STORY_TUTORIAL_KEY, 1);
			transform.root.FindChild ("camille/Panel_Level/Content/Image/1").GetComponent<HOG_Map_Item>().OnClickLevelMap();
			TutorialManager.sharedInstance.isAnyTutorialRunning = false;

			Destroy(gameObject);
		}
		
	}

	/// <summary>
	/// Returns how many steps have been shown, counting the one Init makes. Between taps this is 1
	/// to 3.
	/// </summary>
	public int GetTutorialStepCount () {

		return screenCount;
	}

	
}
