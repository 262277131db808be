/*
 * Serializable records of each character's mini-game state (ID, name, story flag, completed
 * level), wrapped in a list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CharactersMiniGameInfo {
	public string ID;
	public string MiniGameName;
	public bool StoryCompleted;
	public int GameCompletedLevel;
}

[Serializable]
public class CharactersURLMiniGameInfo {
	public List<CharactersMiniGameInfo> CharactersMiniGameInfo;
}
