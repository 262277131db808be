using System.IO;
using UnityEngine;

/// <summary>
/// Root of the mini-game scene: runs the current character's mini-game (ashlynn's tea party or camille's
/// hidden-object game) and keeps its story progress, read from and saved to
/// MiniGame/CharactersMiniGameInfo.JSON through SessionData.CHARACTER_MINIGAME_INFO.
/// </summary>
public class MiniGameManager : MonoBehaviour
{
	void Awake ()
	{
		transform.FindChild ("ashlynn").gameObject.SetActive (SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.ASHLYNN);
		transform.FindChild ("camille").gameObject.SetActive (SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.CAMILLE);
		// Each visit takes the entry of the character that is playing, whatever an earlier visit left.
		SessionData.CHARACTER_MINIGAME_INFO = null;
		LoadMiniGameInfo ();
	}

	/// <summary>Loads the current character's entry unless a scene has it already.</summary>
	void LoadMiniGameInfo ()
	{
		if (SessionData.CHARACTER_MINIGAME_INFO == null) {
			CharactersURLMiniGameInfo allInfo = JsonUtility.FromJson<CharactersURLMiniGameInfo> (File.ReadAllText (Const.CHARACTER_MINIGAME_JSON_PATH));
			SessionData.CHARACTER_MINIGAME_INFO = allInfo.CharactersMiniGameInfo.Find (pData => pData.ID == SessionData.CURRENT_CHARACTER.ToString ().ToLower ());
		}
	}

	/// <summary>Writes the current character's entry back into the file.</summary>
	void SaveMiniGameInfo ()
	{
		CharactersURLMiniGameInfo allInfo = JsonUtility.FromJson<CharactersURLMiniGameInfo> (File.ReadAllText (Const.CHARACTER_MINIGAME_JSON_PATH));
		int index = allInfo.CharactersMiniGameInfo.FindIndex (pData => pData.ID == SessionData.CHARACTER_MINIGAME_INFO.ID);
		allInfo.CharactersMiniGameInfo [index] = SessionData.CHARACTER_MINIGAME_INFO;
		File.WriteAllText (Const.CHARACTER_MINIGAME_JSON_PATH, JsonUtility.ToJson (allInfo));
	}

	public bool IsStoryCompleted ()
	{
		LoadMiniGameInfo ();
		return SessionData.CHARACTER_MINIGAME_INFO.StoryCompleted;
	}

	public void StoryCompleted ()
	{
		LoadMiniGameInfo ();
		SessionData.CHARACTER_MINIGAME_INFO.StoryCompleted = true;
		SaveMiniGameInfo ();
	}

	/// <summary>The story starts over: not completed, no level done.</summary>
	public void StoryReplay ()
	{
		LoadMiniGameInfo ();
		SessionData.CHARACTER_MINIGAME_INFO.StoryCompleted = false;
		SessionData.CHARACTER_MINIGAME_INFO.GameCompletedLevel = 0;
		SaveMiniGameInfo ();
	}

	public void UpdateMiniGameInfoLevelNumberStatus (int levelNumber)
	{
		LoadMiniGameInfo ();
		SessionData.CHARACTER_MINIGAME_INFO.GameCompletedLevel = levelNumber;
		SaveMiniGameInfo ();
	}

	public void OnClickBack ()
	{
		PopUpInfo popUpInfo = new PopUpInfo ();
		popUpInfo.description = Const.BACK_HOME;
		popUpInfo.yesDelegate = YesDelegate_Back;
		popUpInfo.type = PopUpType.CONFIRMATION;
		Utility.sharedInstance.CreatePopUp (popUpInfo, transform.root);
	}

	public void YesDelegate_Back ()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f);
		SessionData.CHARACTER_MINIGAME_INFO = null;
		MySceneManager.sharedInstance.LoadsceneAsync (ESCENES.HUB);
	}
}
