using UnityEngine;
using System.IO;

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
        StoryURLData storyData = storyURLInfo.StoryURLData.Find(x => x.LevelNumber == (levelNumber + 1));
        return storyData;
    }

    public void LoadStoryItem(ButtonClickCallback buttonClickHandler, Transform parentObjcet)
    {
        StorybuttonClickHandler = buttonClickHandler;
        string currentSnapshotImagesPath = GetCurrentStoryPath();
        string getJsonStringFromPath = File.ReadAllText(currentSnapshotImagesPath);
        storyURLInfo = JsonUtility.FromJson<Story_URLInfo>(getJsonStringFromPath);
        GameObject curStoryItem = null;
        isStoryRunning = true;

        curStoryItem = Instantiate(Resources.Load("Prefabs/Story/StoryItem_New"), parentObjcet, false) as GameObject;
        parentObjcet.root.FindChild("camille").GetComponent<HOG_Handler>().DestroyTimer();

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
            storyURLInfo = JsonUtility.FromJson<Story_URLInfo>(File.ReadAllText(Const.MINIGAME_HOG_STORY_JSON_PATH).ToString());
        }
        storyURLInfo.CompletedLevelNumber = (levelNumber);

        string jsonString = JsonUtility.ToJson(storyURLInfo);
        string currentSnapshotImagesPath = GetCurrentStoryPath();

        File.WriteAllText(currentSnapshotImagesPath, jsonString);
    }

    public string GetCurrentStoryPath()
    {
        string currentSnapshotImagesPath = string.Empty;
        switch (SessionData.CURRENT_CHARACTER)
        {
            case ECHARACTER_TYPES.ASHLYNN:
                currentSnapshotImagesPath = Const.MINIGAME_TEAPARTY_STORY_JSON_PATH;
                break;
            case ECHARACTER_TYPES.EMERSON:
                currentSnapshotImagesPath = Const.MINIGAME_EMERSON_STORY_JSON_PATH;
                break;
            case ECHARACTER_TYPES.KENDALL:
                currentSnapshotImagesPath = Const.MINIGAME_KENDALL_STORY_JSON_PATH;
                break;
            case ECHARACTER_TYPES.WILLA:
                currentSnapshotImagesPath = Const.MINIGAME_WILLA_STORY_JSON_PATH;
                break;
            case ECHARACTER_TYPES.CAMILLE:
                currentSnapshotImagesPath = Const.MINIGAME_HOG_STORY_JSON_PATH;
                break;
        }
        return currentSnapshotImagesPath;
    }
}
