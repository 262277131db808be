using UnityEngine;

/// <summary>
/// A hub lock icon and the product whose purchase removes it (ParallaxHub.cs).
/// </summary>
[System.Serializable]
public class LockedData
{
	public GameObject lockImage;
	public ProductID activityName;
}
