/*
 * Serializable records for collectible items: each CollectibleData holds its cost, lock state,
 * fashion pack and a per-scene placed flag list, and CollectibleRetrieveData wraps a list of them
 * so the whole set serializes as one object.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CollectibleData
{
    public int id;
    public int orderNumber;
    public string name;
    public COLLECTION_TYPE collectionType;
    public DRESSUP_TYPE dressType;
    public int acornCost;
    public bool isLocked;
    public EFASHION_PACKS fashionPack;
    public List<PlacedData> placedData = new List<PlacedData>();
}
[System.Serializable]
public class PlacedData
{
    public ECHARACTER_TYPES sceneName;
    public bool isPlaced;
}
[System.Serializable]
public class CollectibleRetrieveData
{
    public List<CollectibleData> Collectibles = new List<CollectibleData>();
}
