/*
 * Holds static values shared across scenes for the running session, such as the level to load,
 * current character, hub positions and selected pack. They live only in memory and start at their
 * type defaults.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public static class SessionData {

	public static ESCENES LEVEL_TO_LOAD;
	
	public static ECHARACTER_TYPES CURRENT_CHARACTER;

	public static List<Vector3> HUB_POSITIONS;

	public static HOG_TYPE CURRENT_HOG_TYPE;

	public static HOG_LEVEL_TYPE CURRENT_HOG_LEVEL_TYPE;

	public static CharactersMiniGameInfo CHARACTER_MINIGAME_INFO;

	public static Transform CURRENT_LAYER;

	public static TUTORIAL_TYPE CURRENT_TUTORIAL;

	public static EPACK_TYPE CURRENT_SELECTED_PACK;

	public static EPARTYCUSTOM_ITEM EDITABLE_ITEM;

	public static Hashtable HUB_DATA = null;

}
