/*
 * Drags a floating copy of a UI item around the screen and, on release over the trash area, asks
 * the manager to delete an item. OnBeginDrag claims the static TP_Manager.draggedObject slot and
 * clones either the currently selected teapot layer or, for stickers and flowers, this item itself
 * under the root transform. OnDrag moves that clone to the pointer, and OnEndDrag frees the slot,
 * destroys the clone and calls DeleteDraggableItem when TP_Manager.pointerOnTrash is set. Start
 * must run first because it caches the transform that GetMouseScreenPoint reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TP_DraggableItem : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public TP_ITEM_TYPE itemType;
    public GameObject parentObject;
    public TP_Manager managerInstance;
    /// <summary>
    /// Holds the clone made by OnBeginDrag; it stays null when OnBeginDrag returns early, and
    /// OnDrag then does nothing.
    /// </summary>
    GameObject draggedObject = null;
	Transform objectTransform;
    Vector3 offSet;
    public Image thisImage;

    public TP_ITEM_TYPE dragtype;

	// Use this for initialization
	void Start ()
    {
        objectTransform = this.transform;

        // The image comes from the first child when there is one, otherwise from this object.
        if (this.transform.childCount > 0)
        {
            thisImage = this.transform.GetChild(0).gameObject.GetComponent<Image>();
        }
        else
        {
            thisImage = this.gameObject.GetComponent<Image>();
        }
    }

    #region IBeginDrag implementation

    public void OnBeginDrag(PointerEventData data)
    {
        // The static slot allows one drag at a time across every instance, so a second item's
        // begin and end handlers do nothing while another item holds it.
        if (TP_Manager.draggedObject == null)            
        { 
            TP_Manager.draggedObject = this.gameObject;
        	// Stickers and the flowers drag type clear the selected layer, so they always fall
        	// through to the branch that clones this item.
        	if(itemType == TP_ITEM_TYPE.STICKERS)
        	{
				TP_Manager.CurrentselectedTeapotLayer = null;
        	}
			if(dragtype == TP_ITEM_TYPE.FLOWERS)
			{
				TP_Manager.CurrentselectedTeapotLayer = null;
			}

            if (TP_Manager.CurrentselectedTeapotLayer != null)
            {
                Image selectedLayerImage = TP_Manager.CurrentselectedTeapotLayer.GetComponent<Image>();

                // A white layer whose first child has no sprite counts as empty, so no clone is
                // made, but the slot stays claimed until OnEndDrag.
                if (selectedLayerImage.color == Color.white && TP_Manager.CurrentselectedTeapotLayer.transform.childCount > 0 && TP_Manager.CurrentselectedTeapotLayer.transform.GetChild(0).gameObject.GetComponent<Image>().sprite == null)            
                {
                    return;
                }

                // Patterns and colors clone the layer's first child, or the layer itself, copy the
                // tint for COLOR, and then pass the clone through the manager's AddCircleMask,
                // keeping what it returns.
                if (TP_Manager.CurrentselectedTeapotLayer.GetComponent<TP_DraggableItem>().itemType == TP_ITEM_TYPE.PATTERNS ||
                    TP_Manager.CurrentselectedTeapotLayer.GetComponent<TP_DraggableItem>().itemType == TP_ITEM_TYPE.COLOR)
                {
                    if(TP_Manager.CurrentselectedTeapotLayer.transform.childCount > 0)
                    {
                        // The true argument keeps the clone at the source's world position after
                        // reparenting to the root.
                        draggedObject = Instantiate(TP_Manager.CurrentselectedTeapotLayer.transform.GetChild(0).gameObject, this.transform.root, true) as GameObject;
                    }
                    else
                    {
                        draggedObject = Instantiate(TP_Manager.CurrentselectedTeapotLayer, this.transform.root, true) as GameObject;
                    }

                    if(TP_Manager.CurrentselectedTeapotLayer.GetComponent<TP_DraggableItem>().itemType == TP_ITEM_TYPE.COLOR)
                    {
                        draggedObject.GetComponent<Image>().color = selectedLayerImage.color;
                    }
                   draggedObject = managerInstance.AddCircleMask(draggedObject);
                }
                else
                {
                    draggedObject = Instantiate(TP_Manager.CurrentselectedTeapotLayer, this.transform.root, true) as GameObject;
                }

                draggedObject.SetActive(true);
                offSet = Camera.main.ScreenToWorldPoint(GetMouseScreenPoint()) - draggedObject.transform.position;
                

                offSet.z = 60;

                draggedObject.AddComponent<IgnoreRaycast>();
                // Stickers record the grandparent as the current dragged object, reset scale to 1,
                // drop the Sticker component and take the sprite's native size; other items record
                // themselves and shrink the clone to 0.4.
                if (itemType == TP_ITEM_TYPE.STICKERS)
                {
                    TP_Manager.currentDraggedObject = this.transform.parent.parent.gameObject;
                    draggedObject.transform.localScale = Vector3.one;
                    Destroy(draggedObject.GetComponent<Sticker>());
                    draggedObject.GetComponent<Image>().SetNativeSize();
                }
                else
                {
                    TP_Manager.currentDraggedObject = this.gameObject;
                    draggedObject.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
            }
            else if(itemType == TP_ITEM_TYPE.STICKERS || dragtype == TP_ITEM_TYPE.FLOWERS)
            {
                Image image = GetComponent<Image>();

                // A white image with no sprite has nothing to show, so no drag starts.
                if(image.color == Color.white && image.sprite == null)
                {
                    return;
                }

                draggedObject = Instantiate(this.gameObject, this.transform.root, true) as GameObject;

                // In this branch itemType can be COLOR only when dragtype is FLOWERS.
                if(itemType == TP_ITEM_TYPE.COLOR)
                {
                    draggedObject.GetComponent<Image>().color = image.color;
                }
                draggedObject.SetActive(true);

                draggedObject = managerInstance.AddCircleMask(draggedObject);

                offSet = Camera.main.ScreenToWorldPoint(GetMouseScreenPoint()) - draggedObject.transform.position;

                offSet.z = 60;

                draggedObject.AddComponent<IgnoreRaycast>();
                if (itemType == TP_ITEM_TYPE.STICKERS)
                {
                    TP_Manager.currentDraggedObject = this.transform.parent.parent.gameObject;
                    draggedObject.transform.localScale = Vector3.one;
                    Destroy(draggedObject.GetComponent<Sticker>());
                    draggedObject.GetComponent<Image>().SetNativeSize();
                }
                else
                {
                    TP_Manager.currentDraggedObject = this.gameObject;
                    draggedObject.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
            }
        }        
    }

    #endregion

    #region IDragHandler implementation
    public void OnDrag(PointerEventData data)
    {
        if ((TP_Manager.draggedObject == this.gameObject) && draggedObject != null)
        {
            // The clone is placed from the raw mouse position with depth forced to 60, matching
            // the z used when the drag began.
            Vector3 mouseScreenPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mouseScreenPoint.z = 60;


            draggedObject.transform.position = mouseScreenPoint;
        }
    }
    #endregion

    #region IEndDragHandler implementation

    public void OnEndDrag(PointerEventData data)
    {
        if (TP_Manager.draggedObject == this.gameObject)
        {
            TP_Manager.draggedObject = null;
        
            // With a layer selected, deletion uses that layer's item type; otherwise this item's
            // own type, with parentObject in both cases.
            if (TP_Manager.CurrentselectedTeapotLayer != null)
            {
                Destroy(draggedObject);

                if (TP_Manager.pointerOnTrash)
                {
                    managerInstance.DeleteDraggableItem(TP_Manager.CurrentselectedTeapotLayer.GetComponent<TP_DraggableItem>().itemType, parentObject);
                }
            }
            else
            {
                Destroy(draggedObject);

                if (TP_Manager.pointerOnTrash)
                {
                    managerInstance.DeleteDraggableItem(itemType, parentObject);
                }
            }
        }        
    }

    #endregion

    /// <summary>
    /// Returns the mouse position with this item's z as depth, for ScreenToWorldPoint;
    /// objectTransform is null until Start runs.
    /// </summary>
    Vector3 GetMouseScreenPoint()
    {
        Vector3 screenPoint = Input.mousePosition;
        screenPoint.z = objectTransform.position.z;
        return screenPoint;
    }
}
