/*
 * Gives access to a placed collection object's data: the dress-up state from its FashionManager,
 * its collection type as lowercase text, and the sprite name of its child Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionItem : MonoBehaviour
{
    public int idInSavedList;
    public COLLECTION_TYPE collectionType;
    private string collectionImage;

    public DressUpData GetDressUpData()
    {
        return GetComponent<FashionManager>().itemData;
    }
    public string GetCollectionType()
    {
        return collectionType.ToString().ToLower();
    }
    public string GetCollectionImageName()
    {
        return transform.Find("Image").GetComponent<Image>().sprite.name;
    }
}
