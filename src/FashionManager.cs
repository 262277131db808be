/*
 * Dresses one collection character made of stacked Image layers, one per clothing slot, and
 * mirrors each visible choice into a DressUpData record, itemData. Init must run first: it finds
 * the layers, picks a new or saved record and, for a new character, applies default top, skirt,
 * shoes and hairband art named after defaultItemNumber. Pointer enter and exit publish this
 * instance through CollectionManager's static canAssignItem and currentDressOn, and
 * AssignDressItem then puts on the item named by currentItemName for currentDressType and clears
 * both. AssignDressUpData redraws the layers from a stored record, and RemoveCharacterFromScene
 * reports this character as no longer placed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FashionManager : MonoBehaviour ,IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Holds the names of the sprites shown per slot; an empty string marks an empty slot.
    /// </summary>
    public DressUpData          itemData;

    private GameObject          Assets;
    private GameObject          resizeTools;

    private Image               skirt;
    private Image               top;
    private Image               dress;
    private Image               shoes;
    private Image               hairband;
    private Image               glass;
    private Image               fairyFront;
    private Image               fairyBack;
    private Image               stick;

    /// <summary>
    /// When true, Init and AssignDressItem show the child named Resiziers, which must then exist
    /// under this object.
    /// </summary>
    public bool                 isNeed; // Assigns if the resize tool is needed
    private string              resourcePath;
    /// <summary>
    /// Used as the default item name in each slot folder, as this character's own hairband
    /// subfolder and as its id in the CHARACTERS collection.
    /// </summary>
    public string               defaultItemNumber;

    public void Init(bool isNew, DressUpData savedData)
    {
        if (isNeed)
        {
            resizeTools = transform.FindChild("Resiziers").gameObject;
        }

        // A saved record is taken as is; the layers are not redrawn here, since AssignDressUpData
        // is the method that draws a record.
        if (isNew)
        {
            itemData = new DressUpData();
        }
        else
        {
            itemData = savedData;
        }

        // Every sprite path below starts here; with defaultItemNumber 2 the default top loads from
        // Sprites/Collections/dressup/top/Images/2 in a Resources folder.
        resourcePath = "Sprites/Collections/dressup/";

        // The layer lookups must run before the SetDefault calls below, which write to these
        // Images.
        Assets  = transform.FindChild("Image/Assets").gameObject;
        Assets.SetActive(true);

        transform.FindChild("Image").GetComponent<BoxCollider2D>().enabled = true;
        skirt       = Assets.transform.FindChild("skirt").GetComponent<Image>();
        top         = Assets.transform.FindChild("top").GetComponent<Image>();
        dress       = Assets.transform.FindChild("dress").GetComponent<Image>();
        shoes       = Assets.transform.FindChild("shoes").GetComponent<Image>();
        hairband    = Assets.transform.FindChild("hairband").GetComponent<Image>();
        glass       = Assets.transform.FindChild("glass").GetComponent<Image>();
        fairyFront  = Assets.transform.FindChild("fairyfrontside").GetComponent<Image>();
        fairyBack   = Assets.transform.FindChild("fairybackside").GetComponent<Image>();
        stick       = Assets.transform.FindChild("stick").GetComponent<Image>();

        // Initialize new default dress up data
        if (isNew)
        {
            if (isNeed)
            {
                resizeTools.SetActive(true);
            }
            // A new character starts in top, skirt, shoes and hairband; the dress and accessory
            // layers are hidden and their names cleared so the record matches the screen.
            SetDefaultTop();
            SetDefaultSkirt();
            SetDefaultShoes();
            SetDefaultHairband();
            dress.enabled       = false;
            glass.enabled       = false;
            fairyFront.enabled  = false;
            fairyBack.enabled   = false;
            stick.enabled       = false;

            itemData.glass          = string.Empty;
            itemData.dressName      = string.Empty;
            itemData.fairyFrontSide = string.Empty;
            itemData.fairyBackSide = string.Empty;
            itemData.stick          = string.Empty;
        }
    }

    public void OnPointerEnter(PointerEventData data)
    {
        // While the pointer is over this character it is the drop target; AssignDressItem and
        // OnPointerExit reset both fields.
        CollectionManager.canAssignItem = true;
        CollectionManager.currentDressOn = this;
    }
     
    private void SetDefaultTop()
    {
        // A top and skirt exclude the dress, so the dress layer is hidden and its name cleared.
        dress.enabled       = false;
        top.enabled         = true;
        top.sprite          = Resources.Load<Sprite>(resourcePath + "top/Images/" + defaultItemNumber);
        itemData.dressName  = string.Empty;
        // The sprite name, not its path, is stored; a path whose sprite does not load leaves
        // top.sprite null and reading its name throws.
        itemData.topName    = top.sprite.name;
    }

    private void SetDefaultSkirt()
    {
        dress.enabled       = false;
        skirt.enabled       = true;
        skirt.sprite        = Resources.Load<Sprite>(resourcePath + "skirt/Images/" + defaultItemNumber);
        itemData.dressName  = string.Empty;
        itemData.skirtName  = skirt.sprite.name;
    }

    private void SetDefaultShoes()
    {
        shoes.enabled       = true;
        shoes.sprite        = Resources.Load<Sprite>(resourcePath + "shoes/Images/" + defaultItemNumber);
        itemData.shoeName   = shoes.sprite.name;
    }

    private void SetDefaultHairband()
    {
        hairband.enabled = true;
        // Hairband art sits in a subfolder per character,
        // hairband/Images/<defaultItemNumber>/<item>; when nothing loads there the layer is hidden
        // and the slot recorded empty instead of failing.
        if (Resources.Load<Sprite>(resourcePath + "hairband/Images/" + defaultItemNumber + "/" + defaultItemNumber) != null)
        {
            hairband.sprite = Resources.Load<Sprite>(resourcePath + "hairband/Images/" + defaultItemNumber  + "/" + defaultItemNumber);
            itemData.hairBand = hairband.sprite.name;
        }
        else
        {
            hairband.enabled = false;
            itemData.hairBand = string.Empty;
        }
    }

    // Assign dress items to a character
    public void AssignDressItem()
    {
        if (isNeed)
        {
            resizeTools.SetActive(true);
        }

        SoundManager.Instance.PlayClip("Sounds/Popup_OK", 1f);

        switch (CollectionManager.currentDressType)
        {
            case DRESSUP_TYPE.DRESS:
                // A dress replaces both top and skirt, so both layers hide and their names are
                // cleared.
                skirt.enabled = false;
                top.enabled = false;
                dress.enabled = true; 
                dress.sprite = Resources.Load<Sprite>(resourcePath + "dress/Images/" + CollectionManager.currentItemName);
                itemData.dressName = dress.sprite.name;

                itemData.topName    = string.Empty;
                itemData.skirtName  = string.Empty;

                break;

            case DRESSUP_TYPE.TOP:
                // Switching from a dress to a top puts the default skirt back, which also hides
                // the dress. Example: a dress is on and top 4 is dropped; the default skirt
                // returns, then top 4 shows.
                if (dress.enabled)
                    SetDefaultSkirt();

                top.enabled = true;

                top.sprite = Resources.Load<Sprite>(resourcePath + "top/Images/" + CollectionManager.currentItemName);
                itemData.topName = top.sprite.name;

                break;

            case DRESSUP_TYPE.SKIRT:
                // Mirror of the top case: the default top comes back when a dress was on.
                if (dress.enabled)
                    SetDefaultTop();

                skirt.enabled = true;
                
                skirt.sprite = Resources.Load<Sprite>(resourcePath + "skirt/Images/" + CollectionManager.currentItemName);
                itemData.skirtName = skirt.sprite.name;

                break;

            case DRESSUP_TYPE.SHOES:
                shoes.enabled = true;
                shoes.sprite = Resources.Load<Sprite>(resourcePath + "shoes/Images/" + CollectionManager.currentItemName);
                itemData.shoeName = shoes.sprite.name;
                break;

            case DRESSUP_TYPE.HAIRBAND:

                // The item is looked up in this character's own hairband folder; an item with no
                // art there empties the slot.
                if (Resources.Load<Sprite>(resourcePath + "hairband/Images/" + defaultItemNumber + "/" + CollectionManager.currentItemName) == null)
                {
                    hairband.enabled = false;
                    itemData.hairBand = string.Empty;
                }
                else
                {
                    hairband.enabled = true;
                    hairband.sprite = Resources.Load<Sprite>(resourcePath + "hairband/Images/" + defaultItemNumber + "/" + CollectionManager.currentItemName);
                    itemData.hairBand = hairband.sprite.name;
                }
                break;

            case DRESSUP_TYPE.GLASS:
                glass.enabled   = true;
                glass.sprite    = Resources.Load<Sprite>(resourcePath + "glass/Images/" + CollectionManager.currentItemName);
                // SetNativeSize sizes the layer to the sprite's pixel size, so each accessory
                // keeps its own proportions.
                glass.SetNativeSize();
                itemData.glass = glass.sprite.name;
                break;

            case DRESSUP_TYPE.FAIRY:
                
                // Fairy items 6 to 9 load from fairy/Images into the stick layer and are recorded
                // as the stick; any other fairy item uses the back and front layers.
                if (CollectionManager.currentItemName == "6" || CollectionManager.currentItemName == "7" || CollectionManager.currentItemName == "8" || CollectionManager.currentItemName == "9")
                {
                    stick.enabled   = true;
                    stick.sprite    = Resources.Load<Sprite>(resourcePath + "fairy/Images/" + CollectionManager.currentItemName);
                    stick.SetNativeSize();
                    itemData.stick = stick.sprite.name;
                }
                else
                {

                    fairyBack.enabled   = true;
                    fairyBack.sprite    = Resources.Load<Sprite>(resourcePath + "fairy/Images/backside/" + CollectionManager.currentItemName);
                    fairyBack.SetNativeSize();
                    itemData.fairyBackSide = fairyBack.sprite.name;

                    // The back layer always gets art; the front layer is optional and is hidden
                    // and recorded empty when the item has none.
                    if (Resources.Load<Sprite>(resourcePath + "fairy/Images/frontside/" + CollectionManager.currentItemName) == null)
                    {
                        fairyFront.enabled  = false;
                        itemData.fairyFrontSide = string.Empty;
                    }
                    else
                    {
                        itemData.fairyFrontSide = fairyFront.sprite.name;

                        fairyFront.enabled = true;
                        fairyFront.sprite   = Resources.Load<Sprite>(resourcePath + "fairy/Images/frontside/" + CollectionManager.currentItemName);
                        fairyFront.SetNativeSize();
                        itemData.fairyFrontSide = fairyFront.sprite.name;
                    }
                }
                break;

            case DRESSUP_TYPE.STICK:
                stick.enabled = true;
                stick.sprite = Resources.Load<Sprite>(resourcePath + "stick/Images/" + CollectionManager.currentItemName);
                stick.SetNativeSize();
                itemData.stick = stick.sprite.name;
                break;

            case DRESSUP_TYPE.NONE:
                break;

            default:
                break;
        }

        // Cleared after every drop, NONE included, so one hover assigns at most one item.
        CollectionManager.canAssignItem = false;
        CollectionManager.currentDressOn = null;
    }

    public void OnPointerExit(PointerEventData data)
    {
        CollectionManager.canAssignItem = false;
        CollectionManager.currentDressOn = null;
    }

    public void AssignDressUpData(DressUpData data)
    {
        // Every layer is hidden first, so slots empty in the record stay hidden whatever was shown
        // before.
        top.enabled         = false;
        skirt.enabled       = false;
        dress.enabled       = false;

        shoes.enabled       = false;
        hairband.enabled    = false;
        glass.enabled       = false;

        fairyBack.enabled   = false;
        fairyFront.enabled  = false;
        stick.enabled       = false;

        if (data.topName != string.Empty)
        {
            dress.enabled   = false;
            top.enabled     = true;
            top.sprite      = Resources.Load<Sprite>(resourcePath + "top/Images/" + data.topName);
        }

        if (data.skirtName != string.Empty)
        {
            dress.enabled = false;
            skirt.enabled = true;
            skirt.sprite  = Resources.Load<Sprite>(resourcePath + "skirt/Images/" + data.skirtName);
        }

        // Checked after top and skirt, so a record with a dress name shows only the dress even if
        // top or skirt names are set too.
        if (data.dressName != string.Empty)
        {
            top.enabled     = false;
            skirt.enabled   = false;
            dress.enabled   = true;
            dress.sprite    = Resources.Load<Sprite>(resourcePath + "dress/Images/" + data.dressName);
        }

        if (data.shoeName != string.Empty)
        {
            shoes.enabled   = true;
            shoes.sprite    = Resources.Load<Sprite>(resourcePath + "shoes/Images/" + data.shoeName);
        }

        if (data.hairBand != string.Empty)
        {
            // Here, and for the fairy front below, the result goes to itemData rather than to
            // data: a hairband that loads records its sprite name, one that does not records an
            // empty slot.
            if (Resources.Load<Sprite>(resourcePath + "hairband/Images/" + defaultItemNumber + "/" + data.hairBand) == null)
            {
                hairband.enabled = false;
                itemData.hairBand = string.Empty;
            }
            else
            {
                hairband.enabled    = true;
                hairband.sprite     = Resources.Load<Sprite>(resourcePath + "hairband/Images/" + defaultItemNumber + "/" + data.hairBand);
                itemData.hairBand   = hairband.sprite.name;
            }
        }

        if (data.glass != string.Empty)
        {
            glass.enabled   = true;
            glass.sprite    = Resources.Load<Sprite>(resourcePath + "glass/Images/" + data.glass);
            glass.SetNativeSize();
        }

        if (data.fairyBackSide != string.Empty)
        {
            fairyBack.enabled = true;
            fairyBack.sprite = Resources.Load<Sprite>(resourcePath + "fairy/Images/backside/" + data.fairyBackSide);
            fairyBack.SetNativeSize();
            // The front layer is only considered when a back side is set; its art is optional.
            if (Resources.Load<Sprite>(resourcePath + "fairy/Images/frontside/" + data.fairyFrontSide) == null)
            {
                fairyFront.enabled = false;
                itemData.fairyFrontSide = string.Empty;
            }
            else
            {
                fairyFront.enabled  = true;
                fairyFront.sprite   = Resources.Load<Sprite>(resourcePath + "fairy/Images/frontside/" + data.fairyFrontSide);
                fairyFront.SetNativeSize();
            }
        }

        if (data.stick != string.Empty)
        {
            stick.enabled   = true;
            // Fairy items 6 to 9 are worn in the stick slot with their art from the fairy folder.
            if (data.stick == "6" || data.stick == "7" || data.stick == "8" || data.stick == "9")
                stick.sprite = Resources.Load<Sprite>(resourcePath + "fairy/Images/" + data.stick);
            else
                stick.sprite    = Resources.Load<Sprite>(resourcePath + "stick/Images/" + data.stick);
            stick.SetNativeSize();
        }
    }

    public void RemoveCharacterFromScene()
    {
        // Marks this character, by defaultItemNumber, as not placed in the CHARACTERS collection
        // through the CollectionManager on the root's Collections child.
        transform.root.FindChild("Collections").GetComponent<CollectionManager>().EditCollectiblePlacedStatus(COLLECTION_TYPE.CHARACTERS, defaultItemNumber, false);
        // If that category is open, OpenCharacterPanel is called again on the same manager.
        if (CollectionManager.currentCategory == COLLECTION_TYPE.CHARACTERS)
        {
            transform.root.FindChild("Collections").GetComponent<CollectionManager>().OpenCharacterPanel();
        }
    }

    private void SetHairband(string num)
    {
        // Sets a fixed anchored position and tilt of the hairband for items 1 to 5; any other item
        // leaves the transform as it is.
        switch (num)
        {
            case "1":
                hairband.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-66f, 393f, 0f);
                hairband.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0f, 0f, -30f));
                break;
            case "2":
                hairband.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-106f, 353f, 0f);
                hairband.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0f, 0f, -10f));
                break;
            case "3":
                hairband.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-111f, 374f, 0f);
                hairband.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                break;
            case "4":
                hairband.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-108f, 352f, 0f);
                hairband.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0f, 0f, -10f));
                break;
            case "5":
                hairband.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-83f, 400f, 0f);
                hairband.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0f, 0f, -30f));
                break;
            default:
                break;
        }
    }
}
