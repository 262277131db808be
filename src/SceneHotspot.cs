/*
 * Sets up a hub hotspot's lock and sign glow from PlayerPrefs and handles its taps. For three
 * characters, a collections key of 1 means unlocked; otherwise the lock button shows, and tapping
 * offers an acorn purchase that sets the key and deducts the cost. An unlocked sign glows until
 * the hotspot is tapped, which stores 1 in its glow key. A tap either records the character and
 * tutorial in SessionData and loads the target scene, opens the bios panel in place, or loads the
 * minigame, saving hub scroll positions before leaving.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SceneHotspot : MonoBehaviour
{

	/// <summary>
	/// NONE stops OnClickHotSpot from loading any scene.
	/// </summary>
	public ESCENES sceneToNavigate;
	public ECHARACTER_TYPES selectedCharacter;
	public TUTORIAL_TYPE currentTutorial;
	public GameObject lockButton;
	/// <summary>
	/// Acorns needed for the unlock and deducted when it is confirmed.
	/// </summary>
	public int acornCost;

	/// <summary>
	/// Blocks the scene load in OnClickHotSpot; YesDelegate_OnClickLock clears it for the rest of
	/// the session.
	/// </summary>
	private bool isLocked;
	private GameObject biosPanel;

	void Start ()
	{
		// A PopUpCanvas object with a Panel_Bios child must exist when Start runs.
		biosPanel = GameObject.Find ("PopUpCanvas").transform.FindChild ("Panel_Bios").gameObject;
		if (selectedCharacter == ECHARACTER_TYPES.EMERSON) {
			// A missing key or any value other than 1 counts as locked: the glow is hidden and the
			// lock shown.
			if (!PlayerPrefs.HasKey (Const.PP_COLLECTIONS_EMERSON) || PlayerPrefs.GetInt (Const.PP_COLLECTIONS_EMERSON) != 1) {
				GameObject.Find ("Canvas/Layer2/Content/3/SignStage/hub_sign_glow_board").SetActive (false);
				lockButton.SetActive (true);
				isLocked = true;
			} else if (PlayerPrefs.GetInt (Const.PP_COLLECTIONS_EMERSON) == 1) {
				GameObject.Find ("Canvas/Layer2/Content/3/SignStage/hub_sign_glow_board").SetActive (false);
				lockButton.SetActive (false);
				isLocked = false;
				// Unlocked: the glow shows only while the glow key is not yet 1.
				if (!PlayerPrefs.HasKey (Const.PP_HUB_GLOW_EMERSON) || PlayerPrefs.GetInt (Const.PP_HUB_GLOW_EMERSON) != 1) {
					GameObject.Find ("Canvas/Layer2/Content/3/SignStage/hub_sign_glow_board").SetActive (true);
				}
			}
		} else if (selectedCharacter == ECHARACTER_TYPES.KENDALL) {
			if (!PlayerPrefs.HasKey (Const.PP_COLLECTIONS_KENDALL) || PlayerPrefs.GetInt (Const.PP_COLLECTIONS_KENDALL) != 1) {
				GameObject.Find ("Canvas/Layer2/Content/4/SignShed/hub_sign_glow_board").SetActive (false);
				lockButton.SetActive (true);
				isLocked = true;
			} else if (PlayerPrefs.GetInt (Const.PP_COLLECTIONS_KENDALL) == 1) {
				GameObject.Find ("Canvas/Layer2/Content/4/SignShed/hub_sign_glow_board").SetActive (false);
				lockButton.SetActive (false);
				isLocked = false;
				if (!PlayerPrefs.HasKey (Const.PP_HUB_GLOW_KENDALL) || PlayerPrefs.GetInt (Const.PP_HUB_GLOW_KENDALL) != 1) {
					GameObject.Find ("Canvas/Layer2/Content/4/SignShed/hub_sign_glow_board").SetActive (true);
				}
			}
		} else if (selectedCharacter == ECHARACTER_TYPES.WILLA) {
			if (!PlayerPrefs.HasKey (Const.PP_COLLECTIONS_WILLA) || PlayerPrefs.GetInt (Const.PP_COLLECTIONS_WILLA) != 1) {
				GameObject.Find ("Canvas/Layer2/Content/7/SignHutch/hub_sign_glow_board").SetActive (false);
				lockButton.SetActive (true);
				isLocked = true;
			} else if (PlayerPrefs.GetInt (Const.PP_COLLECTIONS_WILLA) == 1) {
				GameObject.Find ("Canvas/Layer2/Content/7/SignHutch/hub_sign_glow_board").SetActive (false);
				lockButton.SetActive (false);
				isLocked = false;
				if (!PlayerPrefs.HasKey (Const.PP_HUB_GLOW_WILLA) || PlayerPrefs.GetInt (Const.PP_HUB_GLOW_WILLA) != 1) {
					GameObject.Find ("Canvas/Layer2/Content/7/SignHutch/hub_sign_glow_board").SetActive (true);
				}
			}
		} else {
			// Characters other than these three are never locked.
			isLocked = false;
		}
	}

	/// <summary>
	/// Turns all three sign glows on, then off again for each character still locked; unlike Start
	/// it does not check the glow keys.
	/// </summary>
	public void Init(){
		GameObject.Find ("Canvas/Layer2/Content/4/SignShed/hub_sign_glow_board").SetActive (true);
		GameObject.Find ("Canvas/Layer2/Content/3/SignStage/hub_sign_glow_board").SetActive (true);
		GameObject.Find ("Canvas/Layer2/Content/7/SignHutch/hub_sign_glow_board").SetActive (true);
		if (!PlayerPrefs.HasKey (Const.PP_COLLECTIONS_WILLA) || PlayerPrefs.GetInt (Const.PP_COLLECTIONS_WILLA) != 1) {
			GameObject.Find ("Canvas/Layer2/Content/7/SignHutch/hub_sign_glow_board").SetActive (false);
		}

		if (!PlayerPrefs.HasKey (Const.PP_COLLECTIONS_EMERSON) || PlayerPrefs.GetInt (Const.PP_COLLECTIONS_EMERSON) != 1) {
			GameObject.Find ("Canvas/Layer2/Content/3/SignStage/hub_sign_glow_board").SetActive (false);
		}

		if (!PlayerPrefs.HasKey (Const.PP_COLLECTIONS_KENDALL) || PlayerPrefs.GetInt (Const.PP_COLLECTIONS_KENDALL) != 1) {
			GameObject.Find ("Canvas/Layer2/Content/4/SignShed/hub_sign_glow_board").SetActive (false);
		}
	}

	public void OnClickHotSpot ()
	{
		// Only COLLECTIONS and BIOS have their own handling; TEAPARTY, HOG and any other scene go
		// straight to the shared load below.
		switch (sceneToNavigate) {
		case ESCENES.COLLECTIONS:
			SoundManager.Instance.PlayClip ("Sounds/Tap");
			if (selectedCharacter == ECHARACTER_TYPES.KENDALL) {
				// GetInt returns 0 for a missing key, so a character that was never unlocked goes
				// to OnClickLock; isLocked is still true then, so the load below is skipped.
				if (PlayerPrefs.GetInt (Const.PP_COLLECTIONS_KENDALL) == 1) {
					PlayerPrefs.SetInt (Const.PP_HUB_GLOW_KENDALL, 1);
					SessionData.CURRENT_CHARACTER = selectedCharacter;
					SessionData.CURRENT_TUTORIAL = currentTutorial;
				} else {
					OnClickLock ();
				}
			} else if (selectedCharacter == ECHARACTER_TYPES.EMERSON) {
				if (PlayerPrefs.GetInt (Const.PP_COLLECTIONS_EMERSON) == 1) {
					PlayerPrefs.SetInt (Const.PP_HUB_GLOW_EMERSON, 1);
					SessionData.CURRENT_CHARACTER = selectedCharacter;
					SessionData.CURRENT_TUTORIAL = currentTutorial;

				} else {
					OnClickLock ();
				}
			} else if (selectedCharacter == ECHARACTER_TYPES.WILLA) {
				if (PlayerPrefs.GetInt (Const.PP_COLLECTIONS_WILLA) == 1) {
					PlayerPrefs.SetInt (Const.PP_HUB_GLOW_WILLA, 1);
					SessionData.CURRENT_CHARACTER = selectedCharacter;
					SessionData.CURRENT_TUTORIAL = currentTutorial;

				} else {
					OnClickLock ();
				}
			} else if (selectedCharacter == ECHARACTER_TYPES.ASHLYNN) {
				// Characters that are always available only record the visit and the selection.
				PlayerPrefs.SetInt (Const.PP_HUB_GLOW_ASHLYNN, 1);
				SessionData.CURRENT_CHARACTER = selectedCharacter;
				SessionData.CURRENT_TUTORIAL = currentTutorial;
			} else if (selectedCharacter == ECHARACTER_TYPES.CAMILLE) {
				PlayerPrefs.SetInt (Const.PP_HUB_GLOW_CAMILLE, 1);
				SessionData.CURRENT_CHARACTER = selectedCharacter;
				SessionData.CURRENT_TUTORIAL = currentTutorial;
			} else {
				SessionData.CURRENT_CHARACTER = selectedCharacter;
				SessionData.CURRENT_TUTORIAL = currentTutorial;
			}
			
			break;

		case ESCENES.BIOS:
			// Ignored while the garden is open; the return skips the shared load, since bios opens
			// as a panel in the current scene.
			if (!DailyActivityManager.isGardenOpen) {
				Analytics.Instance.AddEnterEvent ("s_bios");
				Analytics.Instance.AddExitEvent (ESCENES.HUB.ToString ().ToLower (), "bios", "s_" + ESCENES.HUB.ToString ().ToLower ());
				SoundManager.Instance.PlayClip ("Sounds/Bios/bios_opening");
				HUDManager.isBiosOpen = true;
				biosPanel.SetActive (true);

				// Swaps in the bios music only when an object named "Audio: HubMusic" exists.
				if (GameObject.Find ("Audio: HubMusic") != null) {
					Debug.Log ("Found...");
					Destroy (GameObject.Find ("Audio: HubMusic"));
					SoundManager.Instance.PlayMusic ("Sounds/Bios/bios_music", 1, true);
				}

			}
			return;
		case ESCENES.TEAPARTY:
			break;
		case ESCENES.HOG:
			break;
		}
		if (sceneToNavigate != ESCENES.NONE && !isLocked) {
			MySceneManager.sharedInstance.LoadsceneAsync (sceneToNavigate);
			// Saves layer positions so ParallaxHub restores the same scroll when the hub starts
			// again.
			transform.root.FindChild ("Layer2").GetComponent<ParallaxHub> ().SaveHubData ();
		}
	}

	public void OnClickMinigame ()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap");

		// Positions are saved only when the current level is the hub.
		if (sceneToNavigate != ESCENES.NONE && MySceneManager.sharedInstance.GetCurrentLevel () == ESCENES.HUB) {
			GameObject.Find ("Layer2").GetComponent<ParallaxHub> ().SaveHubData ();
		}
		switch (selectedCharacter) {
		case ECHARACTER_TYPES.ASHLYNN:
			PlayerPrefs.SetInt (Const.PP_HUB_GLOW_ASHLYNN, 1);
			SessionData.CURRENT_CHARACTER = selectedCharacter;
			MySceneManager.sharedInstance.LoadsceneAsync (ESCENES.MINIGAME);
			break;
		case ECHARACTER_TYPES.CAMILLE:
			PlayerPrefs.SetInt (Const.PP_HUB_GLOW_CAMILLE, 1);
			SessionData.CURRENT_CHARACTER = selectedCharacter;
			MySceneManager.sharedInstance.LoadsceneAsync (ESCENES.MINIGAME);
			break;
		case ECHARACTER_TYPES.WILLA:
		// These three characters share a coming-soon popup and load nothing.
		case ECHARACTER_TYPES.KENDALL:
		case ECHARACTER_TYPES.EMERSON:
			PopUpInfo popInfo = new PopUpInfo ();
			popInfo.type = PopUpType.INFORMATION;
			popInfo.description = Const.COMING_SOON;
			Utility.sharedInstance.CreatePopUp (popInfo, transform.root);
			break;
		}
	}

	public void OnClickLock(){
		// For example, with 150 acorns and a cost of 100 the purchase confirmation appears; with
		// 50 acorns only an information popup shows the cost, with no yes action.
		if (GameEconomyManager.availableAcorns >= acornCost) {
			PopUpInfo popInfo = new PopUpInfo ();
			popInfo.type = PopUpType.PURCHASE_CONFIRMATION;
			popInfo.yesDelegate = YesDelegate_OnClickLock;
			popInfo.isAcornCurrency = true;
			popInfo.imagePath = "Sprites/Hub/" + selectedCharacter.ToString ().ToLower ();
			popInfo.description = "Unlock for";
			popInfo.acornsText = acornCost.ToString () + "?";
			Utility.sharedInstance.CreatePopUp (popInfo, GameObject.Find ("PopUpCanvas").transform);
		} else {
			PopUpInfo popInfo = new PopUpInfo ();
			popInfo.type = PopUpType.PURCHASE_INFORMATION;
			popInfo.isAcornCurrency = true;
			popInfo.imagePath = "Sprites/Hub/" + selectedCharacter.ToString ().ToLower ();
			popInfo.description = "You need";
			popInfo.acornsText = acornCost.ToString ();
			Utility.sharedInstance.CreatePopUp (popInfo, GameObject.Find ("PopUpCanvas").transform);
		}
	}

	/// <summary>
	/// Runs when the purchase is confirmed. It unlocks at once for this session through isLocked,
	/// turns the sign glow on, stores the collections key, then deducts acornCost.
	/// </summary>
	public void YesDelegate_OnClickLock(){
		lockButton.SetActive (false);
		isLocked = false;
		if (selectedCharacter == ECHARACTER_TYPES.EMERSON) {
			GameObject.Find ("Canvas/Layer2/Content/3/SignStage/hub_sign_glow_board").SetActive (true);
			PlayerPrefs.SetInt (Const.PP_COLLECTIONS_EMERSON, 1);
		} else if (selectedCharacter == ECHARACTER_TYPES.KENDALL) {
			GameObject.Find ("Canvas/Layer2/Content/4/SignShed/hub_sign_glow_board").SetActive (true);
			PlayerPrefs.SetInt (Const.PP_COLLECTIONS_KENDALL, 1);
		} else if (selectedCharacter == ECHARACTER_TYPES.WILLA) {
			GameObject.Find ("Canvas/Layer2/Content/7/SignHutch/hub_sign_glow_board").SetActive (true);
			PlayerPrefs.SetInt (Const.PP_COLLECTIONS_WILLA, 1);
		}

		GameEconomyManager.RemoveAcorns (acornCost);
	}
}
