/*
 * Runs a multi-day garden minigame. It loads saved activity progress and the vegetable list from
 * DailyActivityDataHandler, rebuilds the garden for the saved stage, and then moves forward one
 * stage per swipe or tap once the stored unlock timestamp has passed. Each stage spawns an
 * activity prefab under GardenParentObject, then a result prefab, and then UpdateActivityJSON
 * marks the stage done, saves it, and either sets up the next stage's prop (seed packet, watering
 * can or swipe hint) or schedules a rewards popup until the next day unlocks. The static flags
 * isGardenOpen, isActivityRunning, isTutorialRunning and isResultRunning gate input in Update,
 * taps and closing. Spawned children are found again by names such as act, idle, res, bug, bunny
 * and handswipe, and those names link the methods together.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.Events;

/*! \class DailyActivityManager
 * \brief To handle gardening minigame.
 * 
 * * Handles all Garden minigame activities 
 * 
 * - It reads Garden activity Json to setup garden data
 * 
 */
public class DailyActivityManager : MonoBehaviour
{
	// reading data from this class
	private ActivityInfo currentActivity;
	/// <summary>
	/// Read in InitGardenData. GetCurrentVegetable picks the vegetable from this list, and the list
	/// is saved back when a vegetable is harvested or when every entry has been completed and the
	/// list wraps.
	/// </summary>
	public VegetablesCollection m_vegetables;


	/// <summary>
	/// Parent of every spawned garden object. Methods look children up by the names given at
	/// instantiation, so changing those names breaks later lookups and cleanup.
	/// </summary>
	public Transform GardenParentObject;

	public GameObject seedPacket;

	public GameObject waterCan;
	public GameObject seedBoard;
	public GameObject gardenVine;

	public GameObject popUpCanvas;
	public GameObject bugs;
	public GameObject bowl;
	public GameObject tutorialPanel;
	private GameObject smallTutorial;
	private GameObject bigTutorial;
	private GameObject popup;
	private Text smallTutText;
	private Text bigTutText;
	private GameObject namePanel;
	private InputField nameInput;
	public Text gardenName;
	public Text tutorialGardenName;
	/// <summary>
	/// Stage numbers start at 1, and stage n reads DailyActivities[n - 1], so the value must stay
	/// between 1 and the list count.
	/// </summary>
	private int currentStage;

	/// <summary>
	/// Static, so it is shared with any other script reading DailyActivityManager.isGardenOpen.
	/// Start sets it back to false.
	/// </summary>
	public static bool isGardenOpen = false;

	// current tutorial step  number 0 = no tutorial
	public int currentTutorialStep = 0;

	// new code for horizontal swipe
	private Vector3 m_DragStartPos = new Vector3();
	private Vector3 m_DragEndPos = new Vector3();
	/// <summary>
	/// Horizontal drag as a fraction of screen width, taken as start minus end, so a leftward drag
	/// is positive. It keeps its value until ResetDrag runs.
	/// </summary>
	private float m_fxDeltaPos;
	/// <summary>
	/// Lets Update record a press or release only while true. Release sets it false for that frame,
	/// and the threshold check then sets it back.
	/// </summary>
	private bool m_bDragCompleted = false;
	/// <summary>
	/// While any of these three are true, Update ignores drags, OnTapGesture does nothing and
	/// OnClickGardenClose refuses to close.
	/// </summary>
	public static bool isActivityRunning = false;
	public static bool isTutorialRunning = false;
	public static bool isResultRunning = false;
	/// <summary>
	/// Ends the ShowSwipeTutorial loop once true.
	/// </summary>
	public static bool isUserTouched = false;

	ParallaxHub hubScroll;


	/// <summary>
	/// Handle of the running swipe hint coroutine, kept so that OpenGarden and StopSwipe can stop
	/// it.
	/// </summary>
	public Coroutine swipeCoroutine;
	public static DailyActivityManager instance;
		public GameObject PopUpCanvas; 
		public GameObject TutorialInfopoup;
		public GameObject editButton;
	public UnityEngine.UI.Button button_GardenBoard;
    // Use this for initialization


    private void Awake()
    {
        // Last instance to run Awake becomes the shared static reference.
        instance = this;
    }

    void Start ()
	{
		// The static flags outlive scene reloads, so Start clears them before any input is read.
		isGardenOpen = false;
		m_bDragCompleted = false;
		isActivityRunning = false;
		isTutorialRunning = false;
		isResultRunning = false;
		isUserTouched = false;
		// These children must exist under tutorialPanel with exactly these names, or FindChild
		// returns null and .gameObject throws.
		smallTutorial = tutorialPanel.transform.FindChild ("Small").gameObject;
		bigTutorial = tutorialPanel.transform.FindChild ("Big").gameObject;
		popup = tutorialPanel.transform.FindChild ("popup").gameObject;
		namePanel = tutorialPanel.transform.FindChild ("NamePanel").gameObject;

		smallTutText = smallTutorial.transform.FindChild ("Text_Description").GetComponent<Text> ();
		bigTutText = bigTutorial.transform.FindChild ("Text_Description").GetComponent<Text> ();

		// Runs after the tutorial panel references are cached, because InitGardenData reads
		// namePanel.
		InitGardenData();
	}

