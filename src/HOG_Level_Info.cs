/*
 * Builds and runs one hidden-object level in a Unity UI, loading the background and every hidden
 * item from Resources according to levelInfo and adding a tray thumbnail for each interactable
 * item. A clicked item calls UpdateObjectsFound, which scrolls the tray, ticks the entry with a
 * short fill animation, deletes it, and ends the level once the tray is empty. The static flags on
 * HOG_Object_Item block further item clicks and pausing while a tick is filling. On completion the
 * level JSON is written to disk and control passes back to HOG_Handler through pop-up delegates.
 * Medium and hard modes add a limited hint count, and a tutorial mask locks scrolling and buttons
 * while it runs.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class HOG_Level_Info : MonoBehaviour {
	/// <summary>
	/// Drives PopulateLevel through SceneName, SceneBg and HiddenItems; OnGameComplete sets
	/// isCompleted and writes the whole object back as JSON.
	/// </summary>
	public HOG_Info levelInfo;
	public HOG_Handler hogHandler;
	/// <summary>
	/// Passed to hogHandler to pick the save file name and to report completion, and compared with
	/// GetTotalLevels() + 1 to choose the completion path.
	/// </summary>
	public int levelNumber;

	[SerializeField] GameObject levelItemPrefab;
	[SerializeField] GameObject trayItemPrefab;

	Transform trayContent;
	TrayScrollHandler trayScrollInstance;
	Image levelBg;
	bool isGameInProgress;
    bool canClickHint;
	/// <summary>
	/// Remaining hints: 5 on MEDIUM, 3 on HARD, and left at 0 on other types, where the count label
	/// is hidden.
	/// </summary>
	int hintCount;
	Text hintCountText;
	/// <summary>
	/// Numeric name of the tray entry being ticked; 0 means none, because UpdateTrayItems skips 0
	/// and FillTick resets it to 0 after deleting the entry.
	/// </summary>
	int foundItemNumber;
	List<TrayItemInfo> trayItemsList;
    /// <summary>
    /// Tutorial overlay, non-null only while the tutorial runs; the first hint tap clears it.
    /// </summary>
    GameObject mask;
    /// <summary>
    /// Found only when a "Timer(Clone)" sibling already exists; OnGameComplete pauses it once the
    /// story is done.
    /// </summary>
    GameObject timer;
    void Start()
    {

        // The background must be found before PopulateLevel, which loads its sprite and parents
        // every placed item under it.
        levelBg = transform.FindChild("BgScroll/Bg").GetComponent<Image> ();
		trayContent = transform.FindChild ("TrayScroll/Content");
		PopulateLevel ();

		transform.FindChild ("Pause").GetComponent<Button> ().onClick.AddListener (OnClickPause);
		transform.FindChild ("Hint").GetComponent<Button> ().onClick.AddListener (OnClickHint);
		hintCountText = transform.FindChild ("Hint/HintCount/Text").GetComponent<Text> ();

        if(transform.parent.FindChild("Timer(Clone)/Text") != null)
            timer = transform.parent.FindChild("Timer(Clone)/Text").gameObject;

		SetBgSize ();

		// Hint setup by difficulty; on HARD, for example, hintCount starts at 3 and the label
		// shows "3".
		if (SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.MEDIUM) {
			transform.FindChild ("Hint").GetComponent<Button> ().interactable = true;
			hintCountText.transform.parent.gameObject.SetActive (true);
			hintCount = 5;
		} else if (SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.HARD) {
			transform.FindChild ("Hint").GetComponent<Button> ().interactable =true;
			hintCountText.transform.parent.gameObject.SetActive (true);
			hintCount = 3;
		} else {
			hintCountText.transform.parent.gameObject.SetActive (false);
		}
		hintCountText.text = hintCount.ToString ();
		PlayTutorial ();
		// Starts true so pausing works before any item has been clicked.
		HOG_Object_Item.isFullTick = true;
	}

	void Update(){
		// Escape opens pause only with no pop-up or tutorial running, the story completed and the
		// game panel showing.
		if (Input.GetKeyDown (KeyCode.Escape) && !Utility.sharedInstance.isPopUpOpen && transform.root.GetComponent<MiniGameManager>().IsStoryCompleted() && !TutorialManager.sharedInstance.isAnyTutorialRunning && hogHandler.currentPanelType == HOG_Handler.HOG_PANEL_TYPE.GAMEPANEL) {
			OnClickPause ();
		}
	}

	void PlayTutorial(){
        // GetInt returns 0 for a missing key, so the tutorial runs until a nonzero value is stored
        // under that key.
        if(PlayerPrefs.GetInt(Const.PP_HOG_TUTORIAL_KEY) == 0)
        {
            transform.FindChild("BgScroll").GetComponent<ScrollRect>().enabled = false;
            mask = Instantiate(Resources.Load("Prefabs/Tutorial/MaskBg"), hogHandler.gamePanel.transform, false) as GameObject;
            // Gets the tray, the background's first child (the first placed item) and a Hint
            // object found by a scene-wide GameObject.Find.
            mask.GetComponent<DirectionalTutorial>().Init(trayContent, levelBg.transform.GetChild(0), GameObject.Find("Hint").transform);
            transform.FindChild("Hint").GetComponent<Button>().enabled = false;
            transform.FindChild("Pause").GetComponent<Button>().enabled = false;
        }
    }

	/// <summary>
	/// Sets only the scroll area's height per aspect ratio; aspect types not listed keep the
	/// prefab's size.
	/// </summary>
	void SetBgSize(){
		EAspectRatio type = Utility.sharedInstance.FindTheAspectRatio ();
		Transform bgScroll = transform.FindChild ("BgScroll");
		if (type == EAspectRatio.ANDROID) {
			bgScroll.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0f, 1070f);
		} else if(type== EAspectRatio.IPHONE) {
			bgScroll.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0f, 1000f);
		} else if(type== EAspectRatio.IPHONE4) {
			bgScroll.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0f, 1100f);
		} else if(type== EAspectRatio.IPAD) {
			bgScroll.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0f, 1200f);
		}
	}

	void PopulateLevel(){

		// With a character value ABC and scene "Park", assets load from "Sprites/abc/Park/" plus a
		// subfolder such as "HiddenItems/".
		string sceneFolder = "Sprites/" + SessionData.CURRENT_CHARACTER.ToString ().ToLower () + "/" + levelInfo.SceneName + "/";
		levelBg.sprite = Resources.Load<Sprite>(sceneFolder + levelInfo.SceneBg);
		levelBg.SetNativeSize ();

		for (int i = 0; i < levelInfo.HiddenItems.Count; i++) {
			GameObject levelItem = Instantiate (levelItemPrefab, levelBg.transform, false) as GameObject;
			// The placed item is named after its Sprite string, which HOG_Object_Item parses as an
			// int and the hint lookup matches against tray names, so sprite names must be numeric
			// and unique.
			levelItem.name = levelInfo.HiddenItems [i].Sprite;
			// Mask items show their image from Masks/ and keep the Mask component clipping the
			// child image; other items hide their own image and drop the Mask.
			if (levelInfo.HiddenItems [i].isMask == true) {
				levelItem.GetComponent<Image>().enabled = true;
				levelItem.GetComponent<Image>().sprite = Resources.Load<Sprite>(sceneFolder+"Masks/" +levelInfo.HiddenItems [i].Sprite);
				levelItem.GetComponent<Image>().SetNativeSize ();

			} else {
				levelItem.GetComponent<Image>().enabled = false;
				Destroy(levelItem.GetComponent<Mask>());
			}
			levelItem.transform.GetChild (0).GetComponent<Image> ().sprite = Resources.Load<Sprite> (sceneFolder + "HiddenItems/" + levelInfo.HiddenItems [i].Sprite);
			levelItem.transform.GetChild (0).GetComponent<Image> ().SetNativeSize ();

			// Non-interactable items get an IgnoreRaycast component and no tray entry, so
			// finishing the level never depends on them.
			if (levelInfo.HiddenItems [i].isInteractable == false) {
				levelItem.AddComponent<IgnoreRaycast> ();
			}
		
			levelItem.GetComponent<RectTransform>().anchoredPosition3D = levelInfo.HiddenItems [i].Location;
			levelItem.transform.localRotation = Quaternion.Euler(levelInfo.HiddenItems [i].Rotation);
			levelItem.transform.localScale = levelInfo.HiddenItems [i].Scale;
			levelItem.GetComponent<HOG_Object_Item> ().levelInstance = this;
			// Set on each pass, so clicks are open once the level is built, including after
			// RestartGame.
			HOG_Object_Item.canClickObject = true;
			if (levelInfo.HiddenItems [i].isInteractable == true) {
				GameObject trayObj = Instantiate (trayItemPrefab, trayContent, false) as GameObject;
				trayObj.name = levelInfo.HiddenItems [i].Sprite;
				trayObj.transform.FindChild ("Image").GetComponent<Image> ().sprite = Resources.Load<Sprite> (sceneFolder + "Thumbnails/" + levelInfo.HiddenItems [i].Sprite);
				trayObj.transform.FindChild ("Image").GetComponent<Image> ().SetNativeSize ();
				trayObj.transform.GetChild (1).gameObject.SetActive (false);
				// On MEDIUM and HARD the thumbnail uses FlatColorMaterial until UpdateTrayItems
				// sets the material to null when the item is found.
				if (SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.MEDIUM || SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.HARD) {
					trayObj.transform.FindChild ("Image").GetComponent<Image> ().material =  Resources.Load<Material>("Materials/FlatColorMaterial");
				}
			}
		}
		// The tray list is read only after every tray entry has been instantiated.
		trayScrollInstance = trayContent.GetComponent<TrayScrollHandler> ();
		trayItemsList = trayScrollInstance.GetTrayItemsList ();
		canClickHint = true;
	}

	public void RestartGame(){
		// Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay stable
		// through both loops while PopulateLevel adds the new children.
		for (int i = 0; i < trayContent.childCount; i++) {
			Destroy (trayContent.GetChild (i).gameObject);
		}
		for (int i = 0; i < levelBg.transform.childCount; i++) {
			Destroy (levelBg.transform.GetChild (i).gameObject);
		}
		PopulateLevel ();
	}

	/// <summary>
	/// Called by a clicked HOG_Object_Item with its parsed name; it blocks item clicks until
	/// FillTick finishes, then scrolls the tray and calls UpdateTrayItems when the scroll is done.
	/// </summary>
	public void UpdateObjectsFound(int itemNumber){
		foundItemNumber = itemNumber;
        // During the tutorial a found item advances the tutorial and turns the Hint button back
        // on.
        if(mask != null)
        {
            mask.GetComponent<DirectionalTutorial>().OnClickNext();
            transform.FindChild("Hint").GetComponent<Button>().enabled = true;
        }
     
        HOG_Object_Item.canClickObject = false;
		trayScrollInstance.ScrollToItem (itemNumber.ToString(),UpdateTrayItems);
	}

	void UpdateTrayItems(){
        // Tray entries are named by number, so for item 7 the lookups are "7/Tick" and "7/Image";
        // when the tick is already full, no effect or fill runs.
        if (foundItemNumber != 0)
        {
            trayContent.FindChild(foundItemNumber + "/Tick").gameObject.SetActive(true);
            trayContent.FindChild(foundItemNumber + "/Image").GetComponent<Image>().material = null;

            if (trayContent.FindChild(foundItemNumber + "/Tick").GetComponent<Image>().fillAmount != 1)
            {
                Instantiate(Resources.Load("Prefabs/Effects/HOGTrayItemFound"), trayContent.FindChild(foundItemNumber.ToString()), false);
                StartCoroutine(FillTick());
            }
        }
	}

	/// <summary>
	/// Fills the tick over 0.3 s, one step per frame: at 60 fps each frame adds about 0.0167 s,
	/// raising fillAmount about 0.056, so it reaches 1 in about 18 frames.
	/// </summary>
	IEnumerator FillTick(){
		float time = 0f;
		float totalTime = .3f;
		while (time < totalTime) {
			time += Time.deltaTime;
			trayContent.FindChild (foundItemNumber + "/Tick").GetComponent<Image> ().fillAmount = time / totalTime;
			yield return true;
		}

        // Clicks and pausing open again only after the fill has finished.
        HOG_Object_Item.canClickObject = true;
        HOG_Object_Item.isFullTick = true;

        Destroy (trayContent.FindChild (foundItemNumber.ToString ()).gameObject);
		foundItemNumber = 0;
		// Waiting for the end of the frame lets the Destroy above take effect, so a childCount of
		// 0 means every tray entry has been found.
		yield return new WaitForEndOfFrame ();
		if (trayContent.childCount == 0) {
			OnGameComplete ();
		} else {
			trayScrollInstance.ResetTrayItemGroups ();
		}
	}

    /// <summary>
    /// Returns the name of the first tray entry, in child order, whose Tick is inactive; returns an
    /// empty string when all are ticked or the tray is empty.
    /// </summary>
    string GetUnSelectedObject()
    {
        for(int i = 0; i< trayContent.childCount;i++)
        {
            GameObject trayObj = trayContent.GetChild(i).gameObject;
            if(trayObj.transform.FindChild("Tick").gameObject.activeSelf == false)
            {
                return trayContent.GetChild(i).name;
            }
        }
        return string.Empty;
    }

	void OnGameComplete(){
		 SoundManager.Instance.PlayClip ("Sounds/Camille Section/gameover");
		levelInfo.isCompleted = true;

		string jsonData = JsonUtility.ToJson (levelInfo);
		// The file name comes from hogHandler for this level number and is appended to
		// Const.HOG_JSON_PATH.
		File.WriteAllText (Const.HOG_JSON_PATH + hogHandler.GetURLDataWithLevelNumber(levelNumber), jsonData);
		// Before the story is complete, only a levelNumber beyond the total shows the rewards
		// pop-up, and other levels go straight to YesDelegate; after the story is complete the
		// pop-up always shows and the timer is paused.
		if (!transform.root.GetComponent<MiniGameManager>().IsStoryCompleted()) {
			if (levelNumber >= hogHandler.GetTotalLevels() + 1) {
				TextAnimationCompleted ();
			} else {
				YesDelegate ();		
			}

		} else {
			TextAnimationCompleted ();
            timer.GetComponent<TimerTools>().PauseTimer();
        }
	}

	public void TextAnimationCompleted(){
		PopUpInfo info = new PopUpInfo ();
		// The enum name builds the text, so on HARD it reads "HARD Completed".
		info.description = SessionData.CURRENT_HOG_LEVEL_TYPE + " Completed";
		info.type = PopUpType.REWARDS;
		info.yesDelegate = YesDelegate;
		info.homeDelegate = HomeDelegate_GameComplete;
		Utility.sharedInstance.CreatePopUp (info, transform.root);
	}

	public void HomeDelegate_GameComplete(){
		OnClickBack ();
	}


	/// <summary>
	/// Shared by the rewards pop-up and the direct story path: it removes the timer, tells the
	/// handler the level is done, then destroys this panel.
	/// </summary>
	public void YesDelegate(){
		hogHandler.DestroyTimer ();
		hogHandler.OnGameComplete (levelNumber);
		GameObject.Destroy (this.gameObject);
	}

	public void OnClickBack(){
		PopUpInfo info = new PopUpInfo ();
		info.description = Const.BACK_HOME;
		info.yesDelegate = YesDelegate_Back;
		info.noDelegate = NoDelegate_Back;
		info.type = PopUpType.CONFIRMATION;
		Utility.sharedInstance.CreatePopUp (info, transform.root);

	}

	/// <summary>
	/// Leaves for the hub scene and clears the character's mini-game info; it does not destroy the
	/// timer or this panel.
	/// </summary>
	public void YesDelegate_Back(){
		hogHandler.OnGameComplete (levelNumber);
		SoundManager.Instance.PlayClip ("Sounds/Tap");
		SessionData.CHARACTER_MINIGAME_INFO = null;
		MySceneManager.sharedInstance.LoadsceneAsync (ESCENES.HUB);
	}

	/// <summary>
	/// Declining the leave prompt runs the same steps as YesDelegate.
	/// </summary>
	public void NoDelegate_Back(){
		hogHandler.DestroyTimer ();
		hogHandler.OnGameComplete (levelNumber);
		GameObject.Destroy (this.gameObject);
	}

	public void OnClickHint(){
        // canClickHint debounces taps; Invoke turns it back on after 0.5 s.
        if (canClickHint)
        {
            canClickHint = false;
            SoundManager.Instance.PlayClip("Sounds/Camille Section/hint");
            if (SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.MEDIUM || SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.HARD)
            {
                if (hintCount <= 0)
                {
                    return;
                }
                hintCount--;
                // On HARD the count goes 3, 2, 1, 0, and the third tap disables the button and
                // hides its label.
                if (hintCount == 0)
                {
                    transform.FindChild("Hint").GetComponent<Button>().interactable = false;
                    hintCountText.transform.parent.gameObject.SetActive(false);
                }
                hintCountText.text = hintCount.ToString();
            }

            // The first hint tap during the tutorial advances and ends it, restoring scrolling and
            // the Pause button.
            if (mask != null)
            {
                mask.GetComponent<DirectionalTutorial>().OnClickNext();
                mask = null;
                transform.FindChild("BgScroll").GetComponent<ScrollRect>().enabled = true;
                transform.FindChild("Pause").GetComponent<Button>().enabled = true;
            }


            SoundManager.Instance.PlayClip("Sounds/Tap");
            // Scrolls to and pulses the first unticked item; Find returns null if no placed item
            // matches. With every tray entry ticked there is no item left to point at.
            string unselected = GetUnSelectedObject();
            if (unselected == string.Empty) return;
            GameObject scaleObj = levelBg.transform.FindChild(levelInfo.HiddenItems.Find(item => item.Sprite == unselected).Sprite).gameObject;
            scaleObj.GetComponent<HOG_Object_Item>().ActivateHintAnimation();
            // Pulses the item to 1.5 times its scale in a ping-pong loop; oncomplete_2 receives
            // scaleObj and ends the loop.
            Vector3 scaleSize = scaleObj.transform.localScale * 1.5f;
            iTween.ScaleTo(scaleObj, iTween.Hash("scale", scaleSize, "time", 0.2f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "oncomplete_2", "oncompleteparams", scaleObj));
            Invoke("EnableHint", 0.5f);
        }
	}

	void EnableHint (){
		canClickHint = true;
	}

	/// <summary>
	/// iTween callback by name; it stops the ping-pong loop after one pass and scales back to the
	/// item's own scale.
	/// </summary>
	public void oncomplete_2(GameObject obj) {
		iTween.Stop (obj);
		iTween.ScaleTo(obj, iTween.Hash("scale", levelInfo.HiddenItems.Find(item => item.Sprite == obj.name).Scale, "time", 0.2f, "easeType", iTween.EaseType.linear));
	}

	public void OnClickPause(){
		SoundManager.Instance.PlayClip ("Sounds/Tap");
		// Before the story is done, MainMenu is hidden and Resume and Home are spread across the
		// panel; afterwards all three buttons are laid out.
		if (!transform.root.GetComponent<MiniGameManager>().IsStoryCompleted()) {
			hogHandler.pausePanel.transform.FindChild ("MainMenu").gameObject.SetActive (false);
			hogHandler.pausePanel.transform.FindChild ("Resume").GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (180, -394, 0);
			hogHandler.pausePanel.transform.FindChild ("Home").GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-150, -394, 0);
		} else {
			hogHandler.pausePanel.transform.FindChild ("MainMenu").gameObject.SetActive (true);
			hogHandler.pausePanel.transform.FindChild ("Resume").GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (273, -394, 0);
			hogHandler.pausePanel.transform.FindChild ("MainMenu").GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-27, -395, 0);
			hogHandler.pausePanel.transform.FindChild ("Home").GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-305, -394, 0);
		}
		// Pause opens only when no tick is filling, and passes how many tray entries remain.
		if (HOG_Object_Item.isFullTick) {
			hogHandler.OnClickPause (trayContent.childCount);
		}
	}
    

    /// <summary>
    /// Returns the tutorial's current step, or 0 when no tutorial mask exists; HOG_Object_Item
    /// ignores clicks at step 3.
    /// </summary>
    public int GetTutorialStep()
    {
        if(mask != null)
        {
            return mask.GetComponent<DirectionalTutorial>().GetTutorialStepCount();
        }
        return 0;
    }

	/// <summary>
	/// Runs the completion path directly, whatever items remain.
	/// </summary>
	public void OnClickCheatToLevelComplete(){
		OnGameComplete ();
	}
}
