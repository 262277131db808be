/*
 * Loads and saves two JSON files through Unity's JsonUtility: daily activity progress
 * (ActivityInfo) and vegetable completion (VegetablesCollection). Access goes through one handler
 * that is created lazily on first use. Each Read/Save pair works on one path from Const and always
 * replaces the whole file. A missing file makes File.ReadAllText throw out of the read methods.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;

/// <summary>
/// [Serializable] lets JsonUtility write this class as a nested object, including its
/// DailyActivities list.
/// </summary>
[Serializable]
public class ActivityInfo
{
    public List<DailyActivity> DailyActivities = new List<DailyActivity>();
    public double nextTimeStamp;
    public int latestActivity;
}

public class DailyActivityDataHandler
{
    private static DailyActivityDataHandler instance;

    /// <summary>
    /// Created on first access, then the same object is returned on every later call.
    /// </summary>
    public static DailyActivityDataHandler sharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new DailyActivityDataHandler();
            }
            return instance;
        }
    }

    public ActivityInfo ReadDataFromJSON()
    {
        ActivityInfo info = new ActivityInfo();

        string data = File.ReadAllText(Const.DAILY_ACTIVITIES_JSON_PATH );
        if (data != null)
        {
            // The deserialized object replaces the empty default created above.
            info = JsonUtility.FromJson<ActivityInfo>(data);
        }
        
        return info;
    }

    public VegetablesCollection ReadVegetableData()
    {
        VegetablesCollection vegetableList = new VegetablesCollection();

        string data = File.ReadAllText(Const.VEGETABLE_ACTIVITIES_JSON_PATH);
        if (data != null)
        {
            vegetableList = JsonUtility.FromJson<VegetablesCollection>(data);
        }

        return vegetableList;
    }

    public void SaveDataToJSON(ActivityInfo info)
    {
        // JsonUtility serializes the public fields, and WriteAllText then overwrites the file as a
        // whole.
        string data = JsonUtility.ToJson(info);
        File.WriteAllText(Const.DAILY_ACTIVITIES_JSON_PATH, data);
    }

    public void SaveVegetableData(VegetablesCollection info)
    {
        string data = JsonUtility.ToJson(info);
        File.WriteAllText(Const.VEGETABLE_ACTIVITIES_JSON_PATH, data);
    }

}

[Serializable]
public class VegetablesCollection
{
    public List<Vegetable> vegetables = new List<Vegetable>();
}

/// <summary>
/// Each entry pairs a vegetable name with its completion flag.
/// </summary>
[Serializable]
public class Vegetable
{
    public string vegetableName;
    public bool isCompleted;
}