		/// <summary>
		/// Set only by EnableTutorialClick. It keeps OnClickTutorialStep from advancing until the
		/// big tutorial's bounce tween has finished.
		/// </summary>
		bool canCloseTutorial = false;
	public void InitGardenData()
	{
		// Destroy takes effect at the end of the frame, so childCount and the indexes stay fixed
		// while the loop runs and every existing child is removed.
		for (int i = 0; i < GardenParentObject.childCount; i++) {
			if (GardenParentObject.childCount > 0) {
				Destroy (GardenParentObject.GetChild (i).gameObject);
			}
		}


		// Reloads progress and the vegetable list each time, replacing any objects held before.
		currentActivity = DailyActivityDataHandler.sharedInstance.ReadDataFromJSON ();
		m_vegetables = DailyActivityDataHandler.sharedInstance.ReadVegetableData ();
		hubScroll = transform.FindChild ("Layer2").GetComponent<ParallaxHub> ();

		nameInput = namePanel.transform.FindChild ("InputField_Name").GetComponent<InputField> ();

		// new code for getting the activity state from JSON
		if (currentActivity.latestActivity == 0) {
			// A saved latestActivity of 0 means there is no progress yet, which maps to stage 1.
			currentStage = 1;
		} else {
			currentStage = currentActivity.latestActivity;
		}

		currentActivity.latestActivity = currentStage;

		// If the user has set his garden name then load it else don't
		if (!PlayerPrefs.HasKey (Const.PP_GARDEN_NAME)) {
			// With no stored name the edit button stays hidden and the board shows a localized
			// placeholder. The garden prefabs are not rebuilt until a name exists.
			editButton.SetActive (false);
			gardenName.transform.parent.gameObject.SetActive (true);
			gardenName.text = Localization.instance.GetLocalizedText ("My");
			tutorialGardenName.transform.parent.gameObject.SetActive (false);
		} else {
			editButton.SetActive (true);
			// The stored name is kept without the suffix; "'s" is added only for display.
			gardenName.text = PlayerPrefs.GetString (Const.PP_GARDEN_NAME) + "'s";
			// Rebuilds the dirt, idle, pest and result objects for the saved stage.
			LoadLastUpdatedStage();
		}

		// check for sccesed seed packet from JSON

		UpdateSeedBoard ();
		// While the next day is still locked, the loop writes the day of each completed entry in
		// turn, so the last completed entry wins. For example, if entries 1 to 5 are done, the
		// board shows entry 5's day.
		if (Utility.sharedInstance.GetTimeStampFromDate (System.DateTime.UtcNow) < currentActivity.nextTimeStamp) {
			for (int i = 0; i < currentActivity.DailyActivities.Count; i++) {

				if (currentStage > 1) {
					if (currentActivity.DailyActivities [i].activityCompleted) {
						gardenName.transform.parent.Find ("Text_Calender").GetComponent<Text> ().text = currentActivity.DailyActivities [i].activityDay.ToString ();

					}

				} else {
					// At stage 1 the calendar shows day 1, even while locked.
					gardenName.transform.parent.Find ("Text_Calender").GetComponent<Text> ().text = "1";
				}



			}
		} else {
			// if not opened and time stamp is more than
			gardenName.transform.parent.Find ("Text_Calender").GetComponent<Text> ().text = currentActivity.DailyActivities [currentActivity.latestActivity - 1].activityDay.ToString ();
		}
	}

	/// <summary>
	/// Shows the tutorial step stored in currentTutorialStep. Step 1 is the big panel, step 2
	/// passes straight on, and step 3 is the name entry. Other values only show the panel and hide
	/// bugs.
	/// </summary>
	private void HandlePopUps()
	{
		tutorialPanel.SetActive (true);
		switch (currentTutorialStep) {

		case 1:
			canCloseTutorial = false;
			namePanel.SetActive (false);
			smallTutorial.SetActive (false);
			bigTutorial.SetActive (true);
			popup.SetActive (false);
			// The bounce tween calls EnableTutorialClick on this object when it finishes. Until
			// then, clicks on the panel are ignored.
			iTween.MoveFrom (bigTutorial, iTween.Hash ("y", 8, "easetype", iTween.EaseType.easeOutBounce, "time", 1, "oncompletetarget", this.gameObject, "oncomplete", "EnableTutorialClick"));
			break;
		case 2:
			// canCloseTutorial is still true from step 1, so this moves straight on to step 3. One
			// click therefore takes the tutorial from step 1 to the name panel.
			OnClickTutorialStep ();
			break;
		case 3:
			canCloseTutorial = false;
			smallTutorial.SetActive (false);
			bigTutorial.SetActive (false);
			namePanel.SetActive (true);
			popup.SetActive (false);
			break;
		}
		// Hides every bug child, including those enabled by UpdateActivityJSON for stages 7, 11
		// and 13.
		Utility.DisableAllchild (bugs.transform);
	}

	/// <summary>
	/// Used both as the iTween completion callback and directly by OnClickNamePanelYes.
	/// </summary>
	public void EnableTutorialClick()
	{
		Debug.Log ("Enabling close ");
		canCloseTutorial = true;
	}
	/// <summary>
	/// Runs only if a popup named "reward" exists under PopUpCanvas, the name that ShowRewardsPopUp
	/// gives its instance.
	/// </summary>
	public void CloseRewardPopup()
	{
		if(PopUpCanvas.transform.FindChild("reward"))
		{
		Utility.sharedInstance.isPopUpOpen = false;
			// currentTutorialStep holds the new stage number here, so subtracting 2 gives the
			// entry just finished. For example, after stage 3 completes, the step is 4 and index 2
			// is stage 3's rewards.
			GameEconomyManager.ShowAcornEffect(currentActivity.DailyActivities[currentTutorialStep-2].activityRewards,5, 6,GardenParentObject.localPosition.x);
			Destroy(PopUpCanvas.transform.FindChild("reward").gameObject);
			Utility.DisableAllchild(bugs.transform);
			UpdateSeedBoard ();
		}
	}
	/// <summary>
	/// Each accepted click moves forward one tutorial step and re-renders it.
	/// </summary>
	public void OnClickTutorialStep()
	{

		if (canCloseTutorial) {
			currentTutorialStep++;
			HandlePopUps ();
		}

	}


	/// <summary>
	/// Entry point from the garden board. While the unlock time is in the future it only shows the
	/// wait message; otherwise it disables the board and centers the hub, then calls OpenGarden.
	/// </summary>
	public void OnClickMyGarden()
	{
		// Marks this tutorial entry done on every press, including when the garden is still
		// locked.
		TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData[6].isDone = true;
		if (Utility.sharedInstance.GetTimeStampFromDate (System.DateTime.UtcNow) < currentActivity.nextTimeStamp) {
			ShowErrorMessage ();
			return;
		}
		button_GardenBoard.enabled = false;
		// OpenGarden runs as the callback once the hub has centered on the garden.
		hubScroll.CenterForGarden (OpenGarden);
	}

