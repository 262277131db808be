/*
 * Runs a hidden-object mini game made of a splash screen, a level map, a difficulty chooser, an
 * in-game panel and a pause panel, all children of this object. EnablePanels switches between
 * them: it hides every child, then shows the HUD and the panel asked for. Start reads a JSON file
 * of per-level entries and keeps its first entry, and the map items, difficulty buttons and level
 * loader all read from it. OnGameComplete writes progress (CompletedLevel, isLocked, ShouldUnlock)
 * back to the same file. Story mode plays levels in order through StoryHandler, while challenge
 * mode plays a chosen level and difficulty against a countdown.
 */
using HutongGames.PlayMaker;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;
using System.IO;
using UnityEngine.UI;

public class HOG_Handler : MonoBehaviour
{

    public enum HOG_PANEL_TYPE
    {
        NONE = -1,
        LEVELPANEL = 0,
        GAMEPANEL = 1,
        PAUSEPANEL = 2,
        CHALLENGEPANEL = 3,
        /// <summary>
        /// Has no explicit value, so it takes 4, the value after CHALLENGEPANEL.
        /// </summary>
        SPLASH        
    };

    #region SERIALIZABLE
    /// <summary>
    /// Prefab instantiated under the game panel each time a level is opened in
    /// OpenLevelAfterTimeDelay.
    /// </summary>
    [SerializeField]
    private GameObject LevelPrefab;

    [SerializeField]
    private GameObject Level;
    /// <summary>
    /// Countdown prefab that EnablePanels instantiates under the game panel for challenge games.
    /// </summary>
    [SerializeField]
    private GameObject gameTimer;

    #endregion

    #region PRIVATE_MEMBERS
    /// <summary>
    /// Holds the "Text" child of the instantiated timer prefab, not the prefab root, so
    /// DestroyTimer destroys this object's parent.
    /// </summary>
    private GameObject timer;
    private GameObject levelPanel;
    private GameObject panelChallenge;
    private GameObject backGround;
    private GameObject splashPanel;
    
    private GameObject button_play;
    private GameObject button_store;
    private Button easyButton;
    private Button mediumButton;
    private Button hardButton;
    private GameObject birdImage;
    private Transform levelContent;

	/// <summary>
	/// First entry of hogURLDataInfo.HiddenObjectUrlData; every level lookup by number goes through
	/// its LevelMap list.
	/// </summary>
	private HiddenObjectUrlData hiddenObjectURLData;
	/// <summary>
	/// Whole deserialized URL file; it is kept so OnGameComplete can serialize and overwrite the
	/// file with updated progress.
	/// </summary>
	private HOG_UrlInfo hogURLDataInfo;
	/// <summary>
	/// 1-based level number, set by EnableChallengeMode and OpenLevelAfterTimeDelay and read by
	/// OpenGame; OnGameComplete resets it to 0 after a challenge game.
	/// </summary>
	private int currentSelectedLevelNumber;
    /// <summary>
    /// Number of LevelMap entries; story mode treats totalLevels + 1 as the end-of-story level
    /// number.
    /// </summary>
    private int totalLevels;
	#endregion

	#region PUBLIC_MEMBERS
	[HideInInspector]
	public GameObject gamePanel;
	public GameObject pausePanel;
    public HOG_PANEL_TYPE currentPanelType;
    /// <summary>
    /// 0, 1 or 2 from the difficulty buttons, mapped to Easy, Medium or Hard in OpenGame.
    /// </summary>
    private int currentChallengeMode;
    public bool isTap;

    #endregion

    #region HOG_LIFE_CYCLE


    private AndroidNative nativePlayer;


    #endregion
    /// <summary>
    /// Looks up the panels and difficulty buttons by child name, loads the level URL file and shows
    /// the splash. Every other method depends on these references and on hogURLDataInfo, so the
    /// named children and the file at Const.HOG_URL_JSON_PATH must exist, and the file needs at
    /// least one HiddenObjectUrlData entry.
    /// </summary>
    void Start()
    {

        nativePlayer = new AndroidNative();

        SoundManager.Instance.PlayMusic("Sounds/HOGMusic", 1, true);
        backGround = transform.FindChild("BG").gameObject;
        levelPanel = transform.FindChild("Panel_Level").gameObject;
        gamePanel = transform.FindChild("Panel_Game").gameObject;
        pausePanel = transform.FindChild("Panel_Pause").gameObject;
        panelChallenge = transform.FindChild("Panel_Challenge").gameObject;
		splashPanel = transform.FindChild("Panel_Splash").gameObject;
        easyButton = panelChallenge.transform.FindChild("Easy").GetComponent<Button>();
        mediumButton = panelChallenge.transform.FindChild("Medium").GetComponent<Button>();
        hardButton = panelChallenge.transform.FindChild("Hard").GetComponent<Button>();
        birdImage = panelChallenge.transform.FindChild("Image_Bird").GetComponent<Image>().gameObject;
        // File.ReadAllText throws if the file is missing, which stops the rest of Start.
        string urlJsonDataFromFile = File.ReadAllText(Const.HOG_URL_JSON_PATH);
        hogURLDataInfo = JsonUtility.FromJson<HOG_UrlInfo>(urlJsonDataFromFile);
        hiddenObjectURLData = hogURLDataInfo.HiddenObjectUrlData[0];
		levelContent = levelPanel.transform.FindChild ("Content");
        totalLevels = hiddenObjectURLData.LevelMap.Count;
		EnablePanels (HOG_PANEL_TYPE.SPLASH);
    }

