/*
 * Serializable data for one hidden-object scene: background, hidden items with transforms and
 * flags, and completion, best-time, difficulty and lock state.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

[Serializable]
public class HOG_Info {
	public string SceneName;
	public int ObjectCount;
	public string SceneBg;
	public List<Item_Info> HiddenItems;
	public bool isCompleted;
	public string BestTime;
	public string Difficulty;
	public bool isLocked;
}

[Serializable]
public class Item_Info {
	public string ID;
	public string Sprite;
	public Vector3 Location;
	public Vector3 Rotation;
	public Vector3 Scale;
	public bool isInteractable;
	/// <summary>
	/// HOG_Level_Info shows a mask image clipping the item when isMask is set, and gives
	/// non-interactable items no tray entry.
	/// </summary>
	public bool isMask;
}
