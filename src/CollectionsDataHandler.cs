/*
 * Keeps one list of placed collection items for the current character and writes it to a JSON file
 * after every add or remove. Each entry's id equals its 1-based position and is copied into
 * CollectionItem.idInSavedList on the item, where 0 means not yet saved. Add and remove both
 * renumber the list and the items to keep that rule. A lazily created singleton holds the list, so
 * every caller shares it until ClearDataInList empties it.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

[System.Serializable]
public class CollectionsSaveData
{
    /// <summary>
    /// The scene item this entry belongs to. Renumbering reaches the item's idInSavedList through
    /// it.
    /// </summary>
    public GameObject assignedCollection;
    public int id;
    public string imageName;
    public string collectionType;
    public Vector3 position;
    public Vector3 scale;
    public DressUpData dressupData;
}
	
[System.Serializable]
public class CollectionsJsonData
{
    public List<CollectionsSaveData> Collections = new List<CollectionsSaveData>();
}
	
public class CollectionsDataHandler
{
    private static CollectionsDataHandler instance;

    public List<CollectionsSaveData> collectionsData = new List<CollectionsSaveData>();

    public static CollectionsDataHandler sharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new CollectionsDataHandler();
            }
            return instance;
        }
    }

    /// <summary>
    /// An item that is already saved moves to the end of the list. For example, with three entries
    /// and idInSavedList 2, entry 2 is removed, the other two become ids 1 and 2, and the item
    /// comes back as id 3 with its image name, type, position and scale read again.
    /// </summary>
    public void AddItemToList(GameObject collectionItem)
    {
        CollectionItem item = collectionItem.GetComponent<CollectionItem>();

        CollectionsSaveData data = new CollectionsSaveData();
        data.assignedCollection = collectionItem;

        if (item.idInSavedList != 0)
        {
            data = collectionsData[item.idInSavedList - 1];
            collectionsData.RemoveAt(item.idInSavedList - 1);
            
            for(int i = 0; i < collectionsData.Count; i++)
            {
                collectionsData[i].id = i+1;
                collectionsData[i].assignedCollection.GetComponent<CollectionItem>().idInSavedList = i + 1;
            }

            item.idInSavedList = 0;
        }

        if (item.idInSavedList == 0)
        {
            data.id = collectionsData.Count + 1;
            data.imageName = item.GetCollectionImageName();
            data.collectionType = item.GetCollectionType();
        }


        data.position = item.GetComponent<RectTransform>().anchoredPosition3D;
        data.scale = item.transform.FindChild("Image").localScale;

        // Only entries whose type string contains "characters" store dress-up data.
        if(data.collectionType.Contains("characters"))
        {
            data.dressupData = item.GetDressUpData();
        }

        if (item.idInSavedList == 0)
        {
            collectionsData.Add(data);
            item.idInSavedList = data.id;
        }

        SaveDataToJSON();
    }

    /// <summary>
    /// Takes out the entry at idInSavedList minus 1, then renumbers the rest so they stay
    /// contiguous from 1.
    /// </summary>
    public void RemoveItemFromList(GameObject collectionItem)
    {
        collectionsData.RemoveAt(collectionItem.GetComponent<CollectionItem>().idInSavedList - 1);

        for(int i = 0; i < collectionsData.Count; i++)
        {
            collectionsData[i].assignedCollection.GetComponent<CollectionItem>().idInSavedList = i + 1;
            collectionsData[i].id = i + 1;
        }

        SaveDataToJSON();
    }

    public void ClearDataInList()
    {
        collectionsData.Clear();
    }

    public void SaveDataToJSON()
    {
        CollectionsJsonData jsonData = new CollectionsJsonData();

        jsonData.Collections = collectionsData;

        string json = JsonUtility.ToJson(jsonData);
        // The file name is the lowercased current character followed by Collections.JSON, so each
        // character has its own file.
        File.WriteAllText(Application.persistentDataPath + "/Collections/"+SessionData.CURRENT_CHARACTER.ToString().ToLower()+"Collections.JSON", json);
    }

    public CollectionsJsonData ReadDataFromJSON()
    {
        CollectionsJsonData jsonData = new CollectionsJsonData();

        string json = File.ReadAllText(Application.persistentDataPath + "/Collections/"+SessionData.CURRENT_CHARACTER.ToString().ToLower()+"Collections.JSON");

        // An empty file gives an empty list instead of being parsed.
        if (json != string.Empty)
        {
            jsonData = JsonUtility.FromJson<CollectionsJsonData>(json);
        }

        return jsonData;
    }
}
