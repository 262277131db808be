/*
 * Shows one collection item in a tray, keeps it locked until it is bought with acorns or a store
 * purchase, and once it is usable lets the player drag a copy of it into the scene. Init must run
 * first, because it sets the drag flag and the lock and caches the transform that
 * GetMouseScreenPoint reads. An acorn unlock goes through a confirmation popup whose yes callback
 * takes the acorns and records the purchase with the manager. A dress-up item goes through a
 * parent gate and then an in-app purchase. The drag handlers share the static
 * CollectionManager.draggingObject, so only one thumbnail's copy moves at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CollectionThumbnail : MonoBehaviour, IBeginDragHandler,IDragHandler,IEndDragHandler
{
    /// <summary>
    /// Its dressType picks the path: NONE means an acorn-priced collectible, and any other value
    /// means a store-locked dress-up item.
    /// </summary>
    public CollectionThumbnailData itemData;
    /// <summary>
    /// Read only on the dress-up path. An id of 1 starts no purchase in OnPGSuccess.
    /// </summary>
    public PurchaseItem storeItemData;

    public int index;

    public CollectionManager manager;
    public GameObject collectionItemImage;
    public GameObject purchasePopupPrefab;
    public GameObject dressItemImagePrefab;

    public GameObject currentCharacter;

    /// <summary>
    /// World-space gap between the pointer and the copy, taken at drag start so the copy does not
    /// jump to the pointer. Its z is overwritten with 60.
    /// </summary>
    private Vector3 offset;
    private Transform thisObjectTransform;
    /// <summary>
    /// The dragged copy. It is created under the root in OnBeginDrag and destroyed in OnEndDrag.
    /// </summary>
    private GameObject contentImageObject;
    /// <summary>
    /// Set true only for a collectible that costs 0 acorns or has just been bought with acorns.
    /// While it is false, all three drag handlers do nothing.
    /// </summary>
    private bool canDrag;

    private GameObject lockImage;
    private GameObject lockImage_Store;

    private GameObject trailEffect;

    /// <summary>
    /// For a collectible, a cost of 0 hides the lock and allows dragging at once, and any positive
    /// cost shows the lock. Both lock labels show the cost even when the lock is hidden. Dress-up
    /// items are never draggable here, and their lockImage stays unassigned.
    /// </summary>
    public void Init()
    {
        if (itemData.dressType == DRESSUP_TYPE.NONE)
        {
            lockImage = transform.FindChild("Lock").gameObject;
            if (itemData.acornCost > 0)
            {
                canDrag = false;
                lockImage.SetActive(true);
            }
            else
            {
                canDrag = true;
                lockImage.SetActive(false);
            }

            lockImage.transform.FindChild("Image/Text1").GetComponent<Text>().text = itemData.acornCost.ToString();
            lockImage.transform.FindChild("Image/Text2").GetComponent<Text>().text = itemData.acornCost.ToString();
        }
        else
        {
            canDrag = false;
        }

        thisObjectTransform = GetComponent<RectTransform>();
    }
		
    /// <summary>
    /// When the balance covers the cost, a confirmation popup appears; an equal balance counts, so
    /// 30 acorns cover a cost of 30. Otherwise an information popup shows the cost. Dress-up items
    /// skip the acorn check and open the parent gate instead.
    /// </summary>
    public void OnClickLock()
    {
        SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);

        if (itemData.dressType == DRESSUP_TYPE.NONE)
        {
            if (GameEconomyManager.availableAcorns >= itemData.acornCost)
            {
                PopUpInfo popUpInfo = new PopUpInfo();
                popUpInfo.type = PopUpType.PURCHASE_CONFIRMATION;

                popUpInfo.isAcornCurrency = true;
                popUpInfo.yesDelegate = YesDelegate_AcornPurchase;

                popUpInfo.description = Localization.instance.GetLocalizedText("Unlock for");
                popUpInfo.acornsText = itemData.acornCost.ToString() + " ?";

                if (itemData.dressType != DRESSUP_TYPE.NONE)
                    popUpInfo.imagePath = "Sprites/Collections/dressup/" + itemData.dressType.ToString().ToLower() + "/Thumbnails/" + itemData.imageName;
                else
                    popUpInfo.imagePath = "Sprites/Collections/" + itemData.collectionType.ToString().ToLower() + "/Thumbnails/" + itemData.imageName;

                Utility.sharedInstance.CreatePopUp(popUpInfo, transform.root);
            }
            else
            {
                PopUpInfo popUpInfo = new PopUpInfo();
                popUpInfo.type = PopUpType.PURCHASE_INFORMATION;

                popUpInfo.isAcornCurrency = true;
                popUpInfo.description = Localization.instance.GetLocalizedText("You need");
                popUpInfo.acornsText = itemData.acornCost.ToString();

                if (itemData.dressType != DRESSUP_TYPE.NONE)
                    popUpInfo.imagePath = "Sprites/Collections/dressup/" + itemData.dressType.ToString().ToLower() + "/Thumbnails/" + itemData.imageName;
                else
                    popUpInfo.imagePath = "Sprites/Collections/" + itemData.collectionType.ToString().ToLower() + "/Thumbnails/" + itemData.imageName;

                Utility.sharedInstance.CreatePopUp(popUpInfo, transform.root);
            }
        }
        else
        {
            ParentGateInfo info = new ParentGateInfo();
            info.SuccessDelegate = OnPGSuccess;

            Utility.sharedInstance.CreateParentGate(info, transform.root);
        }
    }

    /// <summary>
    /// Runs only from the confirmation popup, which was shown only when the balance covered the
    /// cost. The unlock is recorded by collection type and image name.
    /// </summary>
    public void YesDelegate_AcornPurchase()
    {
        lockImage.SetActive(false);

        if (itemData.dressType == DRESSUP_TYPE.NONE)
        {
            canDrag = true;
        }
			
        GameEconomyManager.RemoveAcorns(itemData.acornCost);
        manager.EditCollectiblePurchaseStatus(itemData.collectionType, itemData.imageName);
    }
		
    /// <summary>
    /// Called when the parent gate succeeds. It passes OnPurchaseSuccess as the success callback
    /// for the store product.
    /// </summary>
    public void OnPGSuccess()
    {
        if (storeItemData.id != 1)
        {
            IAP.instance.InitPurchase(storeItemData.productID, OnPurchaseSuccess, null);
        }
    }
		
    /// <summary>
    /// Marks the product as purchased with the store data handler, then clears the store lock on
    /// the whole tray.
    /// </summary>
    public void OnPurchaseSuccess(string id)
    {
        PopUpInfo popUpInfo = new PopUpInfo();
        popUpInfo.type = PopUpType.INFORMATION;
        popUpInfo.description = storeItemData.packName + " purchased.\nLet's play!";
        Utility.sharedInstance.CreatePopUp(popUpInfo, transform.root);

        StoreDataHandler.sharedInstance.PurchasedSucess(id);

        UnlockItem();
    }

    /// <summary>
    /// Hides the Lock_Store child of every child of this thumbnail's parent, this thumbnail
    /// included, so one pack purchase unlocks every item in the tray.
    /// </summary>
    private void UnlockItem()
    {
        Transform parent = transform.parent;

        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).FindChild("Lock_Store").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Claims the shared draggingObject slot. A drag that starts while another thumbnail holds the
    /// slot is ignored until that drag ends. A collectible drags a clone of this thumbnail. A dress
    /// item loads its sprite into the prefab and clones that: hairbands read from the Images/1
    /// folder, and dresses are shown at half scale.
    /// </summary>
    public void OnBeginDrag(PointerEventData data)
    {
        if (canDrag)
        {
            if (CollectionManager.draggingObject == null)
            {
                CollectionManager.draggingObject = gameObject;

                if (itemData.collectionType == COLLECTION_TYPE.CHARACTERS)
                    SoundManager.Instance.PlayClip("Sounds/Features/character tap", 1f, false);
                else if(itemData.collectionType != COLLECTION_TYPE.DRESSUP)
                    SoundManager.Instance.PlayClip("Sounds/Features/item pick", 1f, false);

                if (itemData.dressType != DRESSUP_TYPE.NONE)
                {
                    if (itemData.dressType == DRESSUP_TYPE.HAIRBAND)
                        dressItemImagePrefab.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Collections/dressup/" + itemData.dressType.ToString().ToLower() + "/Images/1/" + itemData.imageName);
                    else
                        dressItemImagePrefab.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Collections/dressup/" + itemData.dressType.ToString().ToLower() + "/Images/" + itemData.imageName);

                    // With instantiateInWorldSpace set to true, the clone keeps the source's world
                    // position after it is parented to the root.
                    contentImageObject = Instantiate(dressItemImagePrefab, transform.root,true);

                    if (itemData.dressType == DRESSUP_TYPE.DRESS)
                        contentImageObject.transform.localScale = new Vector3(.5f, .5f, .5f);
                    else
                        contentImageObject.transform.localScale = Vector3.one;

                    contentImageObject.GetComponent<Image>().SetNativeSize();
                }
                else
                    contentImageObject = Instantiate(gameObject, transform.root,true);

                // Every cloned object needs a CollectionTrail child. The trail is switched on only
                // for the copy.
                trailEffect = contentImageObject.transform.FindChild("CollectionTrail").gameObject;
                trailEffect.SetActive(true);

                // The screen point carries the thumbnail's z, so the world point is taken at that
                // depth before the offset is measured.
                offset = Camera.main.ScreenToWorldPoint(GetMouseScreenPoint()) - contentImageObject.transform.position;
                offset.z = 60f;

                contentImageObject.AddComponent<IgnoreRaycast>();

                // These statics publish what is being dragged, for other code to read.
                CollectionManager.currentDressType = itemData.dressType;
                CollectionManager.currentCollectionType = itemData.collectionType;
                CollectionManager.currentItemName = itemData.imageName;
            }
        }
    }

    /// <summary>
    /// Only the thumbnail that holds the drag slot moves its copy. A collectible keeps its grab
    /// offset, while a dress item's position is set right at the pointer. z is fixed at 60 in both
    /// cases.
    /// </summary>
    public void OnDrag(PointerEventData data)
    {
        if (canDrag)
        {
            if (CollectionManager.draggingObject == this.gameObject)
            {
                Vector3 pos = Vector3.zero;
                if (itemData.dressType != DRESSUP_TYPE.NONE)
                    pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                else
                    pos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - offset;

                pos.z = 60f;
                contentImageObject.transform.position = pos;
            }
        }
    }

    /// <summary>
    /// Frees the shared slot before the drop is checked, so a new drag can start even when this
    /// drop is rejected.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (canDrag)
        {
            if (CollectionManager.draggingObject == this.gameObject)
            {
                CollectionManager.draggingObject = null;

                if (itemData.collectionType == COLLECTION_TYPE.CHARACTERS)
                    SoundManager.Instance.PlayClip("Sounds/Features/character drop", 1f, false);
                else if(itemData.collectionType != COLLECTION_TYPE.DRESSUP)
                    SoundManager.Instance.PlayClip("Sounds/Features/item drop", 1f, false);

                // Unity's Destroy takes effect at the end of the frame, so the copy's position is
                // still readable further down.
                Destroy(contentImageObject);

                // Drops count only over an object named "Image" or "CollectionContent", not over
                // nothing.
                if (eventData.pointerEnter == null || eventData.pointerEnter.name != "Image" && eventData.pointerEnter.name != "CollectionContent")
                    return;

                if (itemData.dressType == DRESSUP_TYPE.NONE)
                {
                    if (itemData.collectionType == COLLECTION_TYPE.CHARACTERS)
                        this.gameObject.AddComponent<IgnoreRaycast>();

                    // Spawns the item at the place where the copy was dropped.
                    manager.InstantiateCollectionItem(itemData, contentImageObject.transform.position, null, null, false);
                }
                else
                {
                    // A dress item is applied only when the manager allows it and a current target
                    // exists.
                    if (CollectionManager.canAssignItem && CollectionManager.currentDressOn != null)
                        CollectionManager.currentDressOn.AssignDressItem();
                }
            }
        }
    }

    /// <summary>
    /// Applies the current dress item to the current target on a plain click, without any drag.
    /// </summary>
    public void OnClickItem()
    {
        CollectionManager.currentDressOn.AssignDressItem();
    }

    /// <summary>
    /// ScreenToWorldPoint reads z as the distance from the camera, so the thumbnail's z is put in
    /// place of the pointer's 0.
    /// </summary>
    private Vector3 GetMouseScreenPoint()
    {
        Vector3 mousePoint = Input.mousePosition;
        mousePoint.z = thisObjectTransform.position.z;
        return mousePoint;
    }
}
