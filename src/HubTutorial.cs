/*
 * Runs one tutorial sequence from a TutorialData record. The hub record gets a multi-panel entry
 * sequence; any other record gets a text popup showing one localized step description per tap.
 * Init wires the close buttons to OnClickNext and then calls it once, so the first step appears
 * straight away. OnClickNext shows the next step through DisplayTutorial until currentStepNumber
 * reaches the step count, then ends the tutorial. Ending, by that path or by Escape, destroys the
 * object, clears the manager's running flag and marks the record done in the saved JSON.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HubTutorial : MonoBehaviour 
{
	public TutorialData tutorialDataInfo;
	public GameObject handAnimPrefabs;
	private int currentStepNumber;
	private Text displayText;
	private GameObject Hand;
	private Transform entryTutorial;
	private int screenCount = 0;
	private EAspectRatio aspect;

	public void Init(TutorialData data)
	{
		tutorialDataInfo = data;
		// Any name other than "hub" uses the character popup; "bios" also hides it and shows
		// PopUp_Bios only after the parallax layer finishes centering.
		if(tutorialDataInfo.name!="hub")
		{
			transform.FindChild("PopUpPanel/Character").GetComponent<Image>().SetNativeSize();
			transform.FindChild("PopUpPanel/Character").localScale = tutorialDataInfo.scale;
			screenCount = 0;
			displayText = transform.FindChild("PopUpPanel/PopUp/Text").GetComponent<Text>();
			
			transform.FindChild("PopUpPanel/Button_Close").GetComponent<Button>().onClick.AddListener(OnClickNext);

			transform.FindChild("PopUp_Bios").GetComponent<Button>().onClick.AddListener(OnClickNext);
			if (tutorialDataInfo.name=="bios") {
				transform.FindChild("PopUpPanel").gameObject.SetActive(false);
				GameObject.Find("Canvas/Layer2").GetComponent<ParallaxHub>().CenterForBios(() =>
				{ 
					transform.FindChild("PopUp_Bios").gameObject.SetActive(true); 
				});
			}
		}
		else 
		{
			SoundManager.Instance.PlayClip("Sounds/Store/parent gate_drop down", 1f, false);

			transform.FindChild("PopUpPanel").gameObject.SetActive(false);
			transform.FindChild("PopUp_Bios").gameObject.SetActive(false);
			entryTutorial = transform.FindChild("PopupPanel_Entry");
			entryTutorial.gameObject.SetActive(true);
			entryTutorial.transform.FindChild("Step1/PopUp/Text").GetComponent<Text>().text = Localization.instance.GetLocalizedText("Welcome to\nWellieWishers Garden Fun!\nSwipe and tap to explore.");
			// The entry panel starts at y 10 and bounces down to its placed position over one
			// second.
			iTween.MoveFrom(entryTutorial.gameObject,iTween.Hash("y",10,"easetype",iTween.EaseType.easeOutBounce,"time",1));
			entryTutorial.FindChild("Step1/Button_Close").GetComponent<Button>().onClick.AddListener(OnClickNext);
			currentStepNumber = 0;
		}
		OnClickNext();
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);
			// Destroy takes effect at the end of the frame, so the flag reset and EditJson below
			// still run.
			Destroy(this.gameObject);
			TutorialManager.sharedInstance.isAnyTutorialRunning = false;
			EditJson();
		}
	}

	public void OnClickNext()
	{
		// Example with three steps: Init shows step 0, two taps show steps 1 and 2, and the third
		// tap ends the tutorial here.
		if (currentStepNumber >= tutorialDataInfo.tutorialStepInfo.Count)
		{
			SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);
			Destroy(this.gameObject);	
			TutorialManager.sharedInstance.isAnyTutorialRunning = false;
			EditJson();
		}
		else
		{
			DisplayTutorial();
		}
	}

	private void DisplayTutorial()
	{
		if(tutorialDataInfo.name=="hub")
		{
			// For hub, currentStepNumber indexes entryTutorial's children; step 1 first slides
			// child 0 away before the next child appears.
			if(currentStepNumber==1)
			{
				// A tap during the wait starts the wait again rather than a second advance.
				StopAllCoroutines();
				StartCoroutine(MovePopUp());
			}
			else
			{
				for (int i = 0 ; i < entryTutorial.childCount; i++)
				{
					entryTutorial.GetChild(i).gameObject.SetActive(false);
				}
				entryTutorial.GetChild(currentStepNumber).gameObject.SetActive(true);
				currentStepNumber++;
			}
		}
		else
		{
			displayText.text = Localization.instance.GetLocalizedText(tutorialDataInfo.tutorialStepInfo[currentStepNumber].description);
			currentStepNumber++;
		}
	}

	public int GetTutorialStepCount()
	{
		return screenCount;
	}

	/// <summary>
	/// Marks only the first record whose id matches, then saves the whole root data; the file is
	/// written even if no id matched.
	/// </summary>
	private void EditJson()
	{
		int length = TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData.Count;
		for (int i = 0; i < length; i++) 
		{
			if(tutorialDataInfo.id == TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData[i].id)
			{
				TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData[i].isDone = true;
				break;
			}
		}
		TutorialManager.sharedInstance.WriteDataToJson(TutorialManager.sharedInstance.tutorialRootDataInfo);
	}


	private IEnumerator MovePopUp()
	{
		SoundManager.Instance.PlayClip("Sounds/Store/parent gate_close", 1f, false);
		Debug.Log("Close popup :"+transform.FindChild("PopupPanel_Entry").position);
		// Moves the first panel to y 11 over one second, and the wait below matches that time
		// before the panels switch.
		iTween.MoveTo(entryTutorial.GetChild(0).gameObject,iTween.Hash("y",11,"easetype",iTween.EaseType.easeOutBounce,"time",1));
		yield return new WaitForSeconds(1f);
		for (int i = 0 ; i < entryTutorial.childCount; i++)
		{
			entryTutorial.GetChild(i).gameObject.SetActive(false);
		}
		entryTutorial.GetChild(currentStepNumber).gameObject.SetActive(true);
		currentStepNumber++;
	}
}
