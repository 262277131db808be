/*
 * Plays a story as a series of pages taken from a StoryURLData. Each page is looked up by its
 * StoryLevel, which is the zero-based page index plus one. A page sets localized text and the
 * speech bubble layout, and rebuilds the character images. Tapping moves to the next page. On the
 * last page the button is disabled. For camille, the level map is slid to an offset for the level
 * and its path dots are revealed; then the level image is shown and the button is enabled again. A
 * tap on the last page either ends level 7 with a rewards popup or calls the static callback and
 * removes the item. The serializable classes at the end hold the story data.
 */
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class StoryItem : MonoBehaviour {

	public delegate void ButtonClickCallback(int levelNumber);
	/// <summary>
	/// The callback is static, so all StoryItem instances share it. The last call to Init decides
	/// which method is called.
	/// </summary>
	public static ButtonClickCallback buttonClickHandler;
	public StoryURLData storyURLData;
	/// <summary>
	/// Zero-based page index. DisplayStory shows the StoryInfo whose StoryLevel is this value plus
	/// one.
	/// </summary>
	public int currentStoryLevelNumber = 0;
	public GameObject storyItemNewObjcet;
	public GameObject imagePrefab;
	public GameObject levelContent;

	Transform charactersParent;
	Transform bubbleImage;
	Image levelImage;
	Image glowImage;
	Image textImage;
	Text descriptionText;

	// Use this for initialization
	public void Init(ButtonClickCallback callBackMethod) {

		if (SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.CAMILLE) {
			// levelContent is looked up only for camille. For other characters it keeps whatever
			// was assigned in the inspector.
			levelContent = transform.root.FindChild ("camille/Panel_Level/Content").gameObject;
		}

		bubbleImage = transform.FindChild ("Image_BG/Direction_Image");
		descriptionText = transform.FindChild ("Image_BG/Text_Description").GetComponent<Text> ();
		charactersParent = transform.FindChild ("Characters");
		levelImage = transform.FindChild ("Image_BG/Image_level").GetComponent<Image>();
		glowImage = transform.FindChild ("Image_BG/Image_glow").GetComponent<Image>();
		textImage = transform.FindChild ("Image_BG/Text_Image").GetComponent<Image>();

		buttonClickHandler = callBackMethod;
		currentStoryLevelNumber = 0;
		DisplayStory (currentStoryLevelNumber);
	}

	private void DisplayStory (int storyLevelNumber) {
		// Every index from 0 to Count-1 needs a page with StoryLevel index+1. Otherwise Find
		// returns null and the next line throws a NullReferenceException.
		StoryInfo storyInfo = GetCurrentStoryInfoWithLevelNumber (storyLevelNumber);
		descriptionText.text = Localization.instance.GetLocalizedText (storyInfo.Description);
		bubbleImage.GetComponent<RectTransform> ().anchoredPosition3D = storyInfo.BubbleImagePosition;
		bubbleImage.localScale = storyInfo.BubbleImageScale;
		bubbleImage.GetComponent<RectTransform> ().rotation = storyInfo.BubbleImageRotation;
		bubbleImage.GetComponent<RectTransform> ().anchorMax = storyInfo.BubbleanchorMax;
		bubbleImage.GetComponent<RectTransform> ().anchorMin = storyInfo.BubbleanchorMin;
		bubbleImage.GetComponent<RectTransform> ().pivot = storyInfo.Bubblepivot;

		Vector2 size = new Vector2 ();
		// The bubble background is sized from the text with padding added. Text measuring 300 by
		// 100 gives 360 by 180.
		size.x = descriptionText.preferredWidth + 60f;
		size.y = descriptionText.preferredHeight + 80f;
		textImage.GetComponent<RectTransform> ().sizeDelta = size;
		// Pages are numbered from 1, so only the page with StoryLevel equal to Count hides the
		// text image. With 4 pages, that is page 4.
		if (storyInfo.StoryLevel >= storyURLData.StoryInfo.Count) {
			textImage.gameObject.SetActive (false);
		}

		// On the last page the button is disabled until MoveLevelContent enables it again after
		// the map animation.
		if (currentStoryLevelNumber >= storyURLData.StoryInfo.Count - 1) {
			transform.GetComponent<Button> ().interactable = false;
			descriptionText.fontSize = 45;
			bubbleImage.gameObject.SetActive (false);
			descriptionText.color = new Color(0, 0, 0, 255);
			descriptionText.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0, 25f, 0);
			if(SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.CAMILLE) {		
				// LevelNumber - 1 turns levels 1 to 6 into MoveContent's cases 0 to 5. Any other
				// level starts no animation.
				MoveContent (storyURLData.LevelNumber - 1, levelContent);
			}
			// Level 7, and a story other than camille's, has no map animation to wait for, so its
			// button is enabled right away.
			if(storyURLData.LevelNumber == 7 || SessionData.CURRENT_CHARACTER != ECHARACTER_TYPES.CAMILLE) {
				transform.GetComponent<Button> ().interactable = true;
			}
		}

		// Destroy is deferred to the end of the frame. The children stay in place while this loop
		// indexes through them, so every old character is removed.
		for (int childIndex = 0; childIndex < charactersParent.childCount; childIndex++) {
			Destroy (charactersParent.GetChild (childIndex).gameObject);
		}

		for (int charactersIndex = 0; charactersIndex < storyInfo.Characters.Count; charactersIndex++) {
			// Passing false for worldPositionStays keeps the prefab's local layout under
			// charactersParent, before the anchors and position are set.
			GameObject go = GameObject.Instantiate (imagePrefab, charactersParent, false) as GameObject;
			go.GetComponent<RectTransform> ().anchorMax = storyInfo.Characters [charactersIndex].AnchorMaxPosition;
			go.GetComponent<RectTransform> ().anchorMin = storyInfo.Characters [charactersIndex].AnchorMinPosition;
			go.GetComponent<Image> ().sprite = Resources.Load <Sprite> ("Sprites/StoryCharacters/" + storyInfo.Characters [charactersIndex].Name);
			go.GetComponent<RectTransform> ().anchoredPosition3D = storyInfo.Characters [charactersIndex].Position;
			go.transform.localScale = storyInfo.Characters [charactersIndex].Scale;
			// SetNativeSize runs after the sprite is assigned, so each character takes its own
			// sprite's pixel size.
			go.GetComponent<Image> ().SetNativeSize ();
		}

	}

	public void OnClickButton () {
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f);
		// The same last-page test as in DisplayStory. Here a tap ends the story instead of moving
		// to a page.
		if (currentStoryLevelNumber >= storyURLData.StoryInfo.Count - 1) {
			
			if(storyURLData.LevelNumber == 7) {
				// Level 7 only tells MiniGameManager that the story is done and opens the rewards
				// popup. The item is not destroyed here.
				transform.root.GetComponent<MiniGameManager> ().StoryCompleted ();
				TextAnimationCompleted ();
				return;
			}
			
			Debug.Log ("OnClick Game Button" + storyURLData.GameUrl);
			if (buttonClickHandler != null) {
				// The callback receives the story's level number. The item is destroyed whether or
				// not a callback is set.
				buttonClickHandler.Invoke (storyURLData.LevelNumber);
			}
			Destroy (gameObject);
		} else {
			currentStoryLevelNumber++;
			Debug.Log ("OnClick Next Button " + currentStoryLevelNumber);
			DisplayStory (currentStoryLevelNumber);
		}
	}

    public void OnClickHome()
    {
		transform.root.GetComponent<MiniGameManager> ().YesDelegate_Back();
    }	

	StoryInfo GetCurrentStoryInfoWithLevelNumber (int storyLevelNumber) {
		
		// The index is converted to a one-based StoryLevel: index 2 finds StoryLevel 3. Find
		// returns the first match, or null if there is none.
		return storyURLData.StoryInfo.Find (
			delegate (StoryInfo pData) {
				return pData.StoryLevel == (storyLevelNumber + 1);
			}
		);
	}

	/// <summary>
	/// levelNumber is zero-based. Each case slides obj to a fixed vertical offset and passes
	/// PathAnimation_N, where N is levelNumber+1. For example, level 3 gives case 2, y -1150 and
	/// PathAnimation_3. On IPHONE5 the path container is moved first.
	/// </summary>
	void MoveContent (int levelNumber, GameObject obj) {

		if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.IPHONE5) {
			switch (levelNumber) {
			case 0:
				transform.FindChild ("PathAnimation_1").GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0, 96, 0);
				StartCoroutine (MoveLevelContent (new Vector3 (0f, 0f, 0f), obj, transform.FindChild ("PathAnimation_1")));
				break;
			case 1:
				transform.FindChild ("PathAnimation_2").GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0, 106, 0);
				StartCoroutine (MoveLevelContent (new Vector3 (0f, -500f, 0f), obj, transform.FindChild ("PathAnimation_2")));
				break;
			case 2:
				transform.FindChild ("PathAnimation_3").GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-10, 70, 0);
				StartCoroutine (MoveLevelContent (new Vector3 (0f, -1150f, 0f), obj, transform.FindChild ("PathAnimation_3")));
				break;
			case 3:
				transform.FindChild ("PathAnimation_4").GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0, 70, 0);
				StartCoroutine (MoveLevelContent (new Vector3 (0f, -2100f, 0f), obj, transform.FindChild ("PathAnimation_4")));
				break;
			case 4:
				transform.FindChild ("PathAnimation_5").GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-40, 50, 0);
				StartCoroutine (MoveLevelContent (new Vector3 (0f, -2600f, 0f), obj, transform.FindChild ("PathAnimation_5")));
				break;
			case 5:
				if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.IPAD)
				{
					StartCoroutine (MoveLevelContent (new Vector3 (0f, -3260f, 0f), obj, transform.FindChild ("PathAnimation_6")));
				}
				if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.IPHONE4)
				{
					StartCoroutine (MoveLevelContent (new Vector3 (0f, -3350, 0f), obj, transform.FindChild ("PathAnimation_6")));
				}
				else if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.IPHONE5)
				{
					// On IPHONE5 the first child of PathAnimation_6 is removed before the reveal,
					// so that dot never appears. The container is moved and the map slides to
					// -3438.
					Destroy (transform.FindChild ("PathAnimation_6").GetChild (0).gameObject);
					transform.FindChild ("PathAnimation_6").GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0, -83, 0);
					StartCoroutine (MoveLevelContent (new Vector3 (0f, -3438f, 0f), obj, transform.FindChild ("PathAnimation_6")));
				}
				if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.ANDROID)
				{
					StartCoroutine (MoveLevelContent (new Vector3 (0f, -3260, 0f), obj, transform.FindChild ("PathAnimation_6")));
				}
				break;
			}
		} else {
			switch (levelNumber) {
			case 0:
				StartCoroutine (MoveLevelContent (new Vector3 (0f, 0f, 0f), obj, transform.FindChild ("PathAnimation_1")));
				break;
			case 1:
				StartCoroutine (MoveLevelContent (new Vector3 (0f, -500f, 0f), obj, transform.FindChild ("PathAnimation_2")));
				break;
			case 2:
				StartCoroutine (MoveLevelContent (new Vector3 (0f, -1150f, 0f), obj, transform.FindChild ("PathAnimation_3")));
				break;
			case 3:
				StartCoroutine (MoveLevelContent (new Vector3 (0f, -2100f, 0f), obj, transform.FindChild ("PathAnimation_4")));
				break;
			case 4:
				StartCoroutine (MoveLevelContent (new Vector3 (0f, -2600f, 0f), obj, transform.FindChild ("PathAnimation_5")));
				break;
			// For the last map case the offset depends on the aspect ratio: IPAD, ANDROID and
			// ANDROID2 use -3260, IPHONE4 uses -3350 and IPHONE5 uses -3438.
			case 5:
				if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.IPAD)
				{
					StartCoroutine (MoveLevelContent (new Vector3 (0f, -3260f, 0f), obj, transform.FindChild ("PathAnimation_6")));
				}
				if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.IPHONE4)
				{
					StartCoroutine (MoveLevelContent (new Vector3 (0f, -3350, 0f), obj, transform.FindChild ("PathAnimation_6")));
				}
				else if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.IPHONE5)
				{					
					StartCoroutine (MoveLevelContent (new Vector3 (0f, -3438f, 0f), obj, transform.FindChild ("PathAnimation_6")));
				}
				if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.ANDROID)
				{
					StartCoroutine (MoveLevelContent (new Vector3 (0f, -3260, 0f), obj, transform.FindChild ("PathAnimation_6")));
				}
				if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.ANDROID2)
				{
					StartCoroutine (MoveLevelContent (new Vector3 (0f, -3260, 0f), obj, transform.FindChild ("PathAnimation_6")));
				}
				break;
			}
		}
	}

	/// <summary>
	/// Each frame the content moves from where it is now toward targetPos by the fraction
	/// time/totalTime. Because the start is read again each frame, the motion eases out over about
	/// one second. For example, at time 0.5 it covers half of the remaining distance.
	/// </summary>
	IEnumerator MoveLevelContent (Vector3 targetPos, GameObject obj, Transform path) {
		float time = 0.0f;
		float totalTime = 1f;

		while (time < totalTime) {
			time += Time.deltaTime;
			Vector3 currentPos = obj.GetComponent<RectTransform> ().anchoredPosition3D;
			// Vector3.Lerp clamps t to between 0 and 1. On the frame where time reaches 1, the
			// content lands exactly on targetPos.
			obj.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.Lerp(currentPos, targetPos, time / totalTime);
			yield return true;
		}
		
		// path is null when FindChild found no such child. The dot reveal is then skipped, but the
		// level image still appears.
		if (path != null) {
			path.gameObject.SetActive (true);
			for (int childIndex = 0; childIndex < path.childCount; childIndex++) {
				path.GetChild (childIndex).gameObject.SetActive (true);
				// The children appear one at a time, 0.2 seconds apart. Five dots take one second.
				yield return new WaitForSeconds (0.2f);
			}
		}
		
		levelImage.gameObject.SetActive (true);
		glowImage.gameObject.SetActive (true);

		// For level 6, IPHONE4 and IPHONE5 use fixed positions, while the other listed ratios use
		// the positions from the story data. An aspect ratio not listed leaves the images where
		// they were.
		if (storyURLData.LevelNumber == 6) {
			if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.IPAD)
			{
				levelImage.GetComponent<RectTransform> ().anchoredPosition3D = storyURLData.ImgeLevelPosition;
				glowImage.GetComponent<RectTransform> ().anchoredPosition3D = storyURLData.ImageGlowPosition;
			}
			else if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.IPHONE4)
			{
				levelImage.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (305, 966, 0f);
				glowImage.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (305, 966, 0f);
			}
			else if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.IPHONE5)
			{
				levelImage.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (314, 877, 0f);
				glowImage.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (314, 877, 0f);
			}
			else if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.ANDROID)
			{
				levelImage.GetComponent<RectTransform> ().anchoredPosition3D = storyURLData.ImgeLevelPosition;
				glowImage.GetComponent<RectTransform> ().anchoredPosition3D = storyURLData.ImageGlowPosition;
			}
			else if (Utility.sharedInstance.FindTheAspectRatio () == EAspectRatio.ANDROID2)
			{
				levelImage.GetComponent<RectTransform> ().anchoredPosition3D = storyURLData.ImgeLevelPosition;
				glowImage.GetComponent<RectTransform> ().anchoredPosition3D = storyURLData.ImageGlowPosition;
			}
		} else {
			levelImage.GetComponent<RectTransform> ().anchoredPosition3D = storyURLData.ImgeLevelPosition;
			glowImage.GetComponent<RectTransform> ().anchoredPosition3D = storyURLData.ImageGlowPosition;
		}

		// Levels 6 and 2 turn the level image into a Mask shape. Its child "Image" shows the level
		// sprite clipped to that shape. The sprite path ends with the level number, such as
		// "Sprites/StoryLevelImages/2".
		if(storyURLData.LevelNumber == 6) {
			
			levelImage.sprite = Resources.Load <Sprite> ("Sprites/StoryLevelImages/Mask_pond");
			levelImage.gameObject.AddComponent<Mask> ();
			levelImage.transform.FindChild ("Image").GetComponent<Image> ().sprite = Resources.Load <Sprite> ("Sprites/StoryLevelImages/" + storyURLData.LevelNumber);
			levelImage.transform.FindChild ("Image").gameObject.SetActive (true);
			levelImage.transform.FindChild ("Image").GetComponent<Image> ().SetNativeSize ();
			levelImage.SetNativeSize ();
			glowImage.SetNativeSize ();
			// Each branch enables the button again. This ends the wait that DisplayStory started
			// on the last page.
			transform.GetComponent<Button> ().interactable = true;
		} else if (storyURLData.LevelNumber == 2) {
			
			levelImage.sprite = Resources.Load <Sprite> ("Sprites/StoryLevelImages/Mask_sed");
			levelImage.gameObject.AddComponent<Mask> ();
			levelImage.transform.FindChild ("Image").GetComponent<Image> ().sprite = Resources.Load <Sprite> ("Sprites/StoryLevelImages/" + storyURLData.LevelNumber);
			levelImage.transform.FindChild ("Image").gameObject.SetActive (true);
			levelImage.transform.FindChild ("Image").GetComponent<Image> ().SetNativeSize ();
			levelImage.SetNativeSize ();
			glowImage.SetNativeSize ();
			transform.GetComponent<Button> ().interactable = true;
		} else {
			// Other levels load the sprite directly, without a mask. Level 4 loads
			// "Sprites/StoryLevelImages/4".
			levelImage.sprite = Resources.Load <Sprite> ("Sprites/StoryLevelImages/" + storyURLData.LevelNumber);
			levelImage.SetNativeSize ();
			glowImage.SetNativeSize ();
			transform.GetComponent<Button> ().interactable = true;
		}
	}

	public void TextAnimationCompleted () {
		PopUpInfo popUpInfo = new PopUpInfo ();
		// The popup text is the current HOG level type followed by " Completed". Yes goes to
		// YesDelegate and home goes back to the hub.
		popUpInfo.description = SessionData.CURRENT_HOG_LEVEL_TYPE + " Completed";
		popUpInfo.type = PopUpType.REWARDS;
		popUpInfo.yesDelegate = YesDelegate;
		popUpInfo.homeDelegate = HomeDelegate_GameComplete;
		Utility.sharedInstance.CreatePopUp (popUpInfo, transform.root);
	}

	public void HomeDelegate_GameComplete ()  {

		YesDelegate_Back ();
	}

	/// <summary>
	/// Destroy is deferred, so the lines after it can still reach transform.root. The HOG_Handler
	/// on camille stops its timer and then completes with 7.
	/// </summary>
	public void YesDelegate () {
		Destroy (gameObject);
		transform.root.FindChild("camille").GetComponent<HOG_Handler>().DestroyTimer();
		transform.root.FindChild ("camille").GetComponent<HOG_Handler> ().OnGameComplete (7);
	}

	/// <summary>
	/// Opens a confirmation popup. Yes loads the hub scene. No stops the camille timer and
	/// completes with 6.
	/// </summary>
	public void OnClickBack () {

		PopUpInfo popUpInfo = new PopUpInfo ();
		popUpInfo.description = Const.BACK_HOME;
		popUpInfo.yesDelegate = YesDelegate_Back;
		popUpInfo.noDelegate = NoDelegate_Back;
		popUpInfo.type = PopUpType.CONFIRMATION;
		Utility.sharedInstance.CreatePopUp (popUpInfo, transform.root);

	}

	public void YesDelegate_Back () {
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f);
		// The mini-game info is cleared before the HUB scene starts loading asynchronously. The
		// item is then removed.
		SessionData.CHARACTER_MINIGAME_INFO = null;
		MySceneManager.sharedInstance.LoadsceneAsync (ESCENES.HUB);
		Destroy (gameObject);
	}

	public void NoDelegate_Back () {

		transform.root.FindChild("camille").GetComponent<HOG_Handler>().DestroyTimer();
		transform.root.FindChild ("camille").GetComponent<HOG_Handler> ().OnGameComplete (6);
		Destroy (gameObject);
	}

}

