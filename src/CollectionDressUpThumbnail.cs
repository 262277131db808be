/*
 * A dress-up tray thumbnail that toggles one outfit piece on a character, or starts the unlock
 * flow when its pack is not owned. Init must run first, after currentCharacter and selectedPack
 * are set. A click on an owned item either selects it, clearing same-type siblings and publishing
 * the choice through CollectionManager's static fields, or deselects it by blanking that slot in
 * dressUpData and reapplying it. A click on an unowned item goes through a parent gate to
 * purchase, and UnlockItem then hides the locks.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionDressUpThumbnail : MonoBehaviour
{
    public CollectionThumbnailData itemData;
    public GameObject currentCharacter;
    public ProductID selectedPack;
    /// <summary>
    /// Init replaces this instance with the character FashionManager's itemData; ResetDressup edits
    /// this object before it is written back to the character.
    /// </summary>
    public DressUpData dressUpData = new DressUpData();
    /// <summary>
    /// True while this item is worn; it flips only at the end of each owned click, so the helpers
    /// called during the click see the state from before it.
    /// </summary>
    public bool isSelected;
    Transform lockImage;
    // Use this for initialization
    public void Init()
    {
        // Looked up by path from the hierarchy root, so the thumbnail must sit under a root that
        // has DressUpPanel/TrayBg/Image_Lock.
        lockImage = transform.root.Find("DressUpPanel/TrayBg/Image_Lock");
        dressUpData = currentCharacter.GetComponent<FashionManager>().itemData;
        transform.GetComponent<Button>().onClick.AddListener(OnClickItem);
        if (StoreDataHandler.sharedInstance.IsproductPurchased(selectedPack))
        {
            lockImage.gameObject.SetActive(false);
        }
        else
        {
            lockImage.gameObject.SetActive(true);
        }
    }

    public void OnClickItem()
    {

        SoundManager.Instance.PlayClip("Sounds/Features/item pick", 1f, false);
        if (StoreDataHandler.sharedInstance.IsproductPurchased(selectedPack))
        {
            lockImage.gameObject.SetActive(false);
            if (!isSelected)
            {
                // Clears isSelected on every same-type sibling, this one included, before it is
                // set true below; thumbnails of other dress types keep their state.
                ChangeThumbnailState();
                CollectionManager.currentItemName = itemData.imageName;
                CollectionManager.canAssignItem = true;
                CollectionManager.currentDressOn = currentCharacter.GetComponent<FashionManager>();
                CollectionManager.currentDressType = itemData.dressType;
                CollectionManager.currentDressOn.AssignDressItem();
                // Runs while isSelected is still false, so it takes its select branch and moves
                // the glow and checkmark to this thumbnail.
                HandleGlowImage();
                isSelected = true;
            }
            else
            {
                // Deselect path: the slot for this dress type is blanked in dressUpData, and the
                // edited data is put back on the character and reapplied with AssignDressUpData.
                ResetDressup();
                currentCharacter.GetComponent<FashionManager>().itemData = dressUpData;
                CollectionManager.canAssignItem = true;
                CollectionManager.currentDressOn = currentCharacter.GetComponent<FashionManager>();
                CollectionManager.currentDressType = itemData.dressType;
                CollectionManager.currentDressOn.AssignDressUpData(dressUpData);

                // Runs while isSelected is still true, so it only hides this thumbnail's glow and
                // checkmark.
                HandleGlowImage();
                isSelected = false;
            }
        }
        else
        {
            lockImage.gameObject.SetActive(true);
            // When offline, no parent gate is shown; an information popup with localized text says
            // a connection is needed.
            if (Utility.CheckInternetConnectivity())
            {
                ParentGateInfo parentInfo = new ParentGateInfo();
                parentInfo.SuccessDelegate = OnPGSuccess;
                Utility.sharedInstance.CreateParentGate(parentInfo, transform.root);


            }
            else
            {
                PopUpInfo popUpInfo = new PopUpInfo();
                popUpInfo.description = Localization.instance.GetLocalizedText("You need an Internet connection");
                popUpInfo.type = PopUpType.INFORMATION;
                Utility.sharedInstance.CreatePopUp(popUpInfo, transform.root);
            }
        }

    }
    public void OnPGSuccess()
    {
        // Nothing is bought when the pack's details carry id 1. Otherwise the store purchase runs,
        // except for bundle identifiers containing the given text, where success is called
        // directly with the product id.
        if (StoreDataHandler.sharedInstance.GetDetails(selectedPack).id != 1)
        {
            if (!Application.bundleIdentifier.ToLower().Contains("valmera"))
                IAP.instance.InitPurchase(StoreDataHandler.sharedInstance.GetDetails(selectedPack).productID, OnPurchaseSuccess, null);
            else
                OnPurchaseSuccess(StoreDataHandler.sharedInstance.GetDetails(selectedPack).productID);
        }
    }
    public void OnPurchaseSuccess(string id)
    {
        PopUpInfo popUpInfo = new PopUpInfo();
        popUpInfo.type = PopUpType.INFORMATION;
        popUpInfo.description = StoreDataHandler.sharedInstance.GetDetails(selectedPack).packName + " purchased.\nLet's play!";
        Utility.sharedInstance.CreatePopUp(popUpInfo, transform.root);
        // The purchase is recorded after the popup is created, and UnlockItem then hides the locks
        // without waiting for the popup to close.
        StoreDataHandler.sharedInstance.PurchasedSucess(id);
        UnlockItem();
    }
    private void UnlockItem()
    {
        // Only PACK1 to PACK3 hide their store lock on CharacterDressUp together with the tray
        // lock; any other pack value leaves both locks shown.
        switch (selectedPack)
        {
            case ProductID.PACK1:
                transform.root.Find("DressUpPanel").GetComponent<CharacterDressUp>().lockImage_Store_Pack1.SetActive(false);
                lockImage.gameObject.SetActive(false);
                break;
            case ProductID.PACK2:
                transform.root.Find("DressUpPanel").GetComponent<CharacterDressUp>().lockImage_Store_Pack2.SetActive(false);
                lockImage.gameObject.SetActive(false);
                break;
            case ProductID.PACK3:
                transform.root.Find("DressUpPanel").GetComponent<CharacterDressUp>().lockImage_Store_Pack3.SetActive(false);
                lockImage.gameObject.SetActive(false);
                break;

        }
    }
    void ChangeThumbnailState()
    {
        Transform parent = transform.parent;
        for (int i = 0; i < parent.childCount; i++)
        {
            // Every child of the parent must carry a CollectionDressUpThumbnail, or GetComponent
            // yields null and reading itemData fails.
            if (parent.GetChild(i).GetComponent<CollectionDressUpThumbnail>().itemData.dressType == this.itemData.dressType)
            {
                parent.GetChild(i).GetComponent<CollectionDressUpThumbnail>().isSelected = false;
            }
        }
    }

    void HandleGlowImage()
    {
        if (!isSelected)
        {
            // Hides the glow and checkmark on all same-type siblings, then shows them on this one,
            // so at most one item per dress type looks picked.
            Transform parent = transform.parent;
            for (int i = 0; i < parent.childCount; i++)
            {
                if (parent.GetChild(i).GetComponent<CollectionDressUpThumbnail>().itemData.dressType == this.itemData.dressType)
                {
                    parent.GetChild(i).Find("Image_Glow").gameObject.SetActive(false);
                    parent.GetChild(i).Find("Image_Checkmark").gameObject.SetActive(false);
                }
            }
            transform.FindChild("Image_Glow").gameObject.SetActive(true);
            transform.FindChild("Image_Checkmark").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("Image_Glow").gameObject.SetActive(false);
            transform.FindChild("Image_Checkmark").gameObject.SetActive(false);
        }
    }
    private void ResetDressup()
    {
        // Some slots are reset to the character's GameObject name, others to an empty string with
        // the matching Image under Image/Assets disabled. DRESS also empties dressName; TOP and
        // SKIRT both reset skirt and top together.
        switch (this.itemData.dressType)
        {
            case DRESSUP_TYPE.DRESS:
                dressUpData.dressName = string.Empty;
                dressUpData.skirtName = this.currentCharacter.name;
                dressUpData.topName = this.currentCharacter.name;
                break;
            case DRESSUP_TYPE.TOP:
                dressUpData.skirtName = this.currentCharacter.name;
                dressUpData.topName = this.currentCharacter.name;
                break;
            case DRESSUP_TYPE.SKIRT:
                dressUpData.skirtName = this.currentCharacter.name;
                dressUpData.topName = this.currentCharacter.name;
                break;
            case DRESSUP_TYPE.SHOES:
                dressUpData.shoeName = this.currentCharacter.name;
                break;
            case DRESSUP_TYPE.HAIRBAND:
                dressUpData.hairBand = this.currentCharacter.name;
                currentCharacter.transform.Find("Image").Find("Assets").Find("hairband").GetComponent<Image>().enabled = false;
                break;
            case DRESSUP_TYPE.GLASS:
                dressUpData.glass = string.Empty;
                currentCharacter.transform.Find("Image").Find("Assets").Find("glass").GetComponent<Image>().enabled = false;
                break;
            case DRESSUP_TYPE.FAIRY:
                // Fairy items named 6 to 9 clear the stick slot the same way STICK does; any other
                // fairy item clears both fairy side slots and hides both of their images.
                if (itemData.imageName == "6" || itemData.imageName == "7" || itemData.imageName == "8" || itemData.imageName == "9")
                {
                    dressUpData.stick = string.Empty;
                    currentCharacter.transform.Find("Image").Find("Assets").Find("stick").GetComponent<Image>().enabled = false;
                }
                else
                {
                    dressUpData.fairyBackSide = string.Empty;
                    dressUpData.fairyFrontSide = string.Empty;
                    currentCharacter.transform.Find("Image").Find("Assets").Find("fairyfrontside").GetComponent<Image>().enabled = false;
                    currentCharacter.transform.Find("Image").Find("Assets").Find("fairybackside").GetComponent<Image>().enabled = false;
                }
                break;
            case DRESSUP_TYPE.STICK:
                dressUpData.stick = string.Empty;
                currentCharacter.transform.Find("Image").Find("Assets").Find("stick").GetComponent<Image>().enabled = false;
                break;
        }
    }


}

/// <summary>
/// Names of the items worn in each slot; ResetDressup sets a cleared slot to an empty string or to
/// the character's name, depending on the slot.
/// </summary>
[System.Serializable]
public class DressUpData
{
    public string skirtName;
    public string topName;
    public string dressName;
    public string shoeName;
    public string hairBand;
    public string glass;
    public string fairyFrontSide;
    public string fairyBackSide;
    public string stick;
}
