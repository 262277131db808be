using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System;
using System.IO;
using ChartboostSDK;

public class HUDManager : MonoBehaviour
{
	public static bool isBiosOpen;
	public static bool isdressUpOpen = false;
	public delegate void CollectionDelegate ();
	public static CollectionDelegate ButtonEnableDelegate = null;
	private GameObject button_Settings;
	private GameObject button_Collections;
	private GameObject button_Home;

	private GameObject panel_Settings;
	private GameObject panel_Collection;
	private GameObject panel_settingsMenu;
	private GameObject panel_settingsSubMenu;
	private GameObject button_BackToSettings;
	private GameObject acornsPopUpHub;
	private GameObject acornsPopUpCollections;
	private GameObject soundIcon;
	private GameObject characterGardenBG;
	public GameObject privacyPolicyPrefab;
	public GameObject eulaAdroid;
	public GameObject eulaIos;
	public GameObject creditsPrefab;
	private	GameObject eula;
	private GameObject privacyPolicy;
	private GameObject creditsPanel;
	private bool isPrivacyOpen = false;
	private bool isEulaOpen = false;
	private bool isCreditOpen = false;
	private bool isQuit = false;
	private GameObject tutorialPrefab;
	private	Transform hubScrollContent;
	public static int triggerCount = 0;
	public GameObject handDrag;
	[HideInInspector]
	public GameObject handForDrag;
    public GameObject button_RestorePurchases;

	void Start ()
	{
        button_RestorePurchases.SetActive(false);
		isQuit = false;
		button_Collections = transform.FindChild ("Button_Collections").gameObject;
		button_Home = transform.FindChild ("Button_Home").gameObject;
		button_Settings = transform.FindChild ("Button_Settings").gameObject;
		panel_Settings = transform.FindChild ("Panel_Settings").gameObject;
		button_BackToSettings = panel_Settings.transform.FindChild ("Bg/Button_Back").gameObject;
		panel_settingsMenu = panel_Settings.transform.FindChild ("Bg/Menu_Settings").gameObject;
		panel_settingsSubMenu = panel_Settings.transform.FindChild ("Bg/SubMenu_Settings").gameObject;
		soundIcon = panel_Settings.transform.FindChild ("Bg/Menu_Settings/Image_Sound/Image_Sound/Image_Icon").gameObject;
		acornsPopUpHub = transform.FindChild("AcornTutorial_Hub").gameObject;
		acornsPopUpCollections = transform.FindChild("AcornTutorial_Collection").gameObject;

		if (MySceneManager.sharedInstance.GetCurrentLevel () == ESCENES.COLLECTIONS) {
			panel_Collection = transform.root.FindChild ("Collections").gameObject;
			button_Collections.SetActive (true);
			button_Home.SetActive (true);
			characterGardenBG = transform.root.FindChild ("ScrollRect/BgContent").gameObject;
			button_Settings.SetActive (false);
		} else if (MySceneManager.sharedInstance.GetCurrentLevel () == ESCENES.HUB) {
			button_Settings.SetActive (true);
			button_Collections.SetActive (false);
			button_Home.SetActive (false);
			SessionData.CURRENT_TUTORIAL = TUTORIAL_TYPE.HUB;
			hubScrollContent = GameObject.Find ("Layer2/Content").GetComponent<RectTransform> ();

			TutorialManager.sharedInstance.LoadTutorialData ();

			#if UNITY_ANDROID
			eula = Instantiate (eulaAdroid, transform, false) as GameObject;
			#elif UNITY_IOS
			eula = Instantiate (eulaIos, transform, false) as GameObject;
			#endif
			eula.name = "EULA";
			eula.SetActive (false);
			eula.transform.FindChild ("CloseButton").GetComponent<Button> ().onClick.AddListener (OnClickEulaCloseButton);

			privacyPolicy = Instantiate (privacyPolicyPrefab, transform, false) as GameObject;
			privacyPolicy.name = "PRIVACYPOLICY";
			privacyPolicy.SetActive (false);
			privacyPolicy.transform.FindChild ("Button").GetComponent<Button> ().onClick.AddListener (OnClickPrivacyCloseButton);

            creditsPanel = Instantiate (creditsPrefab, transform, false) as GameObject;
			creditsPanel.SetActive(false);
			creditsPanel.transform.FindChild ("Button_Close").GetComponent<Button> ().onClick.AddListener (OnClickCloseCredits);
		}
		if (PlayerPrefs.GetInt (Const.PP_SOUND) == 1) {
			SetSoundState (false);
		} else {
			SetSoundState (true);
		}
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCloseInterstitial += HandleDismissInterstitial;
		Chartboost.willDisplayVideo += HandledWillDisplayVideo;
		Chartboost.setShouldPauseClickForConfirmation (true);
		if (triggerCount >= 1) {
			CBLocation location = MySceneManager.sharedInstance.GetCBLocation ();
			Chartboost.cacheInterstitial (location);
			Chartboost.showInterstitial (location);
		}
		triggerCount++;

	}

