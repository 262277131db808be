/*
 * Holds one scene's saved state and converts it to and from WyrmTale.JSON. Writing builds a JSON
 * array sized to HiddenItemList and fills each slot through HiddenItemModel's implicit conversion.
 * Reading rebuilds the list through the explicit conversion, keeping item order.
 */
using UnityEngine;
using System.Collections.Generic;
using WyrmTale;

public class SceneModel
{
    public string SceneName;
    /// <summary>
    /// Stored and read as a value of its own, not derived from HiddenItemList.Count.
    /// </summary>
    public int ObjectCount;
    public string MainBg;
    public List<HiddenItemModel> HiddenItemList;
    public bool isCompleted;
    public bool isLocked;
    public string BestTime;

    public SceneModel() 
    {
        // The list starts empty, so a new scene serialises with an empty HiddenItems array.
        HiddenItemList = new List<HiddenItemModel>();
    }



    public static implicit operator JSON(SceneModel Rhs)
    {
        JSON jsonObj = new JSON();

        jsonObj["SceneName"] = Rhs.SceneName;
        jsonObj["ObjectCount"] = Rhs.ObjectCount;
        // MainBg is saved under the key "SceneBg", and the reader uses that same key.
        jsonObj["SceneBg"] = Rhs.MainBg;
        jsonObj["HiddenItems"] = new JSON[Rhs.HiddenItemList.Count];
        jsonObj["isCompleted"] = Rhs.isCompleted;
        jsonObj["isLocked"] = Rhs.isLocked;
        jsonObj["BestTime"] = Rhs.BestTime;


        for (int i = 0; i < Rhs.HiddenItemList.Count; i++)
        {
            (jsonObj["HiddenItems"] as JSON[])[i] = Rhs.HiddenItemList[i];
        }

        return jsonObj;
    }

    public static explicit operator SceneModel(JSON Rhs)
    {
        SceneModel newScene = new SceneModel();

        newScene.SceneName = Rhs.ToString("SceneName");
        newScene.ObjectCount = Rhs.ToInt("ObjectCount");
        newScene.MainBg = Rhs.ToString("SceneBg");
        newScene.isCompleted = Rhs.ToBoolean("isCompleted");
        newScene.isLocked = Rhs.ToBoolean("isLocked");
        newScene.BestTime = Rhs.ToString("BestTime");

        List<HiddenItemModel> newList = new List<HiddenItemModel>();

        for (int i = 0; i < Rhs.ToArray<JSON>("HiddenItems").Length; i++)
        {
            HiddenItemModel item = (HiddenItemModel)Rhs.ToArray<JSON>("HiddenItems")[i];
            newList.Add(item);
        }

        newScene.HiddenItemList = newList;

        return newScene;
    }
}
