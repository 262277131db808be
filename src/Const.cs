/*
 * Holds the names and values other code looks up: scene names, JSON file paths under
 * Application.persistentDataPath, PlayerPrefs keys, video file names, prefab names, locale codes,
 * popup texts and tea-party stage numbers. Most entries are public static string fields, so they
 * are assigned once when the class is initialized and can still be reassigned at run time; only
 * the stage numbers are const. Three popup texts call Localization.instance during that
 * initialization, so that instance must be usable by the time Const is initialized.
 */
using UnityEngine;

public static class Const 
{
    // Scenes
    public static string SCENE_HUB  = "Hub";
    public static string SCENE_LAUNCH   = "Launch";
    public static string SCENE_CHARACTER    = "CharacterSection";
    public static string SCENE_GARDEN   = "Garden";
    public static string SCENE_LOADING  = "Loading";
    public static string SCENE_MINI_GAME    = "MiniGame";
    public static string SCENE_STORE        = "Store";

    // Level info json path
    public static string CHARACTER_JSON_PATH    = Application.persistentDataPath + "/CharacterSection/CharacterBios.JSON";

    /// <summary>
    /// Ends in a slash, unlike the other paths, so a file name can be appended directly.
    /// </summary>
    public static string HOG_JSON_PATH                  = Application.persistentDataPath + "/HiddenObjectGame/";
    public static string HOG_URL_JSON_PATH              = Application.persistentDataPath + "/HiddenObjectGame/HOG_URL.JSON";

    public static string MINIGAME_HOG_STORY_JSON_PATH       = Application.persistentDataPath + "/Story/HOG_Story.JSON";

    //For new games
    public static string MINIGAME_TEAPARTY_STORY_JSON_PATH  = Application.persistentDataPath + "/Story/TeaParty_Story.JSON";
    public static string MINIGAME_EMERSON_STORY_JSON_PATH   = Application.persistentDataPath + "/Story/Emerson_Story.JSON";
    public static string MINIGAME_KENDALL_STORY_JSON_PATH   = Application.persistentDataPath + "/Story/Kendall_Story.JSON";
    public static string MINIGAME_WILLA_STORY_JSON_PATH     = Application.persistentDataPath + "/Story/Willa_Story.JSON";

    public static string CHARACTER_MINIGAME_JSON_PATH       = Application.persistentDataPath + "/MiniGame/CharactersMiniGameInfo.JSON";

    public static string DAILY_ACTIVITIES_JSON_PATH         = Application.persistentDataPath + "/DailyActivities/DailyActivities.JSON";
    public static string VEGETABLE_ACTIVITIES_JSON_PATH     = Application.persistentDataPath + "/DailyActivities/Vegetable.JSON";

    public static string CAMILLE_PLACED_COLLECTIONS_JSON_PATH   = Application.persistentDataPath + "/Collections/camilleCollections.JSON";
    public static string ASHLYNN_PLACED_COLLECTIONS_JSON_PATH   = Application.persistentDataPath + "/Collections/ashlynnCollections.JSON";
    public static string WILLA_PLACED_COLLECTIONS_JSON_PATH     = Application.persistentDataPath + "/Collections/willaCollections.JSON";
    public static string EMERSON_PLACED_COLLECTIONS_JSON_PATH   = Application.persistentDataPath + "/Collections/emersonCollections.JSON";
    public static string KENDALL_PLACED_COLLECTIONS_JSON_PATH   = Application.persistentDataPath + "/Collections/kendallCollections.JSON";

    // TeaPArty challenge info
    public static string TP_CHALLENGE_JSON_PATH             = Application.persistentDataPath + "/TeaParty/TP_ChallengeData.JSON";

    // Acorn starting value
    public static int ACORNS_START_VALUE    = 300;

