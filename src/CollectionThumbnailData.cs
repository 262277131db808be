/*
 * A plain per-thumbnail record of type, image name, resource path, acorn cost and pack, read by
 * CollectionDressUpThumbnail.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class CollectionThumbnailData
{
    public COLLECTION_TYPE collectionType;
    public DRESSUP_TYPE dressType;
    public string imageName;
    public string resourcePath;
    public int acornCost;
    public EFASHION_PACKS pack;
}
