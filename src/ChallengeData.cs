/*
 * Holds challenge records read from a JSON file into a static ChallengeData and writes them back
 * to the same path. ReadJSONData replaces the static object, so SaveJSONData writes whatever it
 * holds at that moment, and sharedInstance hands out one shared handler.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ChallengeInfo
{
	public int id;
	public string description;
	public string criteria;
	public Color color;
	public List<int> sticker;
	public List<int> pattern;
	public List<int> placeSetting;
	public List<int> cake;
	public List<int> flower;
	public List<int> liner;
	public List<int> frosting;
	public List<int> sprinkles;
}

[System.Serializable]
public class ChallengeData
{
    public int currentChallenge;
	public List<ChallengeInfo> Challenges = new List<ChallengeInfo>();
};


public class TP_DataHandler : MonoBehaviour {
	private static TP_DataHandler instance;

	public static ChallengeData ChallengeJsonData;

	public static TP_DataHandler sharedInstance{ //making singleton
		get{
			// A component made with new compares equal to null, so the reference itself is tested.
			if(ReferenceEquals(instance, null)){
				instance = new TP_DataHandler ();
			}
			return instance;
		}
	}

	public void ReadJSONData()
	{
		ChallengeJsonData = new ChallengeData ();

		string Json = System.IO.File.ReadAllText(Const.TP_CHALLENGE_JSON_PATH);

		// FromJson builds a new object, so the empty one made above is replaced, and JSON fields
		// missing from the file keep their default values.
		ChallengeJsonData = JsonUtility.FromJson<ChallengeData>(Json);
	}

	public void SaveJSONData()
	{
		string jsonData = JsonUtility.ToJson (ChallengeJsonData);
		System.IO.File.WriteAllText (Const.TP_CHALLENGE_JSON_PATH, jsonData);

	}
}
