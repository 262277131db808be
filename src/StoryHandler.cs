using UnityEngine;
using System.IO;

/// <summary>
/// Loads and saves story progress for each character. The file used follows
/// SessionData.CURRENT_CHARACTER.
/// </summary>
public class StoryHandler : MonoBehaviour
{
    public static ButtonClickCallback StorybuttonClickHandler;
    public delegate void ButtonClickCallback(int levelNumber);
    static StoryHandler instance;
    public static bool isStoryRunning;
    public GameObject storyItemObjcet;
    public GameObject storyItemNewObjcet; 
    #region PUBLIC_VARS
    public Story_URLInfo storyURLInfo;

    #endregion

    public static StoryHandler sharedInstance
    {
        get
        {
            // A component made with new compares equal to null, so the reference itself is tested.
            if (ReferenceEquals(instance, null))
            {
                instance = new StoryHandler();
            }
            return instance;
        }
    }

    public StoryURLData GetStoryDataWithLevelNumber(int levelNumber)
    {
        // A completed level number n returns the entry with LevelNumber n + 1, which is the next
        // story. Returns null when no such entry exists.
        return storyURLInfo.StoryURLData.Find(x => x.LevelNumber == (levelNumber + 1));
    }

    public void LoadStoryItem(ButtonClickCallback buttonClickHandler, Transform parentObject)
    {
        StorybuttonClickHandler = buttonClickHandler;
        string storyPath = GetCurrentStoryPath();
        string json = File.ReadAllText(storyPath);
        storyURLInfo = JsonUtility.FromJson<Story_URLInfo>(json);
        GameObject curStoryItem = null;
        // Set before the item exists and cleared only in StoryItemCallBack.
        isStoryRunning = true;

        curStoryItem = Instantiate(Resources.Load("Prefabs/Story/StoryItem_New"), parentObject, false) as GameObject;
        // Requires an object named "camille" under the root with an HOG_Handler. Its timer is
        // stopped while the story plays.
        parentObject.root.FindChild("camille").GetComponent<HOG_Handler>().DestroyTimer();

        curStoryItem.GetComponent<StoryItem>().storyURLData = GetStoryDataWithLevelNumber(storyURLInfo.CompletedLevelNumber);
        curStoryItem.GetComponent<StoryItem>().Init(StoryItemCallBack);

        SessionData.CURRENT_HOG_TYPE = HOG_TYPE.STORY;
        SessionData.CURRENT_HOG_LEVEL_TYPE = HOG_LEVEL_TYPE.STORY;
    }

    public void StoryItemCallBack(int levelNumber)
    {
        isStoryRunning = false;
        if (StorybuttonClickHandler != null)
        {
            StorybuttonClickHandler(levelNumber);
        }
    }

    public void StoryCompletedLevel(int levelNumber)
    {
        if (storyURLInfo == null)
        {
            // With nothing loaded, progress is read from the HOG story file whatever the
            // character. It is then written to the current character's path.
            storyURLInfo = JsonUtility.FromJson<Story_URLInfo>(File.ReadAllText(Const.MINIGAME_HOG_STORY_JSON_PATH));
        }
        storyURLInfo.CompletedLevelNumber = levelNumber;

        string jsonString = JsonUtility.ToJson(storyURLInfo);
        string storyPath = GetCurrentStoryPath();

        File.WriteAllText(storyPath, jsonString);
    }

    public string GetCurrentStoryPath()
    {
        string storyPath = string.Empty;
        // A character not listed here leaves the path empty, and File.ReadAllText or
        // File.WriteAllText throws on it.
        switch (SessionData.CURRENT_CHARACTER)
        {
            case ECHARACTER_TYPES.ASHLYNN:
                storyPath = Const.MINIGAME_TEAPARTY_STORY_JSON_PATH;
                break;
            case ECHARACTER_TYPES.EMERSON:
                storyPath = Const.MINIGAME_EMERSON_STORY_JSON_PATH;
                break;
            case ECHARACTER_TYPES.KENDALL:
                storyPath = Const.MINIGAME_KENDALL_STORY_JSON_PATH;
                break;
            case ECHARACTER_TYPES.WILLA:
                storyPath = Const.MINIGAME_WILLA_STORY_JSON_PATH;
                break;
            case ECHARACTER_TYPES.CAMILLE:
                storyPath = Const.MINIGAME_HOG_STORY_JSON_PATH;
                break;
        }
        return storyPath;
    }
}
