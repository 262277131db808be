/*
 * Serializable types for the level map, serialized by field name: a timestamp, then lists of
 * LevelMap entries with a number, completion, lock flags, image positions and ID/URL lists per
 * mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LevelInfo{
	public string ImapePath;
	public float ImapePositionX;
	public float ImapePositionY;
}

[Serializable]
public class Story{
	public string ID;
	public string URL;
}

[Serializable]
public class Easy{
	public string ID;
	public string URL;
}

[Serializable]
public class Medium{
	public string ID;
	public string URL;
}

[Serializable]
public class Hard{
	public string ID;
	public string URL;
}

[Serializable]
public class LevelMap{
	public int LevelNumber;
	/// <summary>
	/// Passed as a string to EnableChallengeMode together with LevelNumber.
	/// </summary>
	public string CompletedLevel;
	public bool isLocked;
	public bool ShouldUnlock;
	public List<LevelInfo> LevelInfo;
	public List<Story> Story;
	public List<Easy> Easy;
	public List<Medium> Medium;
	public List<Hard> Hard;
}
[Serializable]
public class HiddenObjectUrlData{
	public List<LevelMap> LevelMap;
}
[Serializable]
public class HOG_UrlInfo {
	public int timestamp;
	public List<HiddenObjectUrlData> HiddenObjectUrlData;
}
