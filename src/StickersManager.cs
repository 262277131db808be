/*
 * Tracks which sticker currently has its resize controls open, and closes the previous sticker's
 * controls when another one is selected. It also supplies the world corners of its grandparent
 * RectTransform, which stickers use as clamp bounds outside the minigame.
 */
using UnityEngine;

public class StickersManager : MonoBehaviour
{
    public GameObject editableImageRef;

    [HideInInspector] public GameObject currentlySelectedStickerGameObject;
    private GameObject previouslySelectedStickerGameObject;

    public void SetResizingControls(GameObject newObject)
    {
        // The very first selection is simply stored. Selecting the current sticker again changes
        // nothing.
        if (currentlySelectedStickerGameObject == null && previouslySelectedStickerGameObject == null)
        {
            currentlySelectedStickerGameObject = newObject;
        }
        else if (newObject == currentlySelectedStickerGameObject)
        {
            return;
        }
        else
        {
            // The old selection is shifted to previous before its tools are closed through
            // Sticker.DisableResizingTool.
            previouslySelectedStickerGameObject = currentlySelectedStickerGameObject;
            currentlySelectedStickerGameObject = newObject;
            RemoveResizingControls(previouslySelectedStickerGameObject);
        }
    }

    public Vector3[] GetCornerPoints(){
        Vector3[] corners = new Vector3[4];
        transform.parent.parent.GetComponent<RectTransform>().GetWorldCorners(corners);

        return corners;
    }


    public void RemoveResizingControls(GameObject oldObject)
    {
        // Unity's object-to-bool check skips a null or destroyed sticker.
        if (oldObject)
            oldObject.GetComponent<Sticker>().DisableResizingTool(false);
    }
}
