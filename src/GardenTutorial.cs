/*
 * Steps through the descriptions in a TutorialData object and shows each one in an overlay loaded
 * from Resources. Each tap on this object's Button shows the step at currentStepNumber and then
 * moves the index on. The tap after the last step destroys the overlay and this object and clears
 * the tutorial-running flag. It then marks the matching tutorial entry as done and writes the
 * whole root data back through TutorialManager.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class GardenTutorial : MonoBehaviour {

	TutorialData tutorialDataInfo;
	Transform content;
	GameObject Overlay;
	int currentStepNumber;
	Text displayText;
	GameObject Mask1;
	GameObject Mask2;
	GameObject Hand;
	int screenCount;
	EAspectRatio aspect;

	public void Init (TutorialData data) {
		// The overlay is a separate object, so it has to be destroyed on its own when the tutorial
		// ends.
		Overlay = Instantiate (Resources.Load ("Prefabs/Tutorial/Overlay")) as GameObject;

		screenCount = 0;
		Mask1 = transform.FindChild ("Mask1").gameObject;
		Mask2 = transform.FindChild ("Mask2").gameObject;
		Hand = Overlay.transform.FindChild ("Hand").gameObject;
		displayText = Overlay.transform.FindChild ("PopUpPanel/PopUp/Text").GetComponent<Text> ();

		tutorialDataInfo = data;

		gameObject.GetComponent<Button> ().onClick.AddListener (OnClickNext);
		// Init's own call shows step 0. If the step list is empty, the tutorial ends here at once.
		OnClickNext ();
	}

	public void OnClickNext () {
		// With 3 steps, Init shows index 0 and taps show 1 and 2. The next tap finds 3 >= 3 and
		// ends the tutorial.
		if (currentStepNumber >= tutorialDataInfo.tutorialStepInfo.Count) {
			Destroy (Overlay);
			Destroy (gameObject);
			TutorialManager.sharedInstance.isAnyTutorialRunning = false;
			EditJson ();
		} else {
			DisplayTutorial ();
			// The index moves on after the text is shown, so DisplayTutorial reads the value from
			// before the increment.
			currentStepNumber++;
		}

	}

	void DisplayTutorial () {

		displayText.text = tutorialDataInfo.tutorialStepInfo [currentStepNumber].description;

	}

	public int GetTutorialStepCount () {

		return screenCount;
	}

	void HandleMasks (bool isM1Active, bool isM2Active, bool isHandActive) {

		Mask1.SetActive (isM1Active);
		Mask2.SetActive (isM2Active);
		Hand.SetActive (isHandActive);
	}

	void EditJson () {

		int count = TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData.Count;
		for (int index = 0; index < count; index++) {

			// Only the first entry whose id matches is marked. If none matches, no entry changes,
			// but the data is still written.
			if (tutorialDataInfo.id == TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData [index].id) {
				TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData [index].isDone = true;
				break;
			}

		}

		TutorialManager.sharedInstance.WriteDataToJson (TutorialManager.sharedInstance.tutorialRootDataInfo);
	}

}