	/// <summary>
	/// Without a stored garden name, the garden opens into the naming tutorial instead. The
	/// isGardenOpen check stops a second open from restarting play.
	/// </summary>
	public void OpenGarden()
	{
        Analytics.Instance.AddEnterEvent("s_garden");
        Analytics.Instance.AddExitEvent(ESCENES.HUB.ToString().ToLower(), "minigame_garden", "s_" + ESCENES.HUB.ToString().ToLower());
       
        
        if (!PlayerPrefs.HasKey (Const.PP_GARDEN_NAME)) {
			currentTutorialStep = 1;
			HandlePopUps ();
		} else if (!isGardenOpen) {
			gardenVine.SetActive (true);
			gardenName.transform.parent.gameObject.SetActive (false);
			popUpCanvas.SetActive (false);
			isGardenOpen = true;
			// The 0.2-second delay lets the vine and UI changes apply before play starts. Any
			// earlier swipe hint coroutine is stopped.
			Invoke ("StartGardenPlay", 0.2f);
			if (swipeCoroutine != null) {
				StopCoroutine (swipeCoroutine);
			}
		}
	}


	/// <summary>
	/// Ends the swipe hint: it stops the coroutine, removes the hint object and sets isUserTouched,
	/// so ShowSwipeTutorial does not spawn another hint. It also clears isTutorialRunning, which
	/// unblocks input.
	/// </summary>
	public void StopSwipe()
	{
		if (swipeCoroutine != null) {
			StopCoroutine (swipeCoroutine);
		}
		if (GardenParentObject.FindChild ("handswipe") != null) {
			Destroy (GardenParentObject.FindChild ("handswipe").gameObject);
		}
		isUserTouched = true;
		isTutorialRunning = false;
	}
	/// <summary>
	/// An empty name is ignored. Otherwise the name is shown, saved and made editable.
	/// </summary>
	public void OnClickNamePanelYes()
	{
		if (nameInput.text != string.Empty) {
			EnableTutorialClick ();
			gardenName.text = nameInput.text + "'s";
			tutorialGardenName.text = nameInput.text + "'s";
			PlayerPrefs.SetString (Const.PP_GARDEN_NAME, nameInput.text);
			namePanel.SetActive (false);
			editButton.SetActive (true);
			// Step 3 is the first-time naming flow, so the garden opens right away and the step
			// moves to 4. Any other step means the name was edited, and the panel simply closes.
			if (currentTutorialStep == 3) {
				OnClickMyGarden ();
				currentTutorialStep++;
				HandlePopUps ();
			} else {
				tutorialPanel.SetActive (false);
				gardenName.transform.parent.gameObject.SetActive (true);
			}

		}
	}
	/// <summary>
	/// Tapping the name board during the tutorial moves the step on and opens the garden.
	/// </summary>
	public void OnClickTutorialNameBoard()
	{
		currentTutorialStep++;
		tutorialGardenName.transform.parent.gameObject.SetActive (false);
		OnClickMyGarden ();
	}
	/// <summary>
	/// Prefills the input with the stored name and shows only the name panel. Because
	/// currentTutorialStep is not 3 here, confirming just closes the panel.
	/// </summary>
	public void OnClickEditName()
	{
		nameInput.text = PlayerPrefs.GetString (Const.PP_GARDEN_NAME);
		tutorialPanel.SetActive (true);
		smallTutorial.SetActive (false);
		bigTutorial.SetActive (false);
		namePanel.SetActive (true);

		tutorialGardenName.transform.parent.gameObject.SetActive (false);
		gardenName.transform.parent.gameObject.SetActive (false);
	}