    #region MONOBEHAVIOUR_METHODS


    // Update is called once per frame
    void Update()
    {
		// Escape is ignored while a popup or tutorial is open and during play, where the pause
		// panel handles leaving.
		if(Input.GetKeyDown(KeyCode.Escape) && !Utility.sharedInstance.isPopUpOpen && !TutorialManager.sharedInstance.isAnyTutorialRunning && currentPanelType != HOG_PANEL_TYPE.GAMEPANEL)
		{
            // Both branches test IsStoryCompleted in opposite senses, so one key press triggers at
            // most one back navigation.
            if (PlayerPrefs.GetInt(Const.PP_HOG_TUTORIAL_KEY) == 1 && transform.root.GetComponent<MiniGameManager>().IsStoryCompleted())
            {
                OnClickBackToMenu();
            }
            if (splashPanel.activeSelf && !transform.root.GetComponent<MiniGameManager>().IsStoryCompleted())
            {
                OnClickBackToMenu();
            }
		}
    }

    #endregion

    #region PUBLIC_METHODS

    public void OnClickVideo()
    {        
        // Plays a video stored under the app's persistent data folder in a Videos subfolder.
        nativePlayer.PlayVideo("abc", "xyz", Application.persistentDataPath + "/Videos/" + Const.VIDEO_CAMILLE, false);

    }