	private void didFailToLoadInterstitial (CBLocation location, CBImpressionError error)
	{
		AudioListener.pause = false;
	}

	private void didClickInterstitial (CBLocation location)
	{
		AudioListener.pause = false;
		ParentGateInfo data = new ParentGateInfo ();
		data.SuccessDelegate += ChartboostSuccess;
		data.FailureDelegate += ChartboostFailure;
		Utility.sharedInstance.CreateParentGate (data, transform.root);
	}

	void ChartboostSuccess ()
	{
		Chartboost.didPassAgeGate (true);
	}

	void ChartboostFailure ()
	{
		Chartboost.didPassAgeGate (false);
	}

	private void HandleDismissInterstitial (CBLocation location)
	{
		AudioListener.pause = false;
	}

	private void HandledWillDisplayVideo (CBLocation location)
	{
		AudioListener.pause = true;
	}



	void OnDestroy ()
	{
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCloseInterstitial -= HandleDismissInterstitial;
		Chartboost.willDisplayVideo -= HandledWillDisplayVideo;
	}
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && !Utility.sharedInstance.isPopUpOpen && !DailyActivityManager.isGardenOpen && !TutorialManager.sharedInstance.isAnyTutorialRunning) {
				if (MySceneManager.sharedInstance.GetCurrentLevel () == ESCENES.HUB) {
					if (isPrivacyOpen || isEulaOpen || isCreditOpen) {
						OnClickPrivacyCloseButton ();
						OnClickEulaCloseButton ();
						OnClickCloseCredits ();
					} else if (panel_Settings.activeInHierarchy) {
						OnClickSettingsClose ();
					} else if (isBiosOpen) {
						transform.parent.FindChild ("Panel_Bios").GetComponent<CharacterItems> ().OnClickClose ();
					} else if (acornsPopUpHub.activeInHierarchy) {
						acornsPopUpHub.SetActive (!acornsPopUpHub.activeSelf);
					} else if (!isQuit) {
						isQuit = true;
						SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
						PopUpInfo data = new PopUpInfo ();
						data.type = PopUpType.CONFIRMATION;
						data.description = Const.QUIT_APP;
						data.yesDelegate = YesDelegate_OnQuitGame;
						data.noDelegate = NoDelegate_OnQuitGame;
						Utility.sharedInstance.CreatePopUp (data, transform.root);
					}
				}
				if (MySceneManager.sharedInstance.GetCurrentLevel () == ESCENES.COLLECTIONS && !isdressUpOpen) {
					OnClickHome ();
				}
			} else if (Input.GetKeyDown (KeyCode.Escape) && transform.parent.FindChild ("reward") != null) {
			
			DailyActivityManager.instance.CloseRewardPopup();
			}
		if (MySceneManager.sharedInstance.GetCurrentLevel () == ESCENES.HUB && TutorialManager.sharedInstance.tutorialRootDataInfo != null) {
			if (TutorialManager.sharedInstance.isAnyTutorialRunning) {
				return;
			}
			if (hubScrollContent == null) {
				return;
			}
			if (hubScrollContent.parent.GetComponent<ScrollRect> ().velocity.x > 5000 || hubScrollContent.parent.GetComponent<ScrollRect> ().velocity.x < -5000) {
				return;
			}
				if (hubScrollContent.GetComponent<RectTransform> ().anchoredPosition3D.x < -500f) {
					if (hubScrollContent.GetComponent<RectTransform> ().anchoredPosition3D.x > -2000) {
						HubTutorial (TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData [0]);
						if (TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData [1].isDone && TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData [5].isDone && !isBiosOpen) {
							HubTutorial (TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData [7]);
						}
					} else if (hubScrollContent.GetComponent<RectTransform> ().anchoredPosition3D.x < -2500f) {
						if (hubScrollContent.GetComponent<RectTransform> ().anchoredPosition3D.x > -3500f) {
							HubTutorial (TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData [6]);
						}
					}
				}
			
		
		}
	}

	public void YesDelegate_OnQuitGame ()
	{
		Debug.Log ("Quit...");
		Application.Quit ();
	}

	public void NoDelegate_OnQuitGame ()
	{
		Debug.Log ("Not Quit...");
		isQuit = false;
	}
	public void OnClickHome ()
	{
		if (MySceneManager.sharedInstance.GetCurrentLevel () != ESCENES.HUB) {
			SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
			MySceneManager.sharedInstance.LoadsceneAsync (ESCENES.HUB);
		}
	}

	public void OnClickAcorns(){
		if(MySceneManager.sharedInstance.GetCurrentLevel() == ESCENES.HUB){
			acornsPopUpHub.SetActive(!acornsPopUpHub.activeSelf);
		}
		else if(MySceneManager.sharedInstance.GetCurrentLevel() == ESCENES.COLLECTIONS){
			acornsPopUpCollections.SetActive(!acornsPopUpCollections.activeSelf);
		}
	}
	public void OnClickSettings ()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
		panel_Settings.SetActive (true);
		button_BackToSettings.SetActive (false);
		panel_settingsMenu.SetActive (true);
		panel_settingsSubMenu.SetActive (false);
		iTween.MoveFrom (panel_Settings.transform.FindChild ("Bg").gameObject, iTween.Hash ("y", 8, "easetype", iTween.EaseType.easeOutBounce, "time", 1));
	}

	public void OnClickCollections ()
	{
		if (transform.root.FindChild ("Collections").GetComponent<CollectionManager> ().handForCollection != null) {
			Destroy (transform.root.FindChild ("Collections").GetComponent<CollectionManager> ().handForCollection);
		}
		if (transform.root.FindChild ("Collections").GetComponent<CollectionManager> ().handForSwipe != null) {
			Destroy (transform.root.FindChild ("Collections").GetComponent<CollectionManager> ().handForSwipe);
		}
		if (transform.root.FindChild ("Collections").GetComponent<CollectionManager> ().handForDressup != null) {
			Destroy (transform.root.FindChild ("Collections").GetComponent<CollectionManager> ().handForDressup);
		}
		PlayerPrefs.SetString (Const.PP_COLLECTION_BUTTON, "1");
		if (!PlayerPrefs.HasKey (Const.PP_COLLECTION_DRAG)) {
			PlayerPrefs.SetString (Const.PP_COLLECTION_DRAG, "1");
			StartCoroutine (StartDragTutorial ());
		}
		transform.root.FindChild ("Collections").GetComponent<CollectionManager> ().isCollectionTrayOpen = true;

		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
		button_Collections.SetActive(false);
		panel_Collection.SetActive (true);
		panel_Collection.GetComponent<CollectionManager> ().HandleCollectionPanel (true);
	}

	IEnumerator StartDragTutorial ()
	{
		yield return new WaitForSeconds (0.6f);
		handForDrag = Instantiate (handDrag, this.transform.root, false) as GameObject;
	}

	public void AnimationCompleted (GameObject obj)
	{    
		Debug.Log ("Test : " + obj.name);
		obj.SetActive (false);
		obj.transform.FindChild ("Bg").GetComponent<RectTransform> ().position = Vector3.zero;

	}

	public void OnClickCamilleGlow ()
	{
		HubTutorial (TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData [5]);
	}

	public void OnClickAshlynnGlow ()
	{
		HubTutorial (TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData [1]);
	}
	public void OnClickCredits()
	{
		isCreditOpen = true;
		creditsPanel.SetActive(true);
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);


	}
	public void OnClickCloseCredits()
	{
		isCreditOpen = false;
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
		creditsPanel.SetActive(false);
	}
	public void OnClickBackToSettings ()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
		button_BackToSettings.SetActive (false);
		panel_settingsMenu.SetActive (true);
		panel_settingsSubMenu.SetActive (false);
	}

	public void OnClickSettingsMenu ()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
		panel_settingsMenu.SetActive (false);
		panel_settingsSubMenu.SetActive (true);
		button_BackToSettings.SetActive (true);
	}

	public void OnClickResetGame ()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
		PopUpInfo data = new PopUpInfo ();
		data.type = PopUpType.CONFIRMATION;
		data.description = Localization.instance.GetLocalizedText ("Are you sure you want to reset the game?");
		data.yesDelegate = YesDelegate_ResetGame;
		Utility.sharedInstance.CreatePopUp (data, transform.root);
	}

	private void YesDelegate_ResetGame ()
	{
		OnClickSettingsClose ();
		Invoke ("ResettingGame", 1f);

	}

	public void ResettingGame ()
	{
		
		GameObject.Find ("Canvas/Layer2/Content").GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-1450, 0, 0);
		ResettingTutorials();
		List<FilesToCopy> files = new List<FilesToCopy> ();
		AddItemToList ("MiniGame", "CharactersMiniGameInfo.JSON", files);
		AddItemToList ("HiddenObjectGame", "HOG_URL.JSON", files);
		AddItemToList ("Collections", ECHARACTER_TYPES.ASHLYNN.ToString ().ToLower () + "Collections.JSON", files);
		AddItemToList ("Collections", ECHARACTER_TYPES.CAMILLE.ToString ().ToLower () + "Collections.JSON", files);
		AddItemToList ("Collections", ECHARACTER_TYPES.WILLA.ToString ().ToLower () + "Collections.JSON", files);
		AddItemToList ("Collections", ECHARACTER_TYPES.EMERSON.ToString ().ToLower () + "Collections.JSON", files);
		AddItemToList ("Collections", ECHARACTER_TYPES.KENDALL.ToString ().ToLower () + "Collections.JSON", files);
		AddItemToList ("Collectibles", COLLECTION_TYPE.CHARACTERS.ToString ().ToLower () + "CollectibleData.JSON", files);
		AddItemToList ("Collectibles", COLLECTION_TYPE.DRESSUP.ToString ().ToLower () + "CollectibleData.JSON", files);
		AddItemToList ("Collectibles", COLLECTION_TYPE.PETS.ToString ().ToLower () + "CollectibleData.JSON", files);
		AddItemToList ("Collectibles", COLLECTION_TYPE.PLANTS.ToString ().ToLower () + "CollectibleData.JSON", files);
		AddItemToList ("Collectibles", COLLECTION_TYPE.ACCESSORIES.ToString ().ToLower () + "CollectibleData.JSON", files);
		for (int i = 1; i <= 6; i++) {
			AddItemToList ("HiddenObjectGame", "HOG_Hard_" + i + ".JSON", files);
			AddItemToList ("HiddenObjectGame", "HOG_Medium_" + i + ".JSON", files);
			AddItemToList ("HiddenObjectGame", "HOG_Easy_" + i + ".JSON", files);
			AddItemToList ("HiddenObjectGame", "HOG_Story_" + i + ".JSON", files);
		}
		AddItemToList ("DailyActivities", "DailyActivities.JSON", files);

		AddItemToList ("DailyActivities", "Vegetable.JSON", files);

		PlayerPrefs.DeleteKey (Const.PP_GARDEN_NAME);
		GameObject.Find ("Canvas").GetComponent<DailyActivityManager> ().ResetNamePanel ();
		GameObject.Find ("Canvas").GetComponent<DailyActivityManager> ().ResetGarden ();
		GameObject.Find ("Canvas").GetComponent<DailyActivityManager> ().InitGardenData ();



		StartCoroutine (CopyFilesFromStreamingToPersistant (files));		
		Debug.Log ("Reset  " + files.Count);
	}

	public void OnClickStore ()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);	
		hubScrollContent.parent.GetComponent<ParallaxHub>().SaveHubData();
		MySceneManager.sharedInstance.LoadsceneAsync (ESCENES.STORE);	
	}

	public void OnClickRestorePurchases ()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
	}

	public void OnClickResetTutorial ()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
		PopUpInfo data = new PopUpInfo ();
		data.type = PopUpType.CONFIRMATION;
		data.description = Localization.instance.GetLocalizedText ("Are you sure you want to reset the tutorials?");
		data.yesDelegate = YesDelegate_ResetTutorial;
		Utility.sharedInstance.CreatePopUp (data, transform.root);
	}

	public void YesDelegate_ResetTutorial ()
	{
		OnClickSettingsClose ();
		Invoke ("ResettingTutorials", 1f);

	}

	void ResettingTutorials ()
	{
		if (transform.parent.FindChild ("reward") != null) {
			GameObject.Find("Canvas").GetComponent<DailyActivityManager>().CloseRewardPopup();
		}
		GameObject.Find ("Canvas/Layer2/Content").GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-1450, 0, 0);
		PlayerPrefs.SetInt (Const.PP_HOG_TUTORIAL_KEY, 0);
		PlayerPrefs.SetInt (Const.PP_STORY_TUTORIAL_KEY, 0);
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);	
		PlayerPrefs.DeleteKey (Const.PP_COLLECTION_SWIPE);
		PlayerPrefs.DeleteKey (Const.PP_COLLECTION_DRAG);
		PlayerPrefs.DeleteKey (Const.PP_COLLECTION_DRESSUPBUTTON);
		PlayerPrefs.DeleteKey (Const.PP_COLLECTION_BUTTON);
		PlayerPrefs.DeleteKey (Const.PP_HUB_GLOW_ASHLYNN);
		PlayerPrefs.DeleteKey (Const.PP_HUB_GLOW_EMERSON);
		PlayerPrefs.DeleteKey (Const.PP_HUB_GLOW_KENDALL);
		PlayerPrefs.DeleteKey (Const.PP_HUB_GLOW_WILLA);
		PlayerPrefs.DeleteKey (Const.PP_HUB_GLOW_CAMILLE);
		isBiosOpen = false;

		List<FilesToCopy> files = new List<FilesToCopy> ();

		GameObject.Find ("Canvas/Layer2/Content/2/HotspotTeaPartyGarden").GetComponent<SceneHotspot> ().Init();
		GameObject.Find ("Canvas/Layer2/Content/3/HotspotStageGarden").GetComponent<SceneHotspot> ().Init();
		GameObject.Find ("Canvas/Layer2/Content/4/HotspotShedGarden").GetComponent<SceneHotspot> ().Init();
		GameObject.Find ("Canvas/Layer2/Content/7/HotspotHutchGarden").GetComponent<SceneHotspot> ().Init();
		GameObject.Find ("Canvas/Layer2/Content/8/HotspotCamilleGarden").GetComponent<SceneHotspot> ().Init();

		AddItemToList ("Tutorial", TUTORIAL_TYPE.HUB.ToString ().ToLower () + ".JSON", files);
		AddItemToList ("Story", "TeaParty_Story.JSON", files);
		AddItemToList ("Story", "HOG_Story.JSON", files);

		ResetStory ();

		PlayerPrefs.GetInt (Const.PP_HOG_TUTORIAL_KEY, 0);

		PlayerPrefs.DeleteKey (Const.PP_TP_STORY);
		StartCoroutine (CopyFilesFromStreamingToPersistant (files));
		Debug.Log ("Reset  " + files.Count);
	}

	private void AddItemToList (string dir, string file, List<FilesToCopy> fileNames)
	{
		FilesToCopy copyFiles = new FilesToCopy ();
		copyFiles.Directory = dir;
		copyFiles.File = file;
		fileNames.Add (copyFiles);
	}

	IEnumerator CopyFilesFromStreamingToPersistant (List<FilesToCopy> fileList)
	{
		string fromPath = Application.streamingAssetsPath + "/";
		string toPath = Application.persistentDataPath + "/";
		for (int i = 0; i < fileList.Count; i++) {
			if (!Directory.Exists (fileList [i].Directory)) {
				Directory.CreateDirectory (toPath + fileList [i].Directory);
			}
			if (File.Exists (toPath + fileList [i].Directory + "/" + fileList [i].File)) {
				File.Delete (toPath + fileList [i].Directory + "/" + fileList [i].File);
			}
				WWW wStream = new WWW (new Uri (fromPath + fileList [i].Directory + "/" + fileList [i].File).ToString ());
				yield return wStream;
				while (wStream.isDone == false) {
					yield return null;
				}
				if (string.IsNullOrEmpty (wStream.error)) {
					File.WriteAllBytes (toPath + fileList [i].Directory + "/" + fileList [i].File, wStream.bytes);
				}
				wStream.Dispose ();
		}
		TutorialManager.sharedInstance.LoadTutorialData ();

	}

	private void ResetStory ()
	{
		CharactersURLMiniGameInfo characterURLMiniGameInfo;
		string json = File.ReadAllText (Const.CHARACTER_MINIGAME_JSON_PATH);
		characterURLMiniGameInfo = JsonUtility.FromJson<CharactersURLMiniGameInfo> (json);
		SessionData.CHARACTER_MINIGAME_INFO = characterURLMiniGameInfo.CharactersMiniGameInfo.Find (pData => pData.ID == ECHARACTER_TYPES.CAMILLE.ToString ().ToLower ());
		StoryHandler.sharedInstance.StoryCompletedLevel (0);
		characterURLMiniGameInfo.CharactersMiniGameInfo.Find (pData => pData.ID == SessionData.CURRENT_CHARACTER.ToString ().ToLower ()).StoryCompleted = false;
		string modifiedJSONData = JsonUtility.ToJson (characterURLMiniGameInfo);
		File.WriteAllText (Const.CHARACTER_MINIGAME_JSON_PATH, modifiedJSONData);
	}

	public void OnClickSettingsClose ()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
		iTween.MoveTo (panel_Settings.transform.FindChild ("Bg").gameObject, iTween.Hash ("y", 8, "time", 1f, "oncompletetarget", this.gameObject, "oncomplete", "AnimationCompleted", "oncompleteparams", panel_Settings));
		TutorialManager.sharedInstance.isAnyTutorialRunning = false;
	}

	public void OnClickSettingsSound ()
	{
		if (PlayerPrefs.GetInt (Const.PP_SOUND) == 1) {
			SetSoundState (true);
		} else {
			SetSoundState (false);
		}
	}

	private void SetSoundState (bool setOff)
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);	
		soundIcon.SetActive (setOff);
		if (setOff) {
			SoundManager.Instance.Mute ();
			SoundManager.Instance.MuteMusic ();
			PlayerPrefs.SetInt (Const.PP_SOUND, 0);
			PlayerPrefs.SetInt (Const.PP_MUSIC, 0);
		} else {
			SoundManager.Instance.UnMute ();
			SoundManager.Instance.UnMuteMusic ();
			PlayerPrefs.SetInt (Const.PP_SOUND, 1);
			PlayerPrefs.SetInt (Const.PP_MUSIC, 1);
		}
	}

	public void OnClickPrivacy ()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
		isPrivacyOpen = true;
		privacyPolicy.transform.FindChild ("Viewport/Content").GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
		privacyPolicy.SetActive (true);
	}

	public void OnClickEula ()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
		isEulaOpen = true;
		eula.transform.FindChild ("Viewport/Content").GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
		eula.SetActive (true);
	}

	public void OnClickPrivacyCloseButton ()
	{
		privacyPolicy.SetActive (false);
		isPrivacyOpen = false;
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);	
	}

	public void OnClickEulaCloseButton ()
	{
		eula.SetActive (false);
		isEulaOpen = false;
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);	
	}

	public void HubTutorial (TutorialData data)
	{
		if (data.isDone) {
			return;
		}
		hubScrollContent.parent.GetComponent<ScrollRect> ().velocity = Vector2.zero;
		TutorialManager.sharedInstance.isAnyTutorialRunning = true;
		GameObject go = Instantiate (Resources.Load ("Prefabs/Tutorial/Popup_Tutorial"), GameObject.Find ("PopUpCanvas").transform, false) as GameObject;
		go.AddComponent<HubTutorial>();
		go.GetComponent<HubTutorial>().tutorialDataInfo = data;
		go.GetComponent<HubTutorial>().Init (data);
	}

	private void callback (TutorialData data)
	{
		if (data.isDone) {
			return;
		}
		TutorialManager.sharedInstance.isAnyTutorialRunning = true;
		Debug.Log (SessionData.CURRENT_TUTORIAL.ToString ().ToLower ());
		data.isDone = true;
		TutorialManager.sharedInstance.isAnyTutorialRunning = false;
	}
}