    // PlayerPrefsKeys
    public static string PP_SOUND               = "Sound";
    /// <summary>
    /// These strings are PlayerPrefs keys; changing one makes any value stored under the old key
    /// unreachable.
    /// </summary>
    public static string PP_MUSIC               = "Music";
    public static string PP_ACORNS              = "Acorns";
    public static string PP_LAST_PLAYED         = "LastPlayedDate";
    public static string PP_GARDEN_NAME         = "GardenName";
    public static string PP_BIOS_INTRO          = "Bios_Intro";
    public static string PP_TP_STORY            = "TP_Story";

    public static string PP_COLLECTIONS_KENDALL = "Garden_Kendall";
    public static string PP_COLLECTIONS_WILLA   = "Garden_Willa";
    public static string PP_COLLECTIONS_EMERSON = "Garden_Emerson";

    public static string PP_HUB_GLOW_KENDALL     = "Hub_Glow_Kendall";
    public static string PP_HUB_GLOW_WILLA       = "Hub_Glow_Willa";
    public static string PP_HUB_GLOW_EMERSON     = "Hub_Glow_Emerson";
    public static string PP_HUB_GLOW_ASHLYNN     = "Hub_Glow_Ashlynn";
    public static string PP_HUB_GLOW_CAMILLE     = "Hub_Glow_Camille";

    public static string PP_VIDEO_FLAG_ASHLYNN  = "videoplayed Ashylnn";
    public static string PP_VIDEO_FLAG_CAMILLE  = "videoplayed Camille";
    public static string PP_VIDEO_FLAG_KENDALL  = "videoplayed Kendall";
    public static string PP_VIDEO_FLAG_WILLA    = "videoplayed Willa";
    public static string PP_VIDEO_FLAG_EMERSON  = "videoplayed Emerson";

    public static string VIDEO_ASHLYNN        = "Teaparty.mp4";
    public static string VIDEO_CAMILLE        = "HOG.mp4";

    // Tutorial PlayerPrefs keys
    public static string PP_LOCALIZATION_KEY                = "localizationKey";
    /// <summary>
    /// Same rule as above: these keys name stored values, so their text must stay as it is for
    /// saved state to be read back.
    /// </summary>
    public static string PP_HOG_TUTORIAL_KEY                = "hogTutorialKey";
    public static string PP_STORY_TUTORIAL_KEY              = "storyTotorialKey";
    public static string PP_COLLECTION_SWIPE                = "collectionSwipe";
    public static string PP_COLLECTION_BUTTON               = "collectionButton";
    public static string PP_COLLECTION_DRAG                 = "collectionDrag";
    public static string PP_COLLECTION_DRESSUPBUTTON        = "collectionDressUpButton";

    // Prefabs
    public static string POPUP_PREFAB       = "Panel_PopUp";
    public static string COLLECTIONS_PREFAB = "Panel_Collections";
    public static string REWARDS_PREFAB     = "Panel_Rewards";

    // Localization
    public static string US             = "en-us";
    public static string LATIN_AMERICA  = "es-lam";

    // Popups confirmation dialog text
    public static string BACK_HOME              = Localization.instance.GetLocalizedText("Do you want to go back to garden home?");
    public static string RESTART_MINI_GAME      = Localization.instance.GetLocalizedText("Are you sure you want to lose your progress and restart the level?");
    /// <summary>
    /// Not passed through Localization; the embedded newline splits it over two lines, and a score
    /// appended after the trailing space reads, e.g., Your Score : 120.
    /// </summary>
    public static string WAM_LEVEL_COMPLETE     = "Game Over! \n Your Score : ";
    public static string QUIT_MINI_GAME_LEVEL   = "Are you sure you want to quit this level?";
    
    public static string COMING_SOON            = "Coming Soon!";
    public static string QUIT_APP               = Localization.instance.GetLocalizedText("Do you want to quit the game?");

    // Tea-party stages (TP_Manager.cs)
    public const int INTRO          = 0;
    public const int TEAPOT         = 1;
    public const int VASE           = 2;
    public const int PLACESETTING   = 3;
    public const int TEAANIMATION   = 4;
    public const int CUPCAKE        = 5;
    public const int LASTSTORY      = 6;
}
