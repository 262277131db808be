/*
 * Runs the launch screen. On Start it finds the board, name plate, play, store and privacy objects
 * and hides the play and store buttons. It builds a list of directory and file pairs, and a
 * coroutine copies any of them that are missing from persistent storage out of streaming assets.
 * It also seeds and applies the sound and music preferences, then drops the name plate in with a
 * bounce tween whose completion callback, WobbleAnimation, shows the buttons and sets
 * isLoadingDone. Until that flag is set, Escape is ignored; after it, Escape closes the privacy
 * panel if it is open and otherwise asks to quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using UnityEngine.Events;

public class GameLauncher : MonoBehaviour
{
	/// <summary>
	/// Ordered directory and file pairs read by the copy coroutine; filled once in Start before the
	/// coroutine starts.
	/// </summary>
	private List<FilesToCopy> fileNames;
	private GameObject boardPanel;
	private GameObject namePlate;
	private GameObject playButton;
	private GameObject storeButton;
	private GameObject privacyPolicy;

	/// <summary>
	/// Set only when the intro tween completes; it gates the Escape handling in Update.
	/// </summary>
	private bool isLoadingDone;
	/// <summary>
	/// Tracks whether the privacy panel is showing, so Escape closes it instead of raising the quit
	/// confirmation.
	/// </summary>
	private bool isPrivacyOpen;

	void Start ()
	{
		isLoadingDone = false;

		SoundManager.Instance.PlayMusic("Sounds/music_intro_sting", 1, false);

		boardPanel = transform.parent.FindChild ("Panel_Board").gameObject;
		namePlate = boardPanel.transform.FindChild ("NamePlate").gameObject;
		playButton = boardPanel.transform.FindChild ("Image_Play").gameObject;
		storeButton = transform.parent.FindChild ("Image_Store").gameObject;
		privacyPolicy = transform.root.FindChild("PrivacyPolicy").gameObject;
		// Both buttons stay hidden until EnableButtons runs from the tween callback.
		storeButton.SetActive (false);
		playButton.SetActive (false);



		// The list has to be complete before StartCoroutine, because the coroutine runs straight
		// away up to its first yield and reads fileNames.Count as it loops.
		fileNames = new List<FilesToCopy> ();
		AddItemToList ("Videos", Const.VIDEO_ASHLYNN);
		AddItemToList ("Videos", Const.VIDEO_CAMILLE);
		AddItemToList ("CharacterSection", "CharacterBios.JSON");
		AddItemToList ("MiniGame", "CharactersMiniGameInfo.JSON");
		AddItemToList ("HiddenObjectGame", "HOG_URL.JSON");
		AddItemToList ("Story", "TeaParty_Story.JSON");
		AddItemToList ("Story", "HOG_Story.JSON");
		AddItemToList ("TeaParty", "TP_ChallengeData.JSON");
		// File names are built from lower-cased enum names, so an enum value named ASHLYNN gives
		// "ashlynnCollections.JSON".
		AddItemToList ("Collections", ECHARACTER_TYPES.ASHLYNN.ToString ().ToLower () + "Collections.JSON");
		AddItemToList ("Collections", ECHARACTER_TYPES.CAMILLE.ToString ().ToLower () + "Collections.JSON");
		AddItemToList ("Collections", ECHARACTER_TYPES.WILLA.ToString ().ToLower () + "Collections.JSON");
		AddItemToList ("Collections", ECHARACTER_TYPES.EMERSON.ToString ().ToLower () + "Collections.JSON");
		AddItemToList ("Collections", ECHARACTER_TYPES.KENDALL.ToString ().ToLower () + "Collections.JSON");
		AddItemToList ("Collectibles", COLLECTION_TYPE.CHARACTERS.ToString ().ToLower () + "CollectibleData.JSON");
		AddItemToList ("Collectibles", COLLECTION_TYPE.DRESSUP.ToString ().ToLower () + "CollectibleData.JSON");
		AddItemToList ("Collectibles", COLLECTION_TYPE.PETS.ToString ().ToLower () + "CollectibleData.JSON");
		AddItemToList ("Collectibles", COLLECTION_TYPE.PLANTS.ToString ().ToLower () + "CollectibleData.JSON");
		AddItemToList ("Collectibles", COLLECTION_TYPE.ACCESSORIES.ToString ().ToLower () + "CollectibleData.JSON");
		AddItemToList ("Tutorial", TUTORIAL_TYPE.HUB.ToString ().ToLower () + ".JSON");
		AddItemToList ("DailyActivities", "DailyActivities.JSON");
		AddItemToList ("DailyActivities", "Vegetable.JSON");
		AddItemToList ("Store", "StoreItems.JSON");

		// Adds four files for each level number from 1 to 6, 24 in all, from "HOG_Hard_1.JSON"
		// through "HOG_Story_6.JSON".
		for (int i = 1; i <= 6; i++) {
			AddItemToList ("HiddenObjectGame", "HOG_Hard_" + i + ".JSON");
			AddItemToList ("HiddenObjectGame", "HOG_Medium_" + i + ".JSON");
			AddItemToList ("HiddenObjectGame", "HOG_Easy_" + i + ".JSON");
			AddItemToList ("HiddenObjectGame", "HOG_Story_" + i + ".JSON");
		}

		// Runs synchronously until its first yield, so files that already exist are passed over
		// before Start continues.
		StartCoroutine (CopyFilesFromStreamingToPersistant ());

//		Check for audio/music data
		GetAudioPreferences();
		// Runs after GetAudioPreferences, so both keys exist by now.
		SetAudioPreferences ();

		// The "oncomplete" entry names WobbleAnimation on this object as a string, so renaming
		// that method silently breaks the callback and the buttons never appear.
		iTween.MoveFrom (namePlate, iTween.Hash ("y", 4, "easetype", iTween.EaseType.easeOutBounce, "time", 1.4f, "oncompletetarget", this.gameObject, "oncomplete", "WobbleAnimation"));

		MySceneManager.sharedInstance.SetLaunchScene ();
		Analytics.Instance.AddEnterEvent ("s_launch");
	}

	private void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && isLoadingDone) {
			if (isPrivacyOpen) {
				OnClickClosePrivacy();
			} else {
				PopUpInfo popInfo = new PopUpInfo ();
				popInfo.type = PopUpType.CONFIRMATION;
				popInfo.description = Const.QUIT_APP;
				popInfo.yesDelegate = YesDelegate_OnQuitGame;
				Utility.sharedInstance.CreatePopUp (popInfo, transform.root);
			}
		}
	}

	public void YesDelegate_OnQuitGame ()
	{
		Debug.Log ("Quit");
		Application.Quit ();
	}

	/// <summary>
	/// Reached through the tween's oncomplete message; the punch rotation uses a ping-pong loop, so
	/// the wobble keeps repeating.
	/// </summary>
	public void WobbleAnimation(){
		EnableButtons ();
		iTween.PunchRotation (namePlate, iTween.Hash ("z", 0.8f, "easetype", iTween.EaseType.easeOutBounce, "time", 3, "loopType", iTween.LoopType.pingPong, "oncompletetarget", this.gameObject));
		isLoadingDone = true;
	}


	/// <summary>
	/// Writes 1 for each missing key, so a first launch starts with sound and music on; stored
	/// values, including 0, are left as they are.
	/// </summary>
	private void GetAudioPreferences() {
		if (!PlayerPrefs.HasKey(Const.PP_SOUND)) {
			PlayerPrefs.SetInt (Const.PP_SOUND, 1);
		}
		if(!PlayerPrefs.HasKey(Const.PP_MUSIC)) {
			PlayerPrefs.SetInt (Const.PP_MUSIC, 1);
		}
	}

	private void SetAudioPreferences(){
		// Only a stored 0 mutes; any other value unmutes.
		if (PlayerPrefs.GetInt (Const.PP_SOUND) == 0) {
			SoundManager.Instance.Mute ();
		} else {
			SoundManager.Instance.UnMute ();
		}

		if (PlayerPrefs.GetInt (Const.PP_MUSIC) == 0) {
			SoundManager.Instance.MuteMusic ();
		} else {
			SoundManager.Instance.UnMuteMusic ();
		}
	}

	void EnableButtons ()
	{
		playButton.SetActive (true);
		storeButton.SetActive (true);
	}

	public void LoadHUB ()
	{
		MySceneManager.sharedInstance.LoadsceneAsync (ESCENES.HUB);
	}

	/// <summary>
	/// For each entry it creates the target directory if needed. Only for files not already in
	/// persistent data does it load the source through WWW, wait, and write the bytes. A file that
	/// was copied once is never overwritten, so changed bundled data reaches only files that are
	/// missing.
	/// </summary>
	IEnumerator CopyFilesFromStreamingToPersistant ()
	{
		string fromPath = Application.streamingAssetsPath + "/";
		string toPath = Application.persistentDataPath + "/";
		for (int i = 0; i < fileNames.Count; i++) {
			if (!System.IO.Directory.Exists (fileNames [i].Directory)) {
				System.IO.Directory.CreateDirectory (toPath + fileNames [i].Directory);
			}
			if (!System.IO.File.Exists (toPath + fileNames [i].Directory + "/" + fileNames [i].File)) {
				WWW wStream = new WWW (new Uri (fromPath + fileNames [i].Directory + "/" + fileNames [i].File).ToString ());
				yield return wStream;
				// Keeps polling after the first yield until the request reports isDone.
				while (!wStream.isDone) {
					yield return null;
				}
				// A failed read writes nothing, so the next launch copies the file again.
				if (string.IsNullOrEmpty (wStream.error)) {
					System.IO.File.WriteAllBytes (toPath + fileNames [i].Directory + "/" + fileNames [i].File, wStream.bytes);
				}
				wStream.Dispose ();
			}
		}
	}

	void AddItemToList (string _dir, string _file)
	{
		FilesToCopy file = new FilesToCopy ();
		file.Directory = _dir;
		file.File = _file;
		fileNames.Add (file);
	}

	public void OnIntroAnimComplete(){
		boardPanel.SetActive (true);
		// Switches from the one-shot intro sting to the looping hub track.
		SoundManager.Instance.PlayMusic ("Sounds/HubMusic", 1, true);
	}

	public void OnClickStore() {
		MySceneManager.sharedInstance.LoadsceneAsync (ESCENES.STORE);
	}

	public void OnClickPrivacyPolicy() {
		isPrivacyOpen = true;
		privacyPolicy.SetActive(true);
		// The store button is hidden while the policy shows and comes back in OnClickClosePrivacy.
		storeButton.SetActive(false);
	}

	public void OnClickClosePrivacy() {
		isPrivacyOpen = false;
		privacyPolicy.SetActive(false);
		storeButton.SetActive(true);
	}
}
