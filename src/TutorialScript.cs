/*
 * Holds the serializable tutorial records that JsonUtility maps to and from a per-tutorial JSON
 * file, plus a lazily created TutorialManager singleton that loads, keeps and saves them. Each
 * TutorialData entry carries its steps, completion flag and character scale. WriteDataToJson
 * writes to the path set by the last successful LoadTutorialData, so loading must come first.
 * TutorialPopUpHandler only stores a click callback.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class TutorialRootData
{
	public List<TutorialData> tutorialRootData = new List<TutorialData>();
}

[System.Serializable]
public class TutorialData
{
	public int id;
	public string name;
	public string text;
	public List<TutorialStepData> tutorialStepInfo = new List<TutorialStepData>();
	public bool isDone;
	public Vector3 scale;
}

[System.Serializable]
public class TutorialStepData
{	
	public string description;
	public string position;
}

public class TutorialManager
{
	private int count;
	public TutorialRootData tutorialRootDataInfo = new TutorialRootData();
	private UnityAction<TutorialRootData> callbackDelegate;
	public string path;
	public bool isAnyTutorialRunning;
	private static TutorialManager instance;

	public static TutorialManager sharedInstance{
		get{
			if (instance == null) {
				instance = new TutorialManager();
			}
			return instance;
		}
	}

	public void LoadTutorialData()
	{
		// The file name is the lowercased SessionData.CURRENT_TUTORIAL value plus ".JSON", under
		// persistentDataPath/Tutorial.
		if (File.Exists (Application.persistentDataPath+"/Tutorial/"+(SessionData.CURRENT_TUTORIAL).ToString().ToLower()+".JSON")) 
		{
			path = Application.persistentDataPath+"/Tutorial/"+(SessionData.CURRENT_TUTORIAL).ToString().ToLower()+".JSON";		

			string dataAsJson = File.ReadAllText(path);
			tutorialRootDataInfo = JsonUtility.FromJson<TutorialRootData>(dataAsJson);
		} 
		else 
		{
			// A missing file leaves the data null and path unchanged, so callers must check for
			// null.
			tutorialRootDataInfo = null;
		}
		
	}
	
	public void WriteDataToJson(TutorialRootData data)
	{
		string json = JsonUtility.ToJson(data);	
		File.WriteAllText(path, json);
	}
}

 



public class TutorialPopUpHandler :MonoBehaviour
{
	public static ButtonClickCallback buttonClickHandler;

	/// <summary>
	/// Keeps only the callback, in a static field shared by all instances, and returns true; the
	/// other arguments are unused.
	/// </summary>
	public bool CreateTutorialPopUp (int _type, Transform inParentCanvasTransform, ButtonClickCallback inClickCallback, bool skipToCheckTutorialStepCompleted = false)
	{
		Debug.Log ("CreateTutorialPopUp");
	
			buttonClickHandler = inClickCallback;
		
		return true;
	}


	public static bool IsTutorialPopUpEnabled ()
	{
		
		return false;
	}

	public delegate void ButtonClickCallback(string tutorialType,bool _isEnabled);
	
}