	/// <summary>
	/// Starts the session. Stage 1 shows the swipe hint and the opening info message. Later stages
	/// set up the next prop now if unlocked, or schedule AllowUserProgress for the moment the
	/// unlock time passes.
	/// </summary>
	private void StartGardenPlay()
	{
		ResetDrag();
		m_bDragCompleted = true;
		isTutorialRunning = false;
		// reading a flag from at which stage the activity ended
		//if current stage is 1 then tutorial request
		if (currentStage == 1) {
			isUserTouched = false;
			isGardenOpen = true;
			if (isGardenOpen) {
				swipeCoroutine = StartCoroutine (ShowSwipeTutorial ());
			}

			isGardenOpen = true;
			CheckInfoTutorial ();
		} else {
			// normal tutorial request
			if (Utility.sharedInstance.GetTimeStampFromDate(System.DateTime.UtcNow) >= currentActivity.nextTimeStamp)
			{
				AllowUserProgress ();

			}
			else
			{
				// Timestamps differ in seconds, as Invoke expects, so this fires exactly when the
				// lock ends.
				Invoke ("AllowUserProgress", (float)(currentActivity.nextTimeStamp - Utility.sharedInstance.GetTimeStampFromDate (System.DateTime.UtcNow)));
			}
			isGardenOpen = true;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Drags count only while the garden is open and no activity, tutorial or result is
		// running.
		if (isGardenOpen && m_bDragCompleted && !isTutorialRunning && !isResultRunning && !isActivityRunning) {
			if (Input.GetMouseButtonDown (0) && m_bDragCompleted) {
				Vector3 point = Input.mousePosition;
				// Normalising by screen size makes the threshold the same on every resolution.
				point.x /= Screen.width;
				point.y /= Screen.height;
				m_DragStartPos = point;
			}

			if (Input.GetMouseButtonUp (0) && m_bDragCompleted) {
				Vector3 point = Input.mousePosition;
				point.x /= Screen.width;
				point.y /= Screen.height;
				m_DragEndPos = point;
				// For example, a press at x 0.6 and a release at x 0.5 give 0.1.
				m_fxDeltaPos = m_DragStartPos.x - m_DragEndPos.x;

				m_bDragCompleted = false;
			}
			// A drag of at least 4% of the screen width counts as a swipe in either direction. The
			// example above, 0.1, passes.
			if (Mathf.Abs (m_fxDeltaPos) >= 0.04f) {
				// Only stages 1, 3, 8 and 14 move forward on a swipe. On other stages the swipe is
				// discarded and the drag state is reset.
				if (currentStage == 1 || currentStage == 3 || currentStage == 8 || currentStage == 14) {
					PerformGardenActivity (true);
					isUserTouched = true;
					if (currentStage == 1) {
						UpdateSeedBoard ();
					}
				} else {
					ResetDrag ();
					m_bDragCompleted = true;
				}
			} else {
				m_bDragCompleted = true;

			}
		} else {
			m_bDragCompleted = true;

		}
		// Any click closes the info popup, unless a CheckInfoTutorial call is still scheduled.
		if (Input.GetMouseButtonDown (0)) {

			if (!IsInvoking ("CheckInfoTutorial")) {
				CloseInfoPopup ();
			}
		}
		// Back or Escape closes the garden only when no shared popup is open.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!Utility.sharedInstance.isPopUpOpen && isGardenOpen) {
				CloseInfoPopup ();
				OnClickGardenClose ();
			}
		}
	}

	/// <summary>
	/// Returns the first vegetable that is not completed. When all are completed, a new Vegetable
	/// has a null name, so every entry is reset, the list is saved and the first entry is returned.
	/// </summary>
	private Vegetable GetCurrentVegetable()
	{
		Vegetable current = new Vegetable ();
        for (int i = 0; i < m_vegetables.vegetables.Count; i++)
        {
            if (!m_vegetables.vegetables[i].isCompleted)
            {
                current = m_vegetables.vegetables[i];
                break;
            }
            
        }
        if (current.vegetableName == null)
        {
            for (int i = 0; i < m_vegetables.vegetables.Count; i++)
            {
                m_vegetables.vegetables[i].isCompleted = false;
            }
            DailyActivityDataHandler.sharedInstance.SaveVegetableData(m_vegetables);
            current = m_vegetables.vegetables[0];
        }
		return current;
	}
	/// <summary>
	/// Loads the sprite named after the current vegetable and puts it on the seed board and the
	/// seed packet. A missing sprite leaves the old image in place.
	/// </summary>
	private void UpdateSeedBoard()
	{
		string path_veg = "Sprites/Vegetables/" + GetCurrentVegetable ().vegetableName;
		Sprite veg = Resources.Load<Sprite> (path_veg);

		//if seed packed is sucessed then we update name board
		if (currentStage >= 1) {
			seedBoard.SetActive (true);
			if (veg != null) {
				seedBoard.transform.Find ("sign").GetComponent<Image> ().sprite = veg;
			}
		} else {
			seedBoard.SetActive (false);
		}
		if (veg != null) {
			seedPacket.transform.Find ("Image_Seed/sign").GetComponent<Image> ().sprite = veg;
		}
	}

	/// <summary>
	/// Shows an info message only when both the day of the current stage and the stage number
	/// match. For example, stage 8 on day 4 shows the bunny message. The snail and worm cases also
	/// pulse the bowl.
	/// </summary>
	private void CheckInfoTutorial()
	{
		switch (currentActivity.DailyActivities [currentStage - 1].activityDay) {
		case 1:
			if (currentStage == 1) {
				ShowInfoTutorial (Localization.instance.GetLocalizedText ("Let's get growing"));
			}
			break;
		case 4:
			if (currentStage == 8) {
				ShowInfoTutorial (Localization.instance.GetLocalizedText ("Shoo! Away from the garden, Carrot!"));
			}
			break;
		case 3:
			if (currentStage == 6) {
				ShowInfoTutorial (Localization.instance.GetLocalizedText("Uh, oh! Time to move our snail friend."));
				PulseEffectbowl(true);
			}
			break;
		case 5:
			if (currentStage == 10) {
				ShowInfoTutorial (Localization.instance.GetLocalizedText("Uh, oh! Time to move our snail friend."));
				PulseEffectbowl(true);
			}
			break;
		case 6:
			if (currentStage == 12) {
				ShowInfoTutorial (Localization.instance.GetLocalizedText("Wigglety Worm! Time to move, friend."));
				PulseEffectbowl(true);
			}
			break;
		}
	}

	/// <summary>
	/// The bowl pulses only while the garden is open. Otherwise its Animator is stopped and its
	/// scale reset, so it does not freeze mid-pulse.
	/// </summary>
	public void PulseEffectbowl(bool shouldPulse)
	{
		if (shouldPulse && isGardenOpen) {
			bowl.GetComponent<Animator> ().enabled = true;
		}
		else
		{
			bowl.GetComponent<Animator> ().enabled = false;
			bowl.transform.localScale = Vector3.one;
		}
	}

	// Tap gesture
	public void OnTapGesture()
	{

				
		// A tap hides both props and runs the current stage as a non-swipe activity. This is how
		// the seed packet and watering stages move forward.
		if (!isTutorialRunning && !isActivityRunning && !isResultRunning) {
			seedPacket.SetActive (false);
			waterCan.SetActive (false);
			PerformGardenActivity (false);
						
			UpdateSeedBoard ();
						
		}
	}

	// Invoke calls only a method without parameters, so the delayed calls reach this one.
	private void AllowUserProgress()
	{
		AllowUserProgress (true);
	}

	/// <summary>
	/// Shows what the current stage needs. Stage 2 needs the seed packet, watering stages need the
	/// can, and every other stage needs a swipe hint. The hint moves left to right for the pest
	/// stages 6, 8, 10 and 12.
	/// </summary>
	private void AllowUserProgress(bool checktutorial = true)
	{
		if (currentStage == 2) {
			seedPacket.SetActive (true);
			UpdateSeedBoard ();
			waterCan.SetActive (false);
		} else if (currentStage == 4 || currentStage == 5 || currentStage == 7 || currentStage == 9 || currentStage == 11 || currentStage == 13) {
			seedPacket.SetActive (false);
			waterCan.SetActive (true);
		} else {
			isUserTouched = false;
			// making sure only one instance of swipe tut runs
			if (currentStage == 12 || currentStage == 6 || currentStage == 10 || currentStage == 8) {
				if (isGardenOpen) {
					swipeCoroutine = StartCoroutine (ShowSwipeTutorial (true));
				}
			} else {
				if (isGardenOpen) {
					swipeCoroutine = StartCoroutine (ShowSwipeTutorial ());
				}
			}
		}
		if (checktutorial) {
			CheckInfoTutorial ();
		}
	}

	/// Used to load all completed activities prefab from previous track
	private void LoadLastUpdatedStage()
	{
		// load dirt
		if (currentStage != 1 && GardenParentObject.FindChild ("act1") == null) {
			// Past stage 1, the dug-dirt base is rebuilt from activity prefab 3. It is placed
			// first among the siblings so that later objects draw above it, unless the stage 1
			// activity object is still present.
			GameObject dirt = Instantiate (Resources.Load ("Prefabs/DailyActivities/Activities/" + 3), GardenParentObject, false) as GameObject;
			dirt.name = "Dirt";
			dirt.GetComponent<Animator> ().enabled = true;
			dirt.GetComponent<Animator> ().SetTrigger ("idle");
			dirt.transform.SetAsFirstSibling ();
		}

		if (currentStage == 2 || currentStage == 3 || currentStage == 4) {
			// For stages 2 to 4, the previous activity prefab is shown idle and named idle
			// followed by its number, so PerformGardenActivity can remove it later.
			if (GardenParentObject.FindChild ("idle" + (currentStage - 1)) == null && Resources.Load ("Prefabs/DailyActivities/Activities/" + (currentStage - 1)) != null) {
				GameObject act = Instantiate (Resources.Load ("Prefabs/DailyActivities/Activities/" + (currentStage - 1)), GardenParentObject, false) as GameObject;
				act.name = "idle" + (currentStage - 1);
				act.GetComponent<Animator>().enabled  = true;
				act.GetComponent<Animator> ().SetTrigger ("idle");
			}
		} else if (currentStage == 5 || currentStage == 6 || currentStage == 8 || currentStage == 10 || currentStage == 12 || currentStage == 14) {

			// Bugs
			if (currentStage == 6 || currentStage == 10 || currentStage == 12) {
				if (GardenParentObject.FindChild ("bug" + (currentStage)) == null) {
					// Pests come back only if the previous stage is complete and the next unlock
					// has passed. Before that time, UpdateCalender spawns them when the day
					// begins.
					if(currentActivity.DailyActivities[currentStage-2].activityCompleted && Utility.sharedInstance.GetTimeStampFromDate (System.DateTime.UtcNow) >= currentActivity.nextTimeStamp)
					{
						if(GardenParentObject.FindChild ("bug" + (currentStage)) == null)
						{
							GameObject pest = Instantiate (Resources.Load ("Prefabs/DailyActivities/Other/" + (currentStage - 1)), GardenParentObject, false) as GameObject;
							pest.name = "bug" + (currentStage);
							pest.GetComponent<Animator> ().enabled = true;
						}
					}
				}
			}

			//bunny
			if (currentStage == 8) {
				if(currentActivity.DailyActivities[currentStage-2].activityCompleted && Utility.sharedInstance.GetTimeStampFromDate (System.DateTime.UtcNow) >= currentActivity.nextTimeStamp)
				{
					if(GardenParentObject.FindChild ("bunny" + (currentStage)) == null)
					{
						GameObject bunny = Instantiate (Resources.Load ("Prefabs/DailyActivities/Other/" + (currentStage - 1)), GardenParentObject, false) as GameObject;
						bunny.name = "bunny" + (currentStage);
						bunny.GetComponent<Animator> ().enabled = true;
						bunny.GetComponent<Animator> ().SetTrigger ("idle");
					}
				}
			}

			// Shows the previous stage's result. For example, stage 6 loads result 5 for the
			// current vegetable.
			string path = "Prefabs/DailyActivities/Result/" + GetCurrentVegetable ().vegetableName + "/" + (currentStage-1);

			if (GardenParentObject.FindChild ("res" + (currentStage -1 )) == null && Resources.Load (path)!=null) {
				GameObject res = Instantiate (Resources.Load (path), GardenParentObject, false) as GameObject;
				res.name = "res" + (currentStage-1);
				res.GetComponent<Animator>().enabled = true;
				res.GetComponent<Animator> ().SetTrigger ("idle");
			}

		} else if(currentStage == 7 || currentStage == 9 || currentStage == 11 || currentStage == 13) {

			// Watering stages show the result from two stages back. For example, stage 7 loads
			// res5.
			string path = "Prefabs/DailyActivities/Result/" + GetCurrentVegetable ().vegetableName + "/" + (currentStage - 2);
			if (GardenParentObject.FindChild ("res" + (currentStage - 2)) == null && Resources.Load (path) != null) {
				GameObject res = Instantiate (Resources.Load (path), GardenParentObject, false) as GameObject;
				res.name = "res" + (currentStage - 2);
				res.GetComponent<Animator>().enabled = true;
				res.GetComponent<Animator > ().SetTrigger ("idle");
			}
		}
		// Any info message that fits the restored stage is shown again.
		CheckInfoTutorial ();
	}

	/// <summary>
	/// Runs the current stage once its unlock time has passed. A locked attempt only resets the
	/// drag, and a second call while an activity runs is ignored.
	/// </summary>
	void PerformGardenActivity(bool isSwipe)
	{

		if (Utility.sharedInstance.GetTimeStampFromDate (System.DateTime.UtcNow) >= currentActivity.nextTimeStamp) {
			if (!isActivityRunning) {
				isActivityRunning = true;

				if (isSwipe) {
					ResetDrag ();
				}
				// Stage 8 has no activity prefab of its own; it plays the existing bunny. A stage
				// with neither an activity prefab nor the bunny goes straight to its result.
				if (currentStage == 8 || Resources.Load ("Prefabs/DailyActivities/Activities/" + currentStage) != null) {
				
				
					// code for clean 
					for (int i = 0; i < GardenParentObject.childCount; i++) {
						// Idle leftovers and pests are removed before the new activity spawns.
						if (GardenParentObject.GetChild (i).name.Contains ("idle") || GardenParentObject.GetChild (i).name.Contains ("bug")) {
							Destroy (GardenParentObject.GetChild (i).gameObject);
						}
					}
					if (currentStage != 8) {
						GameObject act = Instantiate (Resources.Load ("Prefabs/DailyActivities/Activities/" + currentStage), GardenParentObject, false) as GameObject;
						act.name = "act" + (currentStage);
						if (currentStage == 1) {
							SoundManager.Instance.PlayClip ("Sounds/Hub/hub_garden dig dirt", 1, false);
						}
						if (currentStage == 4 || currentStage == 5 || currentStage == 7 || currentStage == 9 || currentStage == 11 || currentStage == 13) {
							SoundManager.Instance.PlayClip ("Sounds/Hub/hub_watering plant", 1, false);
						}
						if (act.GetComponent<Animator> () != null) {
							act.GetComponent<Animator> ().enabled = true;
							act.GetComponent<Animator> ().SetTrigger ("play");
						}

						// update seed packed image if stage = 2
						if (currentStage == 2) {
							string path_veg = "Sprites/Vegetables/" + GetCurrentVegetable ().vegetableName;
							Sprite veg = Resources.Load<Sprite> (path_veg);
							if (veg != null) {
								act.transform.Find ("Seed_P/Image").GetComponent<Image> ().sprite = veg;
							}


						}
					} else {
						// Assumes the bunny8 object exists, spawned by LoadLastUpdatedStage or
						// UpdateCalender. If it is missing, FindChild returns null and this
						// throws.
						GameObject act = GardenParentObject.FindChild ("bunny8").gameObject;
						act.name = "bunny" + (currentStage);
						act.GetComponent<Animator> ().enabled = true;
						act.GetComponent<Animator> ().SetTrigger ("play");
					}

				} else {
					// With no activity animation to wait for, the running flag is cleared here and
					// the result is shown at once.
					isActivityRunning = false;
					ShowOutputOfActivity ();
				}
				// End  of else
			}
			// End of if (!isActivityRunning)
		}else {
			ResetDrag();
		}
		// End of if (Utility.sharedInstance.GetTimeStampFromDate (System.DateTime.UtcNow) >= currentActivity.nextTimeStamp)
	}

	/// <summary>
	/// Replaces earlier res objects with this stage's result and a grow effect. When there is no
	/// result prefab, the stage is recorded right away through UpdateActivityJSON.
	/// </summary>
	public void ShowOutputOfActivity()
	{
		// finding the result prefab path
		string path = "Prefabs/DailyActivities/Result/" + GetCurrentVegetable().vegetableName +"/" + currentStage;


		// isResultRunning stays true until something outside this method clears it, and it blocks
		// input in the meantime.
		if (Resources.Load (path) != null) {
			isResultRunning = true;
			for (int i = 0; i < GardenParentObject.childCount; i++) {
				if (GardenParentObject.GetChild (i).name.Contains ("res")) {
					Destroy (GardenParentObject.GetChild (i).gameObject);
				}
			}
			SoundManager.Instance.PlayClip ("Sounds/Hub/hub_garden grow", 1, false);
			ShowPlantGrowEffect ();
			GameObject res = Instantiate (Resources.Load (path), GardenParentObject, false) as GameObject;

			res.name = "res" + (currentStage);
			res.GetComponent<Animator>().enabled = true;
			res.GetComponent<Animator> ().SetTrigger ("play");
		} else {
			isResultRunning = false;
			UpdateActivityJSON ();
		}
	}

	/// <summary>
	/// Fires when the new day unlocks. It shows that day's number and spawns the bug or bunny for
	/// the stage, unless one is already present.
	/// </summary>
	private void UpdateCalender()
	{
		gardenName.transform.parent.Find ("Text_Calender").GetComponent<Text> ().text = currentActivity.DailyActivities [currentStage - 1].activityDay.ToString ();
		if (currentStage == 6 || currentStage == 10 || currentStage == 12) {
			if (GardenParentObject.FindChild ("bug" + (currentStage)) == null) {
				GameObject pest = Instantiate (Resources.Load ("Prefabs/DailyActivities/Other/" + (currentStage - 1)), GardenParentObject, false) as GameObject;
				pest.name = "bug" + (currentStage);
				pest.GetComponent<Animator> ().enabled = true;
			}
		} else if (currentStage == 8) {
			if (GardenParentObject.FindChild ("bunny" + (currentStage)) == null) {
				GameObject bunny = Instantiate (Resources.Load ("Prefabs/DailyActivities/Other/" + (currentStage - 1)), GardenParentObject, false) as GameObject;
				bunny.name = "bunny" + (currentStage);
				bunny.GetComponent<Animator> ().enabled = true;
				bunny.GetComponent<Animator> ().SetTrigger ("idle");
			}
		}
	}

	/// <summary>
	/// Records that the current stage is complete and moves to the next stage. On the last stage it
	/// harvests instead.
	/// </summary>
	public void UpdateActivityJSON()
	{
		// Every stage except the last one in the list moves forward normally.
		if (currentStage != currentActivity.DailyActivities.Count) {

			// code for updating time stamp only when the activity day number changes
			if (currentActivity.DailyActivities[currentStage -1].activityDay != currentActivity.DailyActivities[currentStage].activityDay) {
				// The next unlock is computed from now; GetTargetTimeStamp ignores the previous one.
				currentActivity.nextTimeStamp = Utility.sharedInstance.GetTargetTimeStamp (currentActivity.nextTimeStamp, 23.9f);
				Invoke ("UpdateCalender", (float)(currentActivity.nextTimeStamp - Utility.sharedInstance.GetTimeStampFromDate (System.DateTime.UtcNow)));
			}

			// Marked complete and saved before the next stage is set up, so a restart resumes at
			// the new stage.
			currentActivity.DailyActivities [currentStage - 1].activityCompleted = true;
			currentStage++;
			currentActivity.latestActivity = currentStage;
			//save to json
			DailyActivityDataHandler.sharedInstance.SaveDataToJSON (currentActivity);
			// With in 24 hours
			if (Utility.sharedInstance.GetTimeStampFromDate (System.DateTime.UtcNow) >= currentActivity.nextTimeStamp) {
				// Same-day stage: the next prop is set up at once. The pest stages use the
				// left-to-right hint, as in AllowUserProgress, except stage 8.
				if (currentStage == 2) {
					seedPacket.SetActive (true);
					UpdateSeedBoard ();
					waterCan.SetActive (false);
				} else if (currentStage == 4 || currentStage == 5 || currentStage == 7 || currentStage == 9 || currentStage == 11 || currentStage == 13) {
					seedPacket.SetActive (false);
					waterCan.SetActive (true);
				} else {
					isUserTouched = false;
					if (currentStage == 12 || currentStage == 6 || currentStage == 10) {
						if (isGardenOpen) {
							swipeCoroutine = StartCoroutine (ShowSwipeTutorial (true));
						}
					}
					else {
						if (isGardenOpen) {
							swipeCoroutine = StartCoroutine (ShowSwipeTutorial ());
						}
					}

				}
			} else {
				// stop rendring after the day is completed until 24 hours
				currentTutorialStep = currentStage;
				// Day finished: the new stage number is stored as the tutorial step so the rewards
				// popup can read the finished entry at index step minus 2.
				Invoke ("ShowRewardsPopUp",0.8f);
			}
			// Enters the stages where the bug decorations in bugs become visible.
			if (currentStage == 7 || currentStage == 11) {
				bugs.transform.FindChild ("1").gameObject.SetActive (true);
			}
			if (currentStage == 13) {
				bugs.transform.FindChild ("2").gameObject.SetActive (true);
			}
		} else {
			// Garden Harvest
			seedBoard.SetActive (false);
			// Harvest: the garden resets after 2 seconds, the same delay used for the harvest
			// object and the rewards popup.
			Invoke ("ResetGarden", 2);
			for (int i = 0; i < GardenParentObject.childCount; i++) {
				Destroy (GardenParentObject.GetChild (i).gameObject);
			}
			// The harvest prefab is loaded from the vegetable's own folder and removed after 2
			// seconds.
			GameObject harvest = Instantiate (Resources.Load ("Prefabs/DailyActivities/Other/" + GetCurrentVegetable ().vegetableName + "/14"), GardenParentObject, false) as GameObject;
			harvest.name = "harvest";
			Destroy (harvest, 2);
			Debug.Log("Activity Has Completed ");
			// Step 15 makes the rewards popup read index 13, the fourteenth entry, and adds the
			// Great Job effect.
			currentTutorialStep = 15;
			Invoke("ShowRewardsPopUp",2);
			// This is marked completed so that the next GetCurrentVegetable call returns the next
			// vegetable in the list.
			GetCurrentVegetable ().isCompleted = true;
			DailyActivityDataHandler.sharedInstance.SaveVegetableData (m_vegetables);
		}
		// Runs after the 2-second harvest timers so the info message matches the stage then
		// current.
		Invoke ("CheckInfoTutorial", 2.1f);
	}

	/// <summary>
	/// Closes the garden first, then opens the rewards popup for the day held in
	/// currentTutorialStep.
	/// </summary>
	private void ShowRewardsPopUp()
	{
		// OnClickGardenClose has no effect while an activity, tutorial or result is still flagged
		// as running.
		OnClickGardenClose ();
		Utility.sharedInstance.isPopUpOpen = true;
		GameObject reward = Instantiate (Resources.Load ("Prefabs/Common/RewardsPopup"),PopUpCanvas.transform,false) as GameObject;
		// The day and acorn text come from entry currentTutorialStep minus 2, the stage just
		// finished.
		reward.transform.FindChild ("BG/Trophy_Easy/Image_Board/Image_Calender/Text_day").GetComponent<Text> ().text = currentActivity.DailyActivities [currentTutorialStep-2].activityDay.ToString ();
		reward.transform.FindChild ("close").GetComponent<Button>().onClick.AddListener(CloseRewardPopup);
		reward.transform.FindChild("Acorns").GetComponent<Text>().text = currentActivity.DailyActivities[currentTutorialStep-2].activityRewards.ToString();

		// CloseRewardPopup finds and destroys the popup by this name.
		reward.name = "reward";
		reward.transform.SetAsFirstSibling();
		if (currentTutorialStep == 15)
		{
			Instantiate (Resources.Load ("Prefabs/DailyActivities/Effects/Great Job"),GardenParentObject,false);
		}
	}

	private void ShowPlantGrowEffect()
	{
		GameObject effect = Instantiate (Resources.Load ("Prefabs/DailyActivities/Effects/PlantGrow"), GardenParentObject, false) as GameObject;
		Destroy (effect, 2);
	}

	// showing the swipe tutorial message
	IEnumerator ShowSwipeTutorial(bool left = false)
	{
		// Setting isTutorialRunning blocks swipes, taps and closing until StopSwipe or a reset
		// clears it.
		SoundManager.Instance.PlayClip ("Sounds/Hub/hub_swipe", 1, false);
		isTutorialRunning = true;
		WaitForSeconds wait = new WaitForSeconds (5);
		// Spawns a hint only while the user has not touched and no handswipe object is present.
		// Because the hint is found by name right after it spawns, a new one appears only after
		// the old one has been destroyed, checked every 5 seconds.
		while (!isUserTouched && !GardenParentObject.FindChild ("handswipe")) {
		
			GameObject swipe = Instantiate (Resources.Load ("Prefabs/DailyActivities/SwipeTutorial"), GardenParentObject, false) as GameObject;
			swipe.name = "handswipe";
			// The left variant replaces the Animator with an ActivityAnimation that moves the hand
			// along a fixed horizontal line.
			if (left) {
				swipe.GetComponent<Animator>().enabled = false;
				ActivityAnimation _anim =  swipe.AddComponent<ActivityAnimation> ();
				_anim.obj = swipe;
				_anim.from = new Vector3 (-344, 250, 0);
				_anim.to = new Vector3 (38, 250, 0);
				_anim.speed = 1;
				// The end-of-animation listener is attached one frame after the component is
				// added.
				yield return new WaitForEndOfFrame(); 
				_anim.m_event = new UnityEvent ();
				_anim.m_event.AddListener(swipe.GetComponent<DailyActivityAnimationHandler>().OnTutorialAnimationEnd);
			}

			yield return wait;
		}
	}

	/// <summary>
	/// Shows the come-back-tomorrow popup unless another popup is open. If the garden is open, it
	/// reschedules AllowUserProgress for the unlock time.
	/// </summary>
	private void ShowErrorMessage()
	{
		if (!Utility.sharedInstance.isPopUpOpen) {
			int nextRunTime = (int)(currentActivity.nextTimeStamp - Utility.sharedInstance.GetTimeStampFromDate (System.DateTime.UtcNow));
			string message = Utility.sharedInstance.GetFormattedTime (nextRunTime);
			PopUpInfo info = new PopUpInfo ();
			info.type =  PopUpType.INFORMATION;
			info.yesDelegate = OnClickOkay;
			info.autoDestroy = true;
			// The popup closes itself when the lock ends, using the same number of seconds as the
			// rescheduled call.
			info.destroyTime = nextRunTime;
			info.description = Localization.instance.GetLocalizedText ("Come back tomorrow for more!");
			Utility.sharedInstance.CreatePopUp (info, PopUpCanvas.transform);
			if (isGardenOpen) {
				// Clears earlier scheduled calls so that AllowUserProgress is not queued twice.
				CancelCalledInvokes ();
				Invoke ("AllowUserProgress", (float)nextRunTime);
			}
		}
	}
	public void OnClickOkay()
	{
		hubScroll.GetComponent<ScrollRect> ().enabled = true;
	}


	/// <summary>
	/// Clears the stored drag so an old delta cannot trigger another swipe.
	/// </summary>
	private void ResetDrag()
	{
		m_bDragCompleted = true;
		m_DragStartPos = Vector3.zero;
		m_DragEndPos = Vector3.zero;
		m_fxDeltaPos = 0;
	}

	/// <summary>
	/// Starts the garden over after harvest: it clears all objects and flags, marks every activity
	/// incomplete and saves stage 1.
	/// </summary>
	public void ResetGarden()
	{
		seedBoard.SetActive (false);
		// Reset garden on animation resetGarden
		for (int i = 0; i < GardenParentObject.childCount; i++) {
			Destroy (GardenParentObject.GetChild (i).gameObject);
		}
		ResetDrag();
		isTutorialRunning = false;
		isActivityRunning = false;
		isResultRunning = false;

		for (int i = 0; i < currentActivity.DailyActivities.Count; i++) {
			currentActivity.DailyActivities [i].activityCompleted = false;
		}
		currentStage = 1;

		currentActivity.latestActivity = currentStage;
		// A next timestamp of 0 is always in the past, so stage 1 is unlocked at once.
		currentActivity.nextTimeStamp = 0;
		DailyActivityDataHandler.sharedInstance.SaveDataToJSON (currentActivity);
		gardenName.transform.parent.Find ("Text_Calender").GetComponent<Text> ().text = "1";
	}

	public void ResetNamePanel()
	{
		nameInput.text = string.Empty;
	}

	/// <summary>
	/// Closes the garden only when nothing is running. It stops hints and scheduled calls, hides
	/// props, re-enables the hub scroll and the board, and restores the hub UI.
	/// </summary>
	public void OnClickGardenClose()
	{
		if (!isActivityRunning && !isTutorialRunning && !isResultRunning) {
			Analytics.Instance.AddExitEvent ("minigame_garden", ESCENES.HUB.ToString().ToLower(), "s_garden");
			Analytics.Instance.AddEnterEvent("s_"+ESCENES.HUB.ToString().ToLower());
			button_GardenBoard.enabled = true;
			PulseEffectbowl(false);
			if (GardenParentObject.FindChild ("handswipe") != null) {
				Destroy (GardenParentObject.FindChild ("handswipe").gameObject);
			}
			StopSwipe ();
			CancelCalledInvokes ();
			seedPacket.SetActive (false);
			waterCan.SetActive (false);
			isGardenOpen = false;
			hubScroll.GetComponent<ScrollRect>().enabled = true;
			gardenVine.SetActive (false);
			gardenName.transform.parent.gameObject.SetActive (true);
			popUpCanvas.SetActive (true);
			tutorialPanel.SetActive (false);
		}
	}

	/// <summary>
	/// Cancels every scheduled call on this component, but only when no UpdateCalender call is
	/// pending. A pending calendar update therefore keeps all the other scheduled calls alive too.
	/// </summary>
	private void CancelCalledInvokes()
	{
		if (!IsInvoking ("UpdateCalender")) {
			CancelInvoke();
		}
	}
   
	/// <summary>
	/// On resume after the unlock time, a closed garden refreshes its calendar and objects, while
	/// an open, idle garden sets up the next stage. If the lock is still active, both are scheduled
	/// for the unlock time.
	/// </summary>
	private void OnApplicationPause( bool isPaused )
	{
		if (!isPaused) {
			if (Utility.sharedInstance.GetTimeStampFromDate (System.DateTime.UtcNow) >= currentActivity.nextTimeStamp) {
				if (!isGardenOpen) {
					UpdateCalender ();
					LoadLastUpdatedStage();
				}else {
					if (!isTutorialRunning && !isActivityRunning && !isResultRunning) {
						AllowUserProgress (true);
					}
				}
			} else {
				Invoke ("UpdateCalender", (float)(currentActivity.nextTimeStamp - Utility.sharedInstance.GetTimeStampFromDate (System.DateTime.UtcNow)));
				Invoke ("AllowUserProgress", (float)(currentActivity.nextTimeStamp - Utility.sharedInstance.GetTimeStampFromDate (System.DateTime.UtcNow)));

			}
		} else {
			 // Pausing ends the swipe hint for good by setting isUserTouched.
			 StopSwipe ();
		}
		
	}

	/// <summary>
	/// Ignored while the garden is closed, so scheduled checks do not pop messages over the hub.
	/// </summary>
	public void ShowInfoTutorial(string message)
	{
		if (!isGardenOpen) {
			return;
		}
		TutorialInfopoup.SetActive (true);
		TutorialInfopoup.transform.Find ("aleart/info").GetComponent<Text> ().text = message;
	}

	public void CloseInfoPopup()
	{
		TutorialInfopoup.SetActive (false);
	}
	/// <summary>
	/// Stops pending calls so they do not run on a destroyed component.
	/// </summary>
	void OnDestroy()
	{
		CancelCalledInvokes ();
	}
}