    /// <summary>
    /// Method called when [click splash].
    /// </summary>
    public void OnClickSplash()
    {
        // When the pack is owned, the level map is built first and, if the story is unfinished,
        // the story starts straight on top of it. Otherwise the store scene is loaded with the
        // hidden-object pack marked as the selection.
        if (StoreDataHandler.sharedInstance.IsproductPurchased(ProductID.com_galvivan_welliewishers_game1))
        {
            SoundManager.Instance.PlayClip("Sounds/splash_play button", 1f, false);
            DisplayLevelMap();            
            if (!transform.root.GetComponent<MiniGameManager>().IsStoryCompleted())
            {
                DisplayStoryItem();
            }
        }
        else
        {
            SoundManager.Instance.PlayClip("Sounds/splash_store button", 1f, false);
            MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.STORE);
            SessionData.CURRENT_SELECTED_PACK = EPACK_TYPE.HIDDEN_OBJECT;
        }
    }

	/// <summary>
	/// Shows the game panel and hands OpenLevel and the game panel to StoryHandler. totalLevels is
	/// re-read from the level map first.
	/// </summary>
	private void DisplayStoryItem()
	{
        totalLevels = hiddenObjectURLData.LevelMap.Count;
		EnablePanels (HOG_PANEL_TYPE.GAMEPANEL);
        transform.FindChild("HUD/ReplayStory").gameObject.SetActive(false);
		StoryHandler.sharedInstance.LoadStoryItem(OpenLevel, gamePanel.transform);
	}

	/// <summary>
	/// Enables the challenge mode.
	/// </summary>
	/// <param name="levelNumber">Level number.</param>
	/// <param name="completedLevelString">Completed level string.</param>
	public void EnableChallengeMode(int levelNumber, string completedLevelString)
	{
		EnablePanels (HOG_PANEL_TYPE.CHALLENGEPANEL);
		// The bird is parked at a fixed spot before any animation may move it to a button.
		birdImage.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (550, 500, 0);
		// levelNumber is 1-based, so entry levelNumber - 1 of LevelMap is used below; level 1
		// reads LevelMap[0].
		currentSelectedLevelNumber = levelNumber;
		// Default state: only Easy is usable, and the Medium and Hard labels are drawn at alpha
		// 150 to look dimmed.
		easyButton.enabled = true;
		mediumButton.enabled = false;
		mediumButton.transform.FindChild ("Text_Medium").GetComponent<Text> ().color = new Color32 (255, 255, 255, 150);
		hardButton.enabled = false;
		hardButton.transform.FindChild ("Text_Hard").GetComponent<Text> ().color = new Color32 (255, 255, 255, 150);

		// isLocked is set by OnGameComplete after a Hard win; here it means every difficulty is
		// open, so all three are enabled and no animation plays.
		if (hogURLDataInfo.HiddenObjectUrlData [0].LevelMap [levelNumber - 1].isLocked) 
		{
			easyButton.enabled = true;
			mediumButton.enabled = true;
			mediumButton.transform.FindChild ("Text_Medium").GetComponent<Text> ().color = new Color (255, 255, 255, 255);
			hardButton.enabled = true;
			hardButton.transform.FindChild ("Text_Hard").GetComponent<Text> ().color = new Color (255, 255, 255, 255);
			return;
		}

		// Stops tweens still running from an earlier visit so the pulses below do not stack.
		iTween.Stop (easyButton.gameObject);
		iTween.Stop (mediumButton.gameObject);
		iTween.Stop (hardButton.gameObject);

		// CompletedLevel "Easy" opens Medium: the button pulses from 1.2 times its scale back down
		// and the bird flies to it.
		if (completedLevelString.Equals ("Easy")) 
		{            
			mediumButton.enabled = true;
			mediumButton.transform.FindChild ("Text_Medium").GetComponent<Text> ().color = new Color (255, 255, 255, 255);
			Vector3 startScale = mediumButton.transform.localScale * 1.2f;
			// On completion iTween calls oncomplete_2 on this object by name, passing the button
			// as its argument.
			iTween.ScaleFrom (mediumButton.gameObject, iTween.Hash ("scale", startScale, "time", 0.5f, "easeType", iTween.EaseType.easeInOutBack,
				"oncompletetarget", gameObject,
				"oncomplete", "oncomplete_2",
				"oncompleteparams", mediumButton.gameObject));
			// Half the button's sizeDelta is added to its position; a 200 x 100 button at (0, 0)
			// sends the bird to (100, 50).
			Vector3 offset = new Vector3 (mediumButton.GetComponent<RectTransform>().sizeDelta.x/2, mediumButton.GetComponent<RectTransform>().sizeDelta.y/2, 0);
			StartCoroutine (MoveBirdImage (mediumButton.transform.localPosition+offset, birdImage));
			SoundManager.Instance.PlayClip("Features/hidden object_level unlock 2",1f,false);
           
        }
		else if (completedLevelString.Equals ("Medium")) 
		{
			mediumButton.enabled = true;
			mediumButton.transform.FindChild ("Text_Medium").GetComponent<Text> ().color = new Color (255, 255, 255, 255);
			hardButton.enabled = true;
			hardButton.transform.FindChild ("Text_Hard").GetComponent<Text> ().color = new Color (255, 255, 255, 255);
			Vector3 startScale = hardButton.transform.localScale * 1.2f;
			iTween.ScaleFrom (hardButton.gameObject, iTween.Hash ("scale", startScale, "time", 0.5f, "easeType", iTween.EaseType.easeInOutBack,
				"oncompletetarget", gameObject,
				"oncomplete", "oncomplete_2",
				"oncompleteparams", hardButton.gameObject));
			Vector3 offset = new Vector3 (hardButton.GetComponent<RectTransform>().sizeDelta.x/2, hardButton.GetComponent<RectTransform>().sizeDelta.y/2, 0);
			StartCoroutine (MoveBirdImage (hardButton.transform.localPosition+offset, birdImage));
			SoundManager.Instance.PlayClip("Features/hidden object_level unlock 2",1f,false);

        }
		else if(completedLevelString.Equals("Hard"))
		{
			mediumButton.enabled = true;
			hardButton.enabled = true;
			birdImage.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (550, 500, 0);
        }        
		// Medium is still disabled when no difficulty has been completed yet, for example when
		// CompletedLevel is "Story". In that case Easy is highlighted.
		if (mediumButton.enabled == false)
		{
			Vector3 startScale = easyButton.transform.localScale * 1.2f;
			iTween.ScaleFrom (easyButton.gameObject, iTween.Hash ("scale", startScale, "time", 0.5f, "easeType", iTween.EaseType.easeInOutBack,
				"oncompletetarget", gameObject,
				"oncomplete", "oncomplete_2",
				"oncompleteparams", easyButton.gameObject));
			Vector3 offset = new Vector3 (easyButton.GetComponent<RectTransform>().sizeDelta.x/2, easyButton.GetComponent<RectTransform>().sizeDelta.y/2, 0);
			StartCoroutine (MoveBirdImage (easyButton.transform.localPosition+offset, birdImage));
        }
		// ShouldUnlock is set after a Medium win and enables all three buttons. This branch
		// changes only the enabled state and not the label colours.
		if (hogURLDataInfo.HiddenObjectUrlData [0].LevelMap [levelNumber - 1].ShouldUnlock) 
		{
			easyButton.enabled = true;
			mediumButton.enabled = true;
			hardButton.enabled = true;
		}


    }

	/// <summary>
	/// iTween callback, reached by its string name from EnableChallengeMode, so renaming it breaks
	/// the pulse. It eases the button from its current scale back to one over half a second.
	/// </summary>
	public void oncomplete_2(GameObject obj)
	{
		iTween.Stop (obj);
		iTween.ScaleTo (obj, iTween.Hash ("scale", Vector3.one, "time", 0.5f, "easeType", iTween.EaseType.linear));
	}

    /// <summary>
    /// Called by the difficulty buttons with 0, 1 or 2.
    /// </summary>
    public void OnClickChallaenge(int challengeMode)
    {
        currentChallengeMode = challengeMode;
        SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);
        OpenGame();
    }
	/// <summary>
	/// Opens the game.
	/// </summary>
	public void OpenGame()
    {        
		SessionData.CURRENT_HOG_TYPE = HOG_TYPE.CHALLENGE;
		// A mode outside 0 to 2 leaves the previous difficulty in SessionData.
		switch(currentChallengeMode)
		{
		case 0:
			SessionData.CURRENT_HOG_LEVEL_TYPE = HOG_LEVEL_TYPE.EASY;
			break;
		case 1:
			SessionData.CURRENT_HOG_LEVEL_TYPE = HOG_LEVEL_TYPE.MEDIUM;
			break;
		case 2:
			SessionData.CURRENT_HOG_LEVEL_TYPE = HOG_LEVEL_TYPE.HARD;
			break;
		default:
			break;
		}
        // Uses the level chosen earlier in EnableChallengeMode.
        OpenLevel(currentSelectedLevelNumber);
    }

	/// <summary>
	/// Displays the level map.
	/// </summary>
    public void DisplayLevelMap()
	{
		EnablePanels (HOG_PANEL_TYPE.LEVELPANEL);        
        LoadLevelMap ();
	}

	/// <summary>
	/// Loads the level map data from json.
	/// </summary>
	/// <returns>The <see cref="LevelMap"/>.</returns>
	private LevelMap LoadLevelMapDataFromJson(int levelNumber)
	{
		// Matches on the entry's LevelNumber field, not its list position. List.Find gives the
		// type's default value when no entry matches.
		return hiddenObjectURLData.LevelMap.Find(pData => pData.LevelNumber == levelNumber);
    }

    /// <summary>
    /// Binds each map item under levelContent's fourth child to its level data. The i-th child
    /// becomes level i + 1 and is renamed "1", "2" and so on. That child needs at least totalLevels
    /// children, or GetChild throws.
    /// </summary>
    public void LoadLevelMap()
    {
        for (int i = 0; i < totalLevels; i++)
        {
            GameObject level = levelContent.GetChild(3).GetChild(i).gameObject;
            level.name = (i + 1).ToString();
            level.GetComponent<HOG_Map_Item>().hogHandler = this;
            level.GetComponent<HOG_Map_Item>().hogLevelMapInfo = LoadLevelMapDataFromJson(i + 1);
            level.GetComponent<HOG_Map_Item>().Init();
        }
    }

    private void StartTutorial()
    {
        // The popup is parented under the object named "Canvas", found by searching the scene by
        // name.
        GameObject hogTutorial = Instantiate(Resources.Load("Prefabs/Tutorial/Popup_Tutorial"), GameObject.Find("Canvas").transform, false) as GameObject;
        hogTutorial.AddComponent<AtStoryEndTutorial>();
        hogTutorial.GetComponent<AtStoryEndTutorial>().Init();
    }

    /// <summary>
    /// Refreshes the existing map items with the current level data and does not rename or rebind
    /// them.
    /// </summary>
    public void UpdateLevelMapStatus()
    {
        for (int i = 0; i < totalLevels; i++)
        {
            GameObject level = levelContent.GetChild(3).GetChild(i).gameObject;
            level.GetComponent<HOG_Map_Item>().hogLevelMapInfo = LoadLevelMapDataFromJson(i + 1);
            level.GetComponent<HOG_Map_Item>().UpdateStatus();
        }
    }

    /// <summary>
    /// Opens the level.
    /// </summary>
    /// <param name="levelNumber">Level number.</param>
    public void OpenLevel(int levelNumber)
    {
        // In an unfinished story, level 1 first shows the level map so it sits behind the level
        // about to open.
        if (levelNumber == 1 && !transform.root.GetComponent<MiniGameManager>().IsStoryCompleted())
        {
            DisplayLevelMap();
            // Even with a zero delay, the coroutine's WaitForSeconds resumes on a later frame, so
            // the level is built after this call returns.
            StartCoroutine(OpenLevelAfterTimeDelay(levelNumber, 0));
        }
        else
        {
            StartCoroutine(OpenLevelAfterTimeDelay(levelNumber, 0));
        }
	}

    /// <summary>
    /// Creates the level from LevelPrefab under the game panel and gives it its number and its JSON
    /// data. It then shows the game panel, which also starts the countdown in challenge mode. The
    /// data file depends on the current HOG type and difficulty, so SessionData must be set before
    /// this runs.
    /// </summary>
    IEnumerator OpenLevelAfterTimeDelay(int levelNumber, float time)
    {
        yield return new WaitForSeconds(time);
        currentSelectedLevelNumber = levelNumber;
        SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);
        GameObject level = Instantiate(LevelPrefab, gamePanel.transform, false) as GameObject;
        level.name = "Level" + levelNumber;
        level.GetComponent<HOG_Level_Info>().hogHandler = this;
        level.GetComponent<HOG_Level_Info>().levelInfo = LoadDataFromJson(levelNumber);
        level.GetComponent<HOG_Level_Info>().levelNumber = levelNumber;       
        EnablePanels(HOG_PANEL_TYPE.GAMEPANEL);
    }
    
    IEnumerator OpenStoryAfterTimeDelay(float time)
    {
        yield return new WaitForSeconds(time);
        DisplayStoryItem();
    }

    /// <summary>
    /// Back moves Challenge to Level map, Game to Challenge and Splash to the hub scene. Level map
    /// and Pause leave through MiniGameManager.OnClickBack.
    /// </summary>
    public void OnClickBackToMenu()
    {
        SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);
        switch (currentPanelType)
        {
            case HOG_PANEL_TYPE.CHALLENGEPANEL:
                EnablePanels(HOG_PANEL_TYPE.LEVELPANEL);
                break;
            case HOG_PANEL_TYPE.LEVELPANEL:
                transform.root.GetComponent<MiniGameManager>().OnClickBack();
                break;
            case HOG_PANEL_TYPE.PAUSEPANEL:
                transform.root.GetComponent<MiniGameManager>().OnClickBack();
                break;
            case HOG_PANEL_TYPE.GAMEPANEL:
                EnablePanels(HOG_PANEL_TYPE.CHALLENGEPANEL);
                break;
			case HOG_PANEL_TYPE.SPLASH:
				MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.HUB);
				break;
            default:
                break;
        }
    }

    #endregion

    #region PRIVATE_METHODS
    /// <summary>
    /// Joins Const.HOG_JSON_PATH with the file name stored for this level and difficulty, then
    /// deserializes it into HOG_Info. File.ReadAllText throws if the file is missing.
    /// </summary>
    private HOG_Info LoadDataFromJson(int levelNumber)
    {
        string hogURLPath = GetURLDataWithLevelNumber(levelNumber);
        Debug.Log("URL PATH = " + hogURLPath);
        string levelJson = File.ReadAllText(Const.HOG_JSON_PATH + hogURLPath);
        return JsonUtility.FromJson<HOG_Info>(levelJson);
    }

    /// <summary>
    /// Shows the panel of the given type.
    /// </summary>
    /// <param name="panelType">Panel type.</param>
    public void EnablePanels(HOG_PANEL_TYPE panelType)
    {
        // Recorded first so Update and OnClickBackToMenu see the new panel.
        currentPanelType = panelType;
        string currentPanel = string.Empty;
        // Every direct child is hidden, and each case below turns back on what it needs.
        for (int j = 0; j < transform.childCount; j++)
        {
            transform.GetChild(j).gameObject.SetActive(false);
        }
        transform.FindChild("HUD").gameObject.SetActive(true);
        transform.FindChild("HUD/Button_Store").gameObject.SetActive(false);
        transform.FindChild("HUD/Button_Play").gameObject.SetActive(false);
        switch (panelType)
        {
            case HOG_PANEL_TYPE.CHALLENGEPANEL:
                backGround.SetActive(true);
                transform.FindChild("HUD/ReplayStory").gameObject.SetActive(false);
                transform.FindChild("HUD/Back").gameObject.SetActive(true);
                transform.FindChild("HUD/Home_Button").gameObject.SetActive(false);
                currentPanel = panelChallenge.name;
                break;
            // The level map is kept active beneath the game panel, and the HUD is hidden during
            // play.
            case HOG_PANEL_TYPE.GAMEPANEL:
                currentPanel = gamePanel.name;
                transform.FindChild("HUD").gameObject.SetActive(false);
                levelPanel.SetActive(true);

                if (SessionData.CURRENT_HOG_TYPE == HOG_TYPE.CHALLENGE)
                {
                    // The timer prefab is created once and reused. After DestroyTimer destroys it,
                    // Unity's overloaded null check reports timer as null, so a new one is made
                    // next time.
                    if (timer == null)
                    {
                        timer = Instantiate(gameTimer, gamePanel.transform, false) as GameObject;
                        timer = timer.transform.FindChild("Text").gameObject;
                    }
                    TimerInfo info = new TimerInfo();
                    info.isCountDown = true;
                    // When the countdown ends the timer calls GameOver.
                    info.OnTimeCompleted = GameOver;
                    // Seconds per difficulty: Easy 360, Medium 240, Hard 120.
                    if (SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.EASY)
                    {
                        info.totalTime = 360;
                    }
                    if (SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.MEDIUM)
                    {
                        info.totalTime = 240;
                    }
                    else if (SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.HARD)
                    {
                        info.totalTime = 120;
                    }
                    timer.GetComponent<TimerTools>().currentInfo = info;
                    timer.GetComponent<TimerTools>().SetTimer();
                }
                else
                {
                    // Story games have no countdown, so any leftover timer is removed.
                    DestroyTimer();
                }
                break;
            case HOG_PANEL_TYPE.LEVELPANEL:
                currentPanel = levelPanel.name;
                transform.FindChild("HUD/ReplayStory").gameObject.SetActive(true);
                // Back is hidden in both branches. Home appears only once the story is completed.
                if (!IsStoryCompleted())
                {
                    transform.FindChild("HUD/Back").gameObject.SetActive(false);
                    transform.FindChild("HUD/Home_Button").gameObject.SetActive(false);
                }
                else
                {
                    transform.FindChild("HUD/Back").gameObject.SetActive(false);
                    transform.FindChild("HUD/Home_Button").gameObject.SetActive(true);
                }
                break;
            // The pause panel is drawn over the still-active level map with the HUD and background
            // hidden.
            case HOG_PANEL_TYPE.PAUSEPANEL:
                levelPanel.SetActive(true);
                transform.FindChild("HUD").gameObject.SetActive(false);
                transform.FindChild("BG").gameObject.SetActive(false);
                currentPanel = pausePanel.name;
                break;
			case HOG_PANEL_TYPE.SPLASH:
				currentPanel = splashPanel.name;
				splashPanel.SetActive(true);
                transform.FindChild("HUD/ReplayStory").gameObject.SetActive(false);
				transform.FindChild("HUD/Back").gameObject.SetActive(false);
				transform.FindChild("HUD/Home_Button").gameObject.SetActive(true);
                // Store and Play are shown in opposite cases, so exactly one of them appears
                // depending on whether the pack is owned.
                transform.FindChild("HUD/Button_Store").gameObject.SetActive(!StoreDataHandler.sharedInstance.IsproductPurchased(ProductID.com_galvivan_welliewishers_game1));
                transform.FindChild("HUD/Button_Play").gameObject.SetActive(StoreDataHandler.sharedInstance.IsproductPurchased(ProductID.com_galvivan_welliewishers_game1));
				break;
        }
        // Runs after the switch, so it overrides the LEVELPANEL case and keeps Replay Story hidden
        // until the story is finished.
        if (!IsStoryCompleted())
        {
            transform.FindChild("HUD/ReplayStory").gameObject.SetActive(false);
        }
        // Panels are re-shown by name, so each panel's name must match a unique direct child.
        transform.FindChild(currentPanel).gameObject.SetActive(true);
    }

    /// <summary>
    /// Called by the timer when a challenge countdown ends. The popup's OK button runs
    /// YesDelegate_MainMenu.
    /// </summary>
    public void GameOver()
    {
        Debug.Log("User lost the level");
        SoundManager.Instance.PlayClip("Sounds/Camille Section/gameover", 1f, false);
        SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);
        PopUpInfo popUp = new PopUpInfo();
        popUp.description = "Sorry! Time over. Please try again later.";
        popUp.okDelegate = YesDelegate_MainMenu;
        popUp.type = PopUpType.INFORMATION;
        Utility.sharedInstance.CreatePopUp(popUp, transform.root);
        DestroyTimer();
    }

    public void DestroyTimer()
    {
        if (timer != null)
        {
            Destroy(timer.transform.parent.gameObject);
        }
    }

    /// <summary>
    /// Fills the pause text with the number of items left plus a localized phrase, and freezes the
    /// countdown if one exists.
    /// </summary>
    public void OnClickPause(int remainingItemsCount)
    {
        EnablePanels(HOG_PANEL_TYPE.PAUSEPANEL);
        pausePanel.transform.FindChild("Items").GetComponent<Text>().text = remainingItemsCount.ToString() + " " + Localization.instance.GetLocalizedText("Items need to collect");
        if (timer != null)
        {
            timer.GetComponent<TimerTools>().PauseTimer();
        }
    }

    public void OnClickResume()
    {
        SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);
        EnablePanels(HOG_PANEL_TYPE.GAMEPANEL);
        if (timer != null)
        {
            timer.GetComponent<TimerTools>().ResumeTimer();
        }
    }

    public void OnClickRestart()
    {
        SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);
        PopUpInfo popUp = new PopUpInfo();
        popUp.description = Const.RESTART_MINI_GAME;
        popUp.yesDelegate = YesDelegate_Restart;
        popUp.type = PopUpType.CONFIRMATION;
        Utility.sharedInstance.CreatePopUp(popUp, transform.root);
    }

    /// <summary>
    /// Expects the current level to be the game panel's first child. That holds because the timer
    /// prefab is instantiated after the level, in EnablePanels.
    /// </summary>
    public void YesDelegate_Restart()
    {
        gamePanel.transform.GetChild(0).GetComponent<HOG_Level_Info>().RestartGame();
        EnablePanels(HOG_PANEL_TYPE.GAMEPANEL);
        if (timer != null)
        {
            timer.GetComponent<TimerTools>().ResetTimer();
        }
    }

    /// <summary>
    /// Leaves without a confirmation popup and also removes the countdown.
    /// </summary>
    public void OnClickMainMenu()
    {
        SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);
        YesDelegate_MainMenu();
        DestroyTimer();
    }

    /// <summary>
    /// In an unfinished story, exit is delegated to MiniGameManager. Otherwise every child of the
    /// game panel is destroyed, which includes the level and the timer prefab, and the level map is
    /// shown.
    /// </summary>
    public void YesDelegate_MainMenu()
    {
        if (!transform.root.GetComponent<MiniGameManager>().IsStoryCompleted())
        {
            transform.root.GetComponent<MiniGameManager>().YesDelegate_Back();
        }
        else
        {
            foreach (Transform child in gamePanel.transform)
            {
                Destroy(child.gameObject);
            }
            EnablePanels(HOG_PANEL_TYPE.LEVELPANEL);
        }
    }

    /// <summary>
    /// Records a finished level. With totalLevels = 5 in story mode, finishing level 3 stores
    /// "Story" on LevelMap[2], saves, unlocks LevelMap[3] and continues the story. Finishing level
    /// 5 stores and saves but has nothing to unlock. Receiving 6 (totalLevels + 1) ends the story
    /// and slides the map into place.
    /// </summary>
    public void OnGameComplete(int levelNumber)
    {
        string json = string.Empty;
        if (SessionData.CURRENT_HOG_TYPE == HOG_TYPE.STORY)
        {
            if (levelNumber != totalLevels + 1)
            {
                StoryHandler.sharedInstance.StoryCompletedLevel(levelNumber);
                transform.root.GetComponent<MiniGameManager>().UpdateMiniGameInfoLevelNumberStatus(levelNumber);
                hogURLDataInfo.HiddenObjectUrlData[0].LevelMap[levelNumber - 1].CompletedLevel = "Story";
                // The whole URL structure is written back over the file read in Start.
                json = JsonUtility.ToJson(hogURLDataInfo);
                File.WriteAllText(Const.HOG_URL_JSON_PATH, json);
            }
            if (levelNumber < totalLevels + 1)
            {
                if (levelNumber < totalLevels)
                {
                    hogURLDataInfo.HiddenObjectUrlData[0].LevelMap[levelNumber].isLocked = false;
                }
                EnablePanels(HOG_PANEL_TYPE.LEVELPANEL);
                // Zero delay still defers the next story item to a later frame.
                StartCoroutine(OpenStoryAfterTimeDelay(0));
            }
            else
            {
                
                transform.root.GetComponent<MiniGameManager>().StoryCompleted();
                // The map content slides to y = -10 over 0.8 seconds, which can start the
                // end-of-story tutorial.
                StartCoroutine(MoveLevelMap(new Vector3(0, -10, 0), levelPanel.transform.FindChild("Content").gameObject));
                DisplayLevelMap();
            }
            // Returning here skips the currentSelectedLevelNumber reset at the end.
            return;
        }
        else
        {
            // Challenge wins set CompletedLevel to the difficulty beaten. A Medium win sets
            // ShouldUnlock and a Hard win sets isLocked; EnableChallengeMode reads both as "open
            // every difficulty".
            if (SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.EASY)
            {
                hogURLDataInfo.HiddenObjectUrlData[0].LevelMap[levelNumber - 1].CompletedLevel = "Easy";
            }
            if (SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.MEDIUM)
            {
                hogURLDataInfo.HiddenObjectUrlData[0].LevelMap[levelNumber - 1].CompletedLevel = "Medium";
                hogURLDataInfo.HiddenObjectUrlData[0].LevelMap[levelNumber - 1].ShouldUnlock = true;
            }
            if (SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.HARD)
            {
                hogURLDataInfo.HiddenObjectUrlData[0].LevelMap[levelNumber - 1].CompletedLevel = "Hard";
                hogURLDataInfo.HiddenObjectUrlData[0].LevelMap[levelNumber - 1].isLocked = true;
            }

            json = JsonUtility.ToJson(hogURLDataInfo);
            File.WriteAllText(Const.HOG_URL_JSON_PATH, json);
            // Goes back to the challenge panel only if it is still active, otherwise to the level
            // map.
            if (panelChallenge.activeSelf)
            {
                EnablePanels(HOG_PANEL_TYPE.CHALLENGEPANEL);
            }
            else
            {
                EnablePanels(HOG_PANEL_TYPE.LEVELPANEL);
            }

        }
        currentSelectedLevelNumber = 0;
    }

    /// <summary>
    /// Maps an index from 0 to 5 to a fixed vertical offset and animates obj there with
    /// MoveBirdImage. Any other index does nothing.
    /// </summary>
    private void MoveContent(int levelNumber, GameObject obj)
    {
        switch (levelNumber)
        {
            case 0:
				StartCoroutine (MoveBirdImage (new Vector3 (0, 0, 0), obj));
                break;
            case 1:
				StartCoroutine(MoveBirdImage(new Vector3(0, -350, 0), obj));
                break;
            case 2:
				StartCoroutine(MoveBirdImage(new Vector3(0, -1000, 0), obj));
                break;
            case 3:
				StartCoroutine(MoveBirdImage(new Vector3(0, -2200, 0), obj));
                break;
            case 4:
				StartCoroutine(MoveBirdImage(new Vector3(0, -2850, 0), obj));
                break;
            case 5:
				StartCoroutine(MoveBirdImage(new Vector3(0, -840, 0), obj));
                break;
        }
    }

	/// <summary>
	/// Each frame lerps from the current position, not the start, toward the target with t =
	/// elapsed / 1 s. The motion therefore eases out, and it lands exactly on the target once t
	/// reaches 1, because Vector3.Lerp clamps t. For example, at t = 0.5 the object covers half the
	/// remaining distance in that frame.
	/// </summary>
	IEnumerator MoveBirdImage(Vector3 targetPos, GameObject obj)
	{
		float time = 0;
		float totalTime = 1;
		while(time < totalTime)
		{
			time += Time.deltaTime;
			Vector3 currentPos = obj.GetComponent<RectTransform> ().anchoredPosition3D;
			obj.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.Lerp (currentPos, targetPos, time/totalTime);
            // Yielding any value waits one frame before the next step.
            yield return true;
		}
	}

    IEnumerator MoveLevelMap(Vector3 targetPos, GameObject obj)
    {
        float time = 0;
        float totalTime = 0.8f;
        while(time < totalTime)
        {
            time += Time.deltaTime;
            Vector3 currentPos = obj.GetComponent<RectTransform>().anchoredPosition3D;
            obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(currentPos, targetPos, time / totalTime);
            yield return true;
        }

        // After the slide, the end-of-story tutorial starts once: only when the story is completed
        // and its PlayerPrefs flag is still 0. Setting isAnyTutorialRunning also blocks Escape
        // handling in Update.
        if (IsStoryCompleted() && PlayerPrefs.GetInt(Const.PP_STORY_TUTORIAL_KEY) == 0)
        {
            TutorialManager.sharedInstance.isAnyTutorialRunning = true;
            StartTutorial();
        }
    }

    /// <summary>
    /// Gets the level JSON file name for the current HOG type and difficulty.
    /// </summary>
    /// <returns>The level JSON file name.</returns>
    /// <param name="levelNumber">Level number.</param>
    public string GetURLDataWithLevelNumber(int levelNumber)
    {
        // Returns the URL of the first entry in the list for the current mode: Story, or Easy,
        // Medium or Hard in challenge mode. Any other mode combination returns an empty string.
        LevelMap levelMapInfo = hiddenObjectURLData.LevelMap.Find(pData => pData.LevelNumber == levelNumber);
        if (SessionData.CURRENT_HOG_TYPE == HOG_TYPE.STORY)
        {
            return levelMapInfo.Story[0].URL;
        }
        else if (SessionData.CURRENT_HOG_TYPE == HOG_TYPE.CHALLENGE)
        {
            if (SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.EASY)
            {
                return levelMapInfo.Easy[0].URL;
            }
            else if (SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.MEDIUM)
            {
                return levelMapInfo.Medium[0].URL;
            }
            else if (SessionData.CURRENT_HOG_LEVEL_TYPE == HOG_LEVEL_TYPE.HARD)
            {
                return levelMapInfo.Hard[0].URL;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Forwards to the MiniGameManager on the root object.
    /// </summary>
    public bool IsStoryCompleted()
    {
        if (!transform.root.GetComponent<MiniGameManager>().IsStoryCompleted())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Resets story progress with StoryCompletedLevel(0), tells MiniGameManager the story is
    /// replaying, restarts the story and removes any countdown.
    /// </summary>
    public void OnClickReplayStory()
    {
        StoryHandler.sharedInstance.StoryCompletedLevel(0);
        transform.root.GetComponent<MiniGameManager>().StoryReplay();
        DisplayStoryItem();
        DestroyTimer();
    }

    public int GetTotalLevels()
    {
        return totalLevels;
    }

    #endregion
}
