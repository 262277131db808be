/*
 * Runs the dress-up screen: a row of character slots under "Characters" in which the child at
 * index 2 is the one being dressed, plus three fashion-pack trays whose item thumbnails are built
 * from the dress-up catalog. Init must run first; it caches the UI transforms, takes the shared
 * saved-collections list, centres the character named by currentCharacter and sets the lock icons
 * and names for the three packs. Picking another slot swaps names with slot 2 and asks
 * CollectionManager to build the newly centred character, from saved data or else from the
 * character catalog. Confirming writes the centred character's outfit into the saved collections,
 * while backing out restores the outfit last saved. HUDManager.isdressUpOpen is set true in Init
 * and cleared on the Escape, Yes, No and Store exits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CharacterDressUp : MonoBehaviour
{
	[SerializeField] GameObject dressupThumbnail;

	public PurchaseItemsList storeItemData;
	/// <summary>
	/// Name of the child to centre when Init runs; if no child under Characters has this name, the
	/// index left from before (0 at first) is used.
	/// </summary>
	public string currentCharacter;
    /// <summary>
    /// Slot index the player chose; set by Init's name search and by AskToSaveCurrentCharacter,
    /// then passed to OnClickCharacter once the popup is answered.
    /// </summary>
    private int currentIndex;
	/// <summary>
	/// Pack that OnPGSuccess buys, whose name OnPurchaseSuccess shows and whose lock icon
	/// UnlockItem hides.
	/// </summary>
	private ProductID selectedPack;

	public Sprite normalSprite;
	public Sprite selectedSprite;

    public List<Image> Categories;

	/// <summary>
	/// Root folder under Resources for thumbnail sprites; set in Init and prefixed to every path
	/// built in PopulateCollectionThumbnails, so that coroutine needs Init to have run.
	/// </summary>
	private string resourcePath;

	/// <summary>
	/// Cached by Init: characters holds the slot row, collectionContent the placed items in the
	/// root scroll view, and scroll the tray ScrollRect whose children are cloned pack panels.
	/// </summary>
	Transform characters;
    Transform DressContent;
    Transform collectionContent;
    Transform scroll;
    CollectionManager collManager;

    /// <summary>
    /// Order matters here: PopulatedCollectionsData, collManager and characters are assigned before
    /// OnClickCharacter uses them, and the store JSON is read before the purchase checks that
    /// decide which lock icons show.
    /// </summary>
    public void Init()
	{
		HUDManager.isdressUpOpen = true;
		lockImage_Store_Pack1 = transform.FindChild("Categories/Button_Costumes/Image_Icon").gameObject;
		lockImage_Store_Pack2 = transform.FindChild("Categories/Button_Sleepwear/Image_Icon").gameObject;
		lockImage_Store_Pack3 = transform.FindChild("Categories/Button_Sunnywear/Image_Icon").gameObject;

		textPack_1 = transform.FindChild("Categories/Button_Costumes/Text").GetComponent<Text>();
		textPack_2 = transform.FindChild("Categories/Button_Sleepwear/Text").GetComponent<Text>();
		textPack_3 = transform.FindChild("Categories/Button_Sunnywear/Text").GetComponent<Text>();

        // Every InstantiateCollectionItem call on this screen goes to the CollectionManager on the
        // root "Collections" object.
        collManager = transform.root.FindChild("Collections").GetComponent<CollectionManager>();
		
		scroll = transform.FindChild ("TrayBg/Scroll");
        PopulatedCollectionsData = CollectionsDataHandler.sharedInstance.collectionsData;

        characters = transform.FindChild("Characters");
        collectionContent = transform.root.FindChild("ScrollRect/CollectionContent");

        // Find the slot whose name matches currentCharacter; with no match currentIndex keeps its
        // earlier value.
        for (int i = 0; i < characters.childCount; i++)
        {
            if (characters.GetChild(i).name == currentCharacter)
            {
                currentIndex = i;
                break;
            }
        }

        // If the found character already sits in slot 2, the swap exchanges the slot with itself,
        // only resetting its thumbnail before it is rebuilt.
        OnClickCharacter(currentIndex );

		resourcePath = "Sprites/Collections/";
	     
        DressContent = transform.FindChild("TrayBg/Content");

		// Loads store state so that IsproductPurchased and GetDetails below answer from current
		// data.
		StoreDataHandler.sharedInstance.ReadJSONData();

		// A lock icon stays visible only while its pack is not purchased.
		lockImage_Store_Pack1.SetActive(!StoreDataHandler.sharedInstance.IsproductPurchased(ProductID.com_galvivan_welliewishers_fashion1));
		lockImage_Store_Pack2.SetActive(!StoreDataHandler.sharedInstance.IsproductPurchased(ProductID.com_galvivan_welliewishers_fashion2));
		lockImage_Store_Pack3.SetActive(!StoreDataHandler.sharedInstance.IsproductPurchased(ProductID.com_galvivan_welliewishers_fashion3));

		// scroll's parent is TrayBg, so the item tray starts hidden until a pack button is
		// pressed.
		scroll.parent.gameObject.SetActive(false);

		textPack_1.text = StoreDataHandler.sharedInstance.GetDetails(ProductID.com_galvivan_welliewishers_fashion1).packName;
		textPack_2.text = StoreDataHandler.sharedInstance.GetDetails(ProductID.com_galvivan_welliewishers_fashion2).packName;
		textPack_3.text = StoreDataHandler.sharedInstance.GetDetails(ProductID.com_galvivan_welliewishers_fashion3).packName;

		transform.FindChild("Button_CloseTrayBG").gameObject.SetActive(false);
	}

	/// <summary>
	/// Only records the chosen slot and opens a confirmation; the switch itself happens in
	/// YesDelegate or NoDelegate, both of which end with OnClickCharacter(currentIndex).
	/// </summary>
	public void AskToSaveCurrentCharacter(int index)
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
        currentIndex = index;
		PopUpInfo _popup = new PopUpInfo ();
		_popup.type = PopUpType.CONFIRMATION;
		_popup.yesDelegate = YesDelegate;
		_popup.noDelegate = NoDelegate;
        _popup.description = Localization.instance.GetLocalizedText("Place your character in the garden before selecting a new friend.");
		Utility.sharedInstance.CreatePopUp (_popup, transform.root);
	}

	/// <summary>
	/// Escape leaves the screen only when no popup or parent gate is over it; unlike OnClickNo it
	/// restores no saved outfit, and unlike OnClickYes it saves nothing.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !Utility.sharedInstance.isPopUpOpen && gameObject.activeSelf && !Utility.sharedInstance.isParentGateOpen) 
		{
			HUDManager.isdressUpOpen = false;
			gameObject.SetActive (false);
		}
	}

	void YesDelegate ()
	{
		// Saving must come before OnClickCharacter, which renames slot 2 to the new character;
		// saving afterwards would store the outfit under the wrong name.
		SaveData(characters.GetChild (2).name);
		Destroy(transform.root.FindChild ("Panel_PopUp").gameObject);

        OnClickCharacter(currentIndex);
	}

	void NoDelegate ()
	{
		// Switches without calling SaveData.
		Destroy(transform.root.FindChild ("Panel_PopUp").gameObject);
        OnClickCharacter(currentIndex);
	}

	/// <summary>
	/// Swaps the chosen slot with centre slot 2 by name: slot 2 takes the chosen name, the chosen
	/// slot takes the old centre name and thumbnail. Example with slots A,B,C,D,E and index 0: slot
	/// 2 becomes A, slot 0 becomes C and shows C's thumbnail, then A is built at slot 2's anchored
	/// position.
	/// </summary>
	public void OnClickCharacter(int index)
	{
		string newCurrentChar = characters.GetChild (2).name;
        string newSelectedChar = characters.GetChild(index).name;

        // Slot 2's anchored position is where the rebuilt character is placed.
        Vector3 newCurrentCharPos = characters.GetChild(2).GetComponent<RectTransform>().anchoredPosition3D;
        Vector3 newSelCharPos = characters.GetChild(index).GetComponent<RectTransform>().anchoredPosition3D;

        characters.GetChild (2).name = newSelectedChar;
		// The thumbnail is loaded by character name from one fixed folder, so each character name
		// needs a sprite of that name there.
		characters.GetChild (index).GetChild (0).GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Sprites/Collections/characters/Thumbnails/" + newCurrentChar);
		characters.GetChild (index).name = newCurrentChar;

        // Declared outside the loop so the fallback test below can tell whether the search ended
        // with a break.
        int charIndex = 0;
        // Character handling 
        if(PopulatedCollectionsData != null)
        {
            // Uses the saved entry for this character if there is one, writing a 0.85 scale into
            // that entry in the list; entries with the same image name but another collection type
            // are skipped.
            for (charIndex = 0; charIndex < PopulatedCollectionsData.Count; charIndex++)
            {
                if (PopulatedCollectionsData[charIndex].imageName == newSelectedChar)
                {
                    if (PopulatedCollectionsData[charIndex].collectionType == COLLECTION_TYPE.CHARACTERS.ToString().ToLower())
                    {
                        PopulatedCollectionsData[charIndex].scale = new Vector3(0.85f, 0.85f, 0.85f);
                        collManager.InstantiateCollectionItem(null, newCurrentCharPos, PopulatedCollectionsData[charIndex], characters, true);
                        break;
                    }
                }
            }
        }

        // Reached when nothing was saved for this character: the list is null or the loop ran to
        // Count without a break. A catalog entry is turned into thumbnail data with an empty
        // resource path and built instead.
        if (PopulatedCollectionsData == null || charIndex >= PopulatedCollectionsData.Count)
        {
            for (int i = 0; i < CollectionManager.CharactersCollectibleData.Collectibles.Count; i++)
            {
                if (CollectionManager.CharactersCollectibleData.Collectibles[i].name == newSelectedChar)
                {
                    CollectionThumbnailData data = new CollectionThumbnailData();
                    data.acornCost = CollectionManager.CharactersCollectibleData.Collectibles[i].acornCost;
                    data.collectionType = CollectionManager.CharactersCollectibleData.Collectibles[i].collectionType;
                    data.dressType = CollectionManager.CharactersCollectibleData.Collectibles[i].dressType;
                    data.imageName = CollectionManager.CharactersCollectibleData.Collectibles[i].name;
                    data.resourcePath = string.Empty;

                    collManager.InstantiateCollectionItem(data, newCurrentCharPos, null, characters, true);
                    break;
                }
            }
        }
    }

	/// <summary>
	/// Saves the centred character's outfit, then closes the screen.
	/// </summary>
	public void OnClickYes()
	{
		HUDManager.isdressUpOpen = false;
		SoundManager.Instance.PlayClip ("Sounds/Dressup/dress up_check button", 1f, false);
		
        SaveData(characters.GetChild (2).name);

        this.gameObject.SetActive(false);
    }

	/// <summary>
	/// Leaves without saving: logs the exit from dress-up and the entry to the collections screen,
	/// then puts the centred character's saved dress-up data back onto its FashionManager.
	/// </summary>
	public void OnClickNo()
	{

		HUDManager.isdressUpOpen = false;
		Analytics.Instance.AddExitEvent ("minigame_dressup", ESCENES.COLLECTIONS.ToString().ToLower() + "_" + SessionData.CURRENT_CHARACTER.ToString().ToLower() , "s_dressup", true, string.Empty);
		Analytics.Instance.AddEnterEvent ("s_" + ESCENES.COLLECTIONS.ToString().ToLower() + "_" + SessionData.CURRENT_CHARACTER.ToString().ToLower());
		SoundManager.Instance.PlayClip ("Sounds/Dressup/dress up_back button",1f, false);

        if (PopulatedCollectionsData != null)
        {
            // No break here, so if several saved character entries share the name, the last one's
            // data is the one applied.
            for (int i = 0; i< PopulatedCollectionsData.Count; i++)
            {
                if (PopulatedCollectionsData[i].imageName == characters.GetChild(2).name)
                {
                    if (PopulatedCollectionsData[i].collectionType == COLLECTION_TYPE.CHARACTERS.ToString().ToLower())
                    {
                        characters.GetChild(2).GetComponent<FashionManager>().itemData = PopulatedCollectionsData[i].dressupData;
                        string name = CollectionsDataHandler.sharedInstance.collectionsData[i].dressupData.dressName;
                        Debug.Log(name);
                        Debug.Log(PopulatedCollectionsData[i].dressupData.dressName);
                    }
                }
            }
        }

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds the named character to the collection when it has no saved entry, otherwise updates its
    /// saved outfit. Both callers pass slot 2's name, which is also where the new entry's imageName
    /// comes from.
    /// </summary>
    void SaveData(string name)
	{
        CollectionsSaveData _data = new CollectionsSaveData();

        if (PopulatedCollectionsData!= null)
        {
            for (int i = 0; i < PopulatedCollectionsData.Count; i++)
            {
                if (PopulatedCollectionsData[i].imageName == name && PopulatedCollectionsData[i].collectionType == COLLECTION_TYPE.CHARACTERS.ToString().ToLower())
                {
                    _data = PopulatedCollectionsData[i];
                    break;
                }
            }
        }

        // An id of 0 is treated as no saved entry found, so the fresh object made above falls into
        // this branch.
        if (_data.id == 0)
        {
            Debug.Log("Character not available");
            CollectionsSaveData data = new CollectionsSaveData();
            data.imageName = characters.GetChild(2).name;
            data.collectionType = COLLECTION_TYPE.CHARACTERS.ToString().ToLower();
            // Position comes from GetPosition by name, scale is full size, and the outfit is the
            // one slot 2 wears now; CollectionManager gets it with no parent and a zero position
            // argument.
            data.position = GetPosition(name);
            data.scale = new Vector3(1f, 1f, 1f);
            data.dressupData = characters.GetChild(2).GetComponent<FashionManager>().itemData;
            collManager.InstantiateCollectionItem(null, Vector3.zero, data, null, false);
        }
        else
        {
            Debug.Log("Character is available");
            EditCharacterData();
        }
	}

    /// <summary>
    /// Maps names "1" to "5" to fixed x offsets; any other name gives Vector3.zero. Example: "3"
    /// gives (200, 0, 0).
    /// </summary>
    Vector3 GetPosition(string name)
    {
        Vector3 pos = Vector3.zero;

        switch (name)
        {
            case "1":
                pos = new Vector3(-400f, 0, 0);
                break;
            case "2":
                pos = new Vector3(-200f, 0, 0);
                break;
            case "3":
                pos = new Vector3(200f, 0, 0);
                break;
            case "4":
                pos = new Vector3(400f, 0, 0);
                break;
            case "5":
                pos = new Vector3(600f, 0, 0);
                break;
        }
        return pos;
    }

    /// <summary>
    /// Gives slot 2's current outfit to each placed item in collectionContent whose FashionManager
    /// default item number equals slot 2's name, updates the matching saved entry and writes all
    /// collections to JSON.
    /// </summary>
    void EditCharacterData()
    {
        for (int i = 0; i < collectionContent.childCount; i++)
        {
            if (collectionContent.GetChild(i).GetComponent<FashionManager>() != null)
            {
                if (collectionContent.GetChild(i).GetComponent<FashionManager>().defaultItemNumber == characters.GetChild(2).name)
                {
                    DressUpData currentDressUp = characters.GetChild(2).GetComponent<FashionManager>().itemData;
                    collectionContent.GetChild(i).GetComponent<FashionManager>().itemData = currentDressUp;
                    collectionContent.GetChild(i).GetComponent<FashionManager>().AssignDressUpData(currentDressUp);

                    // The id is found only for logging; the second Find below is the one that
                    // changes data. Both match by name and the characters collection type.
                    int index = PopulatedCollectionsData.Find(pData => pData.imageName == characters.GetChild(2).name && 
                                                            pData.collectionType == COLLECTION_TYPE.CHARACTERS.ToString().ToLower()).id;
                    Debug.Log(index);
                    PopulatedCollectionsData.Find(pData => pData.imageName == characters.GetChild(2).name && 
                                                            pData.collectionType == COLLECTION_TYPE.CHARACTERS.ToString().ToLower()).dressupData = currentDressUp;

                    // Runs once per matching placed item, so with one match the JSON is written
                    // once.
                    CollectionsDataHandler.sharedInstance.collectionsData = PopulatedCollectionsData;
                    CollectionsDataHandler.sharedInstance.SaveDataToJSON();
                }
            }
        }
    }


    /// <summary>
    /// Earlier pack panels under scroll are only deactivated here, not destroyed, so each press
    /// adds another clone until OnClickCloseTray removes them.
    /// </summary>
    public void OnClickCostumes()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
        for (int i = 0; i < scroll.childCount; i++)
        {
            scroll.GetChild(i).gameObject.SetActive(false);
        }
        transform.FindChild("TrayBg").gameObject.SetActive(true);
        transform.FindChild("Button_CloseTrayBG").gameObject.SetActive(true);
        transform.FindChild("TrayBg/Image_Header/Text").GetComponent<Text>().text = StoreDataHandler.sharedInstance.GetDetails(ProductID.com_galvivan_welliewishers_fashion1).packName;


        StartCoroutine (PopulateCollectionThumbnails (CollectionManager.DressupCollectibleData.Collectibles, panelCostumes, EFASHION_PACKS.PACK_1));
	}

	/// <summary>
	/// Same steps as OnClickCostumes with the second pack's panel, name and pack type.
	/// </summary>
	public void OnClickSleepWear()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
        for (int i = 0; i < scroll.childCount; i++)
        {
            scroll.GetChild(i).gameObject.SetActive(false);
        }
        transform.FindChild("TrayBg").gameObject.SetActive(true);
        transform.FindChild("Button_CloseTrayBG").gameObject.SetActive(true);
		transform.FindChild ("TrayBg/Image_Header/Text").GetComponent<Text>().text = StoreDataHandler.sharedInstance.GetDetails(ProductID.com_galvivan_welliewishers_fashion2).packName;


        StartCoroutine (PopulateCollectionThumbnails (CollectionManager.DressupCollectibleData.Collectibles, panelpSleewear, EFASHION_PACKS.PACK_2));
	}

	/// <summary>
	/// Same steps as OnClickCostumes with the third pack's panel, name and pack type.
	/// </summary>
	public void OnClickSunnyWear()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
        for (int i = 0; i < scroll.childCount; i++)
        {
            scroll.GetChild(i).gameObject.SetActive(false);
        }
        transform.FindChild("TrayBg").gameObject.SetActive(true);
        transform.FindChild("Button_CloseTrayBG").gameObject.SetActive(true);
        transform.FindChild("TrayBg/Image_Header/Text").GetComponent<Text>().text = StoreDataHandler.sharedInstance.GetDetails(ProductID.com_galvivan_welliewishers_fashion3).packName;

        StartCoroutine (PopulateCollectionThumbnails (CollectionManager.DressupCollectibleData.Collectibles, panelSunnywear, EFASHION_PACKS.PACK_3));
	}

	/// <summary>
	/// Starts buying selectedPack unless its store details have id 1. When the bundle identifier
	/// contains a certain substring the store is bypassed and the purchase counts as done at once;
	/// otherwise IAP calls OnPurchaseSuccess when it completes.
	/// </summary>
	public void OnPGSuccess()
	{
		if (StoreDataHandler.sharedInstance.GetDetails(selectedPack).id != 1)
		{
            if (Application.bundleIdentifier.ToLower().Contains("valmera"))
            {
                OnPurchaseSuccess(StoreDataHandler.sharedInstance.GetDetails(selectedPack).productID);
            }
            else
            {
                IAP.instance.InitPurchase(StoreDataHandler.sharedInstance.GetDetails(selectedPack).productID, OnPurchaseSuccess);
            }
		}
	}

	/// <summary>
	/// Shows a popup, records the purchase by product id, then hides the pack's lock icon.
	/// </summary>
	public void OnPurchaseSuccess(string id)
	{
		PopUpInfo _popup = new PopUpInfo ();
		_popup.type = PopUpType.INFORMATION;
		_popup.description = StoreDataHandler.sharedInstance.GetDetails(selectedPack).packName + " purchased.\nLet's play!";

		Utility.sharedInstance.CreatePopUp (_popup, transform.root);

		StoreDataHandler.sharedInstance.PurchasedSucess (id);
		UnlockItem ();
	}

	/// <summary>
	/// Hides the lock icon for PACK1, PACK2 or PACK3; any other selectedPack value changes nothing.
	/// </summary>
	void UnlockItem()
	{
		switch (selectedPack)
		{
		case ProductID.PACK1:
			lockImage_Store_Pack1.SetActive(false);
			break;
		case ProductID.PACK2:
			lockImage_Store_Pack2.SetActive(false);
			break;
		case ProductID.PACK3:
			lockImage_Store_Pack3.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Lock icons on the three pack buttons; Init overwrites them with the icons found under
	/// Categories.
	/// </summary>
	public GameObject lockImage_Store_Pack1;

	public GameObject lockImage_Store_Pack2;

	public GameObject lockImage_Store_Pack3;


    public GameObject dressBox;

    public GameObject hairbandShoesBox;

    /// <summary>
    /// Static, so these lists are shared by every instance and outlive the screen.
    /// </summary>
    public static List<CollectibleData> costumesDresses = new List<CollectibleData>();
    public static List<CollectibleData> sleepwearDresses = new List<CollectibleData>();
    public static List<CollectibleData> sunnywearDresses = new List<CollectibleData>();

    /// <summary>
    /// Init replaces this empty list with CollectionsDataHandler's collectionsData, which may be
    /// null; every lookup here checks for that except EditCharacterData.
    /// </summary>
    private List<CollectionsSaveData> PopulatedCollectionsData = new List<CollectionsSaveData>();



    int dressCount;
    int hairbandCount;
    int shoesCount;
    int otherCount;

	Text textPack_1;
	Text textPack_2;
	Text textPack_3;

    /// <summary>
    /// Panel prefabs cloned into the tray, one per pack; their children are the item slots filled
    /// by orderNumber.
    /// </summary>
    public GameObject panelCostumes;
    public GameObject panelpSleewear;
    public GameObject panelSunnywear;

    /// <summary>
    /// Clones the pack panel into the tray, makes it the ScrollRect content, then fills one slot
    /// per catalog item of the given pack. All work happens in the first frame; the single yield at
    /// the end only finishes the coroutine.
    /// </summary>
    public IEnumerator PopulateCollectionThumbnails(List<CollectibleData> data, GameObject parentContent, EFASHION_PACKS packType)
    {
        GameObject go = Instantiate(parentContent, scroll, false);
        scroll.GetComponent<ScrollRect>().content = go.GetComponent<RectTransform>();

        int j = 0;

        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].fashionPack == packType)
            {
                // orderNumber counts from 1: orderNumber 3 fills child 2. It must lie within the
                // panel's child count, or GetChild throws.
                j = data[i].orderNumber - 1;
                // The sprite path is resourcePath, then the lower-cased collection type and dress
                // type, then Thumbnails and the item name.
                go.transform.GetChild(j).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(resourcePath + data[i].collectionType.ToString().ToLower() + "/" + data[i].dressType.ToString().ToLower() + "/Thumbnails/" + data[i].name);
                go.transform.GetChild(j).GetChild(1).GetComponent<Image>().SetNativeSize();

                CollectionThumbnailData itemData = new CollectionThumbnailData();
                itemData.acornCost = data[i].acornCost;
                itemData.collectionType = data[i].collectionType;
                itemData.dressType = data[i].dressType;
                itemData.imageName = data[i].name;
                itemData.resourcePath = resourcePath;
                itemData.pack = data[i].fashionPack;
                go.transform.GetChild (j).gameObject.AddComponent<CollectionDressUpThumbnail>();

                // Unselected by default; each check below selects the slot, with glow and
                // checkmark, when slot 2's current outfit uses this item for that dress type.
                go.transform.GetChild (j).GetComponent<CollectionDressUpThumbnail>().isSelected = false;

                if (characters.GetChild(2).GetComponent<FashionManager>().itemData.dressName == data[i].name && data[i].dressType == DRESSUP_TYPE.DRESS)
                {
                    go.transform.GetChild (j).FindChild ("Image_Glow").gameObject.SetActive (true);
                    go.transform.GetChild (j).FindChild ("Image_Checkmark").gameObject.SetActive (true);
                    go.transform.GetChild (j).GetComponent<CollectionDressUpThumbnail>().isSelected = true;
                }

                if (characters.GetChild(2).GetComponent<FashionManager>().itemData.hairBand == data[i].name && data[i].dressType == DRESSUP_TYPE.HAIRBAND)
                {
                    go.transform.GetChild (j).FindChild ("Image_Glow").gameObject.SetActive (true);
                    go.transform.GetChild (j).FindChild ("Image_Checkmark").gameObject.SetActive (true);
                    go.transform.GetChild (j).GetComponent<CollectionDressUpThumbnail>().isSelected = true;
                }

                if (characters.GetChild(2).GetComponent<FashionManager>().itemData.shoeName == data[i].name && data[i].dressType == DRESSUP_TYPE.SHOES)
                {
                    go.transform.GetChild (j).FindChild ("Image_Glow").gameObject.SetActive (true);
                    go.transform.GetChild (j).FindChild ("Image_Checkmark").gameObject.SetActive (true);
                    go.transform.GetChild (j).GetComponent<CollectionDressUpThumbnail>().isSelected = true;
                }

                if (characters.GetChild(2).GetComponent<FashionManager>().itemData.fairyBackSide == data[i].name && data[i].dressType == DRESSUP_TYPE.FAIRY)
                {
                    go.transform.GetChild (j).FindChild ("Image_Glow").gameObject.SetActive (true);
                    go.transform.GetChild (j).FindChild ("Image_Checkmark").gameObject.SetActive (true);
                    go.transform.GetChild (j).GetComponent<CollectionDressUpThumbnail>().isSelected = true;
                }

                if (characters.GetChild(2).GetComponent<FashionManager>().itemData.glass == data[i].name && data[i].dressType == DRESSUP_TYPE.GLASS)
                {
                    go.transform.GetChild (j).FindChild ("Image_Glow").gameObject.SetActive (true);
                    go.transform.GetChild (j).FindChild ("Image_Checkmark").gameObject.SetActive (true);
                    go.transform.GetChild (j).GetComponent<CollectionDressUpThumbnail>().isSelected = true;
                }

                if (characters.GetChild(2).GetComponent<FashionManager>().itemData.stick == data[i].name && data[i].dressType == DRESSUP_TYPE.STICK)
                {
                    go.transform.GetChild (j).FindChild ("Image_Glow").gameObject.SetActive (true);
                    go.transform.GetChild (j).FindChild ("Image_Checkmark").gameObject.SetActive (true);
                    go.transform.GetChild (j).GetComponent<CollectionDressUpThumbnail>().isSelected = true;
                }

                // The button, character, item data and pack are all set before the thumbnail's
                // Init is called.
                go.transform.GetChild (j).gameObject.AddComponent<Button> ();
                go.transform.GetChild (j).gameObject.GetComponent<CollectionDressUpThumbnail> ().currentCharacter = characters.GetChild (2).gameObject;
                go.transform.GetChild (j).gameObject.GetComponent<CollectionDressUpThumbnail>().itemData = itemData;
                if (packType == EFASHION_PACKS.PACK_1)
                {
                    go.transform.GetChild(j).gameObject.GetComponent<CollectionDressUpThumbnail>().selectedPack = ProductID.com_galvivan_welliewishers_fashion1;
                    go.transform.GetChild(j).gameObject.GetComponent<CollectionDressUpThumbnail>().Init();
                }
                else if (packType == EFASHION_PACKS.PACK_2)
                {
                    go.transform.GetChild(j).gameObject.GetComponent<CollectionDressUpThumbnail>().selectedPack = ProductID.com_galvivan_welliewishers_fashion2;
                    go.transform.GetChild(j).gameObject.GetComponent<CollectionDressUpThumbnail>().Init();
                }
                else if (packType == EFASHION_PACKS.PACK_3)
                {
                    go.transform.GetChild(j).gameObject.GetComponent<CollectionDressUpThumbnail>().selectedPack = ProductID.com_galvivan_welliewishers_fashion3;
                    go.transform.GetChild(j).gameObject.GetComponent<CollectionDressUpThumbnail>().Init();
                }
            }
            
        }
        yield return null;
    }

	/// <summary>
	/// Destroying while counting through children works because Unity delays Destroy to the end of
	/// the frame, so childCount does not shrink during the loop.
	/// </summary>
	public void OnClickCloseTray()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
        for (int i = 0; i < scroll.childCount; i++)
        {
            Destroy(scroll.GetChild(i).gameObject);
        }
        transform.FindChild("Button_CloseTrayBG").gameObject.SetActive(false);
		scroll.parent.gameObject.SetActive(false);
	}

    /// <summary>
    /// Has the content's TrayScrollHandler set the tray up again.
    /// </summary>
    void ReAssignTrayHandler(GameObject content)
    {
        content.GetComponent<TrayScrollHandler>().InitialiseTray();
    }

	/// <summary>
	/// Points slot 2's FashionManager back at the character's own name as default item, clears
	/// isNeed, then calls its Init with true and no data.
	/// </summary>
	public void OnClickReset()
	{
		SoundManager.Instance.PlayClip ("Sounds/Dressup/dress up_reset button", 1f, false);
		characters.GetChild (2).GetComponent<FashionManager> ().defaultItemNumber = characters.GetChild (2).name;
		characters.GetChild (2).GetComponent<FashionManager> ().isNeed = false;
		characters.GetChild (2).GetComponent<FashionManager> ().Init (true, null);
	}

	/// <summary>
	/// Clears the dress-up flag, starts loading the store scene asynchronously and resets the
	/// session's selected pack to NONE; nothing is saved first.
	/// </summary>
	public void OnClickStore()
	{
		HUDManager.isdressUpOpen = false;
		SoundManager.Instance.PlayClip ("Sounds/Store/store_tap pack",1f, false);
		SoundManager.Instance.PlayClip ("Sounds/Tap", 1f, false);
		MySceneManager.sharedInstance.LoadsceneAsync (ESCENES.STORE);
		SessionData.CURRENT_SELECTED_PACK = EPACK_TYPE.NONE;
	}
}