/// <summary>
/// Placement of one character image on a page: sprite name under Sprites/StoryCharacters, anchors,
/// position and scale.
/// </summary>
[Serializable]
public class StoryCharacterData {


	public string Name;
	public Vector2 AnchorMinPosition = new Vector2 ();
	public Vector2 AnchorMaxPosition = new Vector2 ();
	public Vector3 Position = new Vector3 ();
	public Vector3 Scale = new Vector3 ();

}


/// <summary>
/// One story page. StoryLevel is its one-based place in the sequence, and the bubble fields are
/// copied onto the bubble's RectTransform.
/// </summary>
[Serializable]
public class StoryInfo {

	public int StoryLevel;
	public string Description;

	public List<StoryCharacterData> Characters = new List<StoryCharacterData> ();

	public Vector3 BubbleImagePosition = new Vector3 ();
	public Vector3 BubbleImageScale = new Vector3 ();
	public Quaternion BubbleImageRotation = new Quaternion ();
	public Vector2 BubbleanchorMin = new Vector2 ();
	public Vector2 BubbleanchorMax = new Vector2 ();
	public Vector2 Bubblepivot = new Vector2 ();

}

/// <summary>
/// One story. LevelNumber chooses the map animation, the level sprite and what the last tap does.
/// The two positions place the level and glow images.
/// </summary>
[Serializable]
public class StoryURLData {

	public int LevelNumber;
	public string GameUrl;
	public List<StoryInfo> StoryInfo = new List<StoryInfo> ();

	public Vector3 ImageGlowPosition = new Vector3 ();
	public Vector3 ImgeLevelPosition = new Vector3 ();

}

/// <summary>
/// Top-level container for a list of stories, with a timestamp and the completed level number.
/// </summary>
[Serializable]
public class Story_URLInfo {

	public int timestamp;
	public int CompletedLevelNumber;
	public List<StoryURLData> StoryURLData = new List<StoryURLData> ();
}
