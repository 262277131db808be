/*
 * Drives the collections scene: it loads per-category collectible lists from JSON files in the
 * persistent data path into static fields, rebuilds items the player placed earlier, and slides a
 * bottom panel up or down to show thumbnails for characters or for pets, plants and accessories.
 * Clicking a thumbnail leads to InstantiateCollectionItem, which builds a sticker-like item under
 * the scrolling collection content, sets it up for dress-up if it is a character, and writes its
 * placed status back to the matching JSON file. Start must run first: it caches transforms, reads
 * the data and fills the scene, and other methods rely on that. First-visit hints are hand prefabs
 * gated by PlayerPrefs keys, and every tap that moves the player on destroys them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class CollectionManager : MonoBehaviour
{
    /// <summary>
    /// Static lists shared by every instance and kept across scene loads. They start empty and are
    /// replaced by GetCollectibleData; purchase and placement edits change them in place and
    /// rewrite the matching file.
    /// </summary>
    public static CollectibleRetrieveData CharactersCollectibleData = new CollectibleRetrieveData();
    public static CollectibleRetrieveData DressupCollectibleData = new CollectibleRetrieveData();
    public static CollectibleRetrieveData PetsCollectibleData = new CollectibleRetrieveData();
    public static CollectibleRetrieveData PlantsCollectibleData = new CollectibleRetrieveData();
    public static CollectibleRetrieveData AccessoriesCollectibleData = new CollectibleRetrieveData();

    /// <summary>
    /// Prefabs with fixed slot layouts for pets, plants and accessories;
    /// PopulateCollectionThumbnails fills their slots in order instead of creating one thumbnail
    /// per entry.
    /// </summary>
    [SerializeField]
    GameObject plantsContent;
    [SerializeField]
    GameObject accessoriesContent;
    [SerializeField]
    GameObject petsContent;


    /// <summary>
    /// Cached in Start; the close button and thumbnail row are shown only while the panel is up.
    /// </summary>
    GameObject button_Close;
    GameObject thumbnailContent;
    [SerializeField]
    GameObject dressUpPanel;

    Button leftArrow;
    Button rightArrow;

    Transform bgContent;
    /// <summary>
    /// Parent of placed items; OnBgContentValueChange keeps it aligned with bgContent so items
    /// scroll with the background.
    /// </summary>
    Transform collectionContent;

    public GameObject dressUpButton;
    public GameObject characterButton;
    public GameObject collectionsButton;

    Image bgImage1;
    Image bgImage2;
    Image bgImage3;
    Image bgImage4;

    RectTransform thisRect;
    RectTransform contentRect;

    /// <summary>
    /// Endpoints for MoveCollectionsPanel: the panel moves between its starting anchored position
    /// (bottom) and zero (top), while the scroll content rises 250 units to make room.
    /// </summary>
    Vector3 panelTopPosition;
    Vector3 panelBottomPosition;
    Vector3 contentTopPosition;
    Vector3 contentBottomPosition;

    string resourcePath;

    [SerializeField]
    GameObject collectionThumbnail;
    [SerializeField]
    GameObject collectionItem;

    public static COLLECTION_TYPE currentCategory;
    public static COLLECTION_TYPE currentCollectionType;
    public static DRESSUP_TYPE currentDressType;
    public static string currentItemName;
    public static bool canAssignItem;
    public static FashionManager currentDressOn;
    List<Button> categoryButtons;

    public GameObject placedEffect;
    public GameObject handSwipe;
    public GameObject handCollection;
    public GameObject handDressUp;

    [HideInInspector]
    public GameObject handForCollection;
    [HideInInspector]
    public GameObject handForDressup;
    [HideInInspector]
    public GameObject handForSwipe;

    public bool isCollectionTrayOpen = false;

    /// <summary>
    /// Set by code outside this class; OnClickCollectionsClose does nothing while it is non-null.
    /// </summary>
    public static GameObject draggingObject;

    /// <summary>
    /// Start method for Collections scene
    /// </summary>
    void Start()
    {
        // Cleared because the static value survives from a previous visit to the scene.
        draggingObject = null;
        TutorialManager.sharedInstance.LoadTutorialData ();
        TutorialData data = GetCurrentCharacterData ();
        if (data != null) {
            GardenTutorial (data);
        }
        SoundManager.Instance.PlayMusic("Sounds/CollectionsMusic", 1f, true);
        // The "Button_Collections" child under this panel acts as the close button; the HUD has
        // its own button with the same name.
        button_Close = transform.FindChild("Button_Collections").gameObject;
        button_Close.SetActive(false);

        bgContent = transform.root.FindChild("ScrollRect/BgContent");
        collectionContent = transform.root.FindChild("ScrollRect/CollectionContent");

        bgImage1 = bgContent.FindChild("BG/1").GetComponent<Image>();
        bgImage2 = bgContent.FindChild("BG/2").GetComponent<Image>();
        bgImage3 = bgContent.FindChild("BG/3").GetComponent<Image>();
        bgImage4 = bgContent.FindChild("BG/4").GetComponent<Image>();

        // Background sprites come from a folder named after the lowercased character, e.g. ASHLYNN
        // loads "Sprites/CharacterSection/BG/ashlynn/1" to ".../4".
        bgImage1.sprite = Resources.Load<Sprite>("Sprites/CharacterSection/BG/" + SessionData.CURRENT_CHARACTER.ToString().ToLower() + "/1");
        bgImage2.sprite = Resources.Load<Sprite>("Sprites/CharacterSection/BG/" + SessionData.CURRENT_CHARACTER.ToString().ToLower() + "/2");
        bgImage3.sprite = Resources.Load<Sprite>("Sprites/CharacterSection/BG/" + SessionData.CURRENT_CHARACTER.ToString().ToLower() + "/3");
        bgImage4.sprite = Resources.Load<Sprite>("Sprites/CharacterSection/BG/" + SessionData.CURRENT_CHARACTER.ToString().ToLower() + "/4");

        thumbnailContent = transform.FindChild("Collections/ThumbnailsContent").gameObject;
        thumbnailContent.SetActive(false);

        thisRect = GetComponent<RectTransform>();
        contentRect = bgContent.parent.GetComponent<RectTransform>();

        leftArrow = transform.FindChild("Button_Left").GetComponent<Button>();
        rightArrow = transform.FindChild("Button_Right").GetComponent<Button>();

        panelTopPosition = Vector3.zero;
        // The panel's position at scene start is treated as the closed position, so the panel must
        // start lowered in the scene.
        panelBottomPosition = thisRect.anchoredPosition3D;

        contentTopPosition = new Vector3(0f, 250f, 0f);
        contentBottomPosition = Vector3.zero;

        resourcePath = "Sprites/Collections/";

        categoryButtons = new List<Button>();
        // Button order under "Buttons" matters: OnClickPets, OnClickAccessories and OnClickPlants
        // use indexes 0, 1 and 2.
        for (int i = 0; i < transform.FindChild("Buttons").childCount; i++)
        {
            categoryButtons.Add(transform.FindChild("Buttons").GetChild(i).GetComponent<Button>());
        }
        // Data must be loaded before PopulateSavedCollections, because rebuilding characters calls
        // EditCollectiblePlacedStatus on these static lists.
        GetCollectibleData();

        dressUpPanel.SetActive(false);
        PopulateSavedCollections();

        // The swipe hint runs only on the first visit; the key is written before the coroutine
        // starts, so leaving mid-hint does not repeat it.
        if (!PlayerPrefs.HasKey(Const.PP_COLLECTION_SWIPE))
        {
            PlayerPrefs.SetString (Const.PP_COLLECTION_SWIPE, "1");
            StartCoroutine(StartCollectionGardenTutorial());
        }

    }

    /// <summary>
    /// Populates the current character.
    /// </summary>
    void PopulateCurrentCharacter()
    {
        // Maps the character enum to its collectible name: ASHLYNN "1", WILLA "2", EMERSON "3",
        // KENDALL "4", CAMILLE "5". OnClickDressUp uses the same mapping. Any other value leaves
        // null, nothing matches, and no item is made.
        string currentCharId = null;
        switch(SessionData.CURRENT_CHARACTER)
        {
        case ECHARACTER_TYPES.ASHLYNN:
            currentCharId = "1";
            break;
        case ECHARACTER_TYPES.EMERSON:
            currentCharId = "3";
            break;
        case ECHARACTER_TYPES.KENDALL:
            currentCharId = "4";
            break;
        case ECHARACTER_TYPES.WILLA:
            currentCharId = "2";
            break;
        case ECHARACTER_TYPES.CAMILLE:
            currentCharId = "5";
            break;
        }
        for(int i = 0; i < CharactersCollectibleData.Collectibles.Count; i++)
        {
            if(CharactersCollectibleData.Collectibles[i].name == currentCharId)
            {
                CollectionThumbnailData data = new CollectionThumbnailData();
                data.acornCost = CharactersCollectibleData.Collectibles[i].acornCost;
                data.collectionType = CharactersCollectibleData.Collectibles[i].collectionType;
                data.dressType = CharactersCollectibleData.Collectibles[i].dressType;
                data.imageName = CharactersCollectibleData.Collectibles[i].name;
                data.resourcePath = string.Empty;

                // Passing thumbnail data (not save data) places the item at the world origin with
                // the placed effect, adds it to the saved list and marks it placed for this
                // character.
                InstantiateCollectionItem(data, new Vector3(0, 0, 0), null, null, false);
            }
        }
    }

    /// <summary>
    /// Shows the hand hint and scrolls the background 200 units left over one second, then 400
    /// right over one second, ending 200 right of where it started. Lerp clamps its factor to 1, so
    /// each leg ends exactly on its target even if the last frame overshoots totalTime.
    /// </summary>
    IEnumerator StartCollectionGardenTutorial ()
    {

        handForSwipe = Instantiate (handSwipe, transform.root, false) as GameObject;
        handForSwipe.transform.localPosition = new Vector3 (0f, -500f, 0f);

        float time = 0f;
        float totalTime = 1f;
        Vector3 startPos = bgContent.GetComponent<RectTransform> ().anchoredPosition3D;
        Vector3 targetPos = startPos - new Vector3 (200f, 0f, 0f);

        while (time < totalTime) {
            time += Time.deltaTime;
            bgContent.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.Lerp (startPos, targetPos, time / totalTime);
            yield return true;
        }

        time = 0f;
        totalTime = 1f;
        startPos = bgContent.GetComponent<RectTransform> ().anchoredPosition3D;
        targetPos = startPos + new Vector3 (400f, 0f, 0f);
        while (time < totalTime) {
            time += Time.deltaTime;
            bgContent.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.Lerp (startPos, targetPos, time / totalTime);
            yield return true;
        }


        // The collection-button hand is added only if its key was never set; OnClickCharacters and
        // the dress-up handlers set the key, so a tap during the swipe stops this hint from
        // appearing.
        if(!PlayerPrefs.HasKey(Const.PP_COLLECTION_BUTTON) && PlayerPrefs.GetString(Const.PP_COLLECTION_BUTTON) != "1")
        {
            PlayerPrefs.SetString (Const.PP_COLLECTION_BUTTON, "1");
            handForCollection = Instantiate (handCollection, transform.root, false) as GameObject;
        }

    }

    /// <summary>
    /// Gets the current character data.
    /// </summary>
    /// <returns>The current character data.</returns>
    TutorialData GetCurrentCharacterData ()
    {
        // Matches tutorial entries by the lowercased character name, e.g. EMERSON matches
        // "emerson". Returns null when tutorial data is not loaded or there is no entry, and Start
        // then skips the garden tutorial.
        if (TutorialManager.sharedInstance.tutorialRootDataInfo != null) {
            return TutorialManager.sharedInstance.tutorialRootDataInfo.tutorialRootData.Find (
                delegate(TutorialData data)
                {
                    return data.name == SessionData.CURRENT_CHARACTER.ToString ().ToLower ();
                }
            );
        }
        return null;
    }
    /// <summary>
    /// Start the Tutorial for a specific TutorialData.
    /// </summary>
    public void GardenTutorial (TutorialData data)
    {
        // Finished tutorials are skipped; otherwise the global running flag is raised before the
        // overlay is built.
        if (data.isDone) {
            return;
        }
        TutorialManager.sharedInstance.isAnyTutorialRunning = true;
        GameObject tutorialMask = Instantiate (Resources.Load ("Prefabs/Tutorial/MaskBg"), transform.root, false) as GameObject;
        tutorialMask.transform.FindChild ("Mask1").gameObject.SetActive (false);
        tutorialMask.transform.FindChild ("Mask2").gameObject.SetActive (false);
        // The mask prefab is reused: its DirectionalTutorial is swapped for GardenTutorial and
        // both sub-masks are hidden before Init gets the data.
        tutorialMask.AddComponent<GardenTutorial> ();
        Destroy (tutorialMask.GetComponent<DirectionalTutorial> ());
        tutorialMask.GetComponent<GardenTutorial> ().Init (data);
    }

    /// <summary>
    /// Callback for the movement of background
    /// </summary>
    /// <param name="data">Data.</param>
    public void OnBgContentValueChange(Vector2 data)
    {
        // Copies the background's anchored position onto the collection layer on each scroll
        // change, so placed items stay over the same spot of the background.
        collectionContent.GetComponent<RectTransform>().anchoredPosition3D = bgContent.GetComponent<RectTransform>().anchoredPosition3D;
    }
    /// <summary>
    /// Gets the collectible data from the persistent data path, parses it and stores it in static variables
    /// </summary>
    public void GetCollectibleData()
    {
        // Each category reads its own file under "Collectibles/". The file names follow the
        // lowercased enum name plus "CollectibleData.JSON", which is the same name the Edit
        // methods build when they save.
        string charactersData = File.ReadAllText(Application.persistentDataPath+ "/Collectibles/charactersCollectibleData.JSON");
        if(charactersData != null)
        {
            CharactersCollectibleData = JsonUtility.FromJson<CollectibleRetrieveData>(charactersData);
        }
        string dressupData = File.ReadAllText(Application.persistentDataPath + "/Collectibles/dressupCollectibleData.JSON");
        if(dressupData != null)
        {
            DressupCollectibleData = JsonUtility.FromJson<CollectibleRetrieveData>(dressupData);
        }
        string petData = File.ReadAllText(Application.persistentDataPath + "/Collectibles/petsCollectibleData.JSON");
        if(petData != null)
        {
            PetsCollectibleData = JsonUtility.FromJson<CollectibleRetrieveData>(petData);
        }
        string plantsData = File.ReadAllText(Application.persistentDataPath + "/Collectibles/plantsCollectibleData.JSON");
        if(plantsData != null)
        {
            PlantsCollectibleData = JsonUtility.FromJson<CollectibleRetrieveData>(plantsData);
        }
        string accessoriesData = File.ReadAllText(Application.persistentDataPath + "/Collectibles/accessoriesCollectibleData.JSON");
        if(accessoriesData != null)
        {
            AccessoriesCollectibleData = JsonUtility.FromJson<CollectibleRetrieveData>(accessoriesData);
        }
    }

    public void OnClickCharacters()
    {
        SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);

        // Hint hands are removed and the collection-button hint is marked seen, because the player
        // has found the feature.
        Destroy (handForSwipe);

        PlayerPrefs.SetString (Const.PP_COLLECTION_BUTTON, "1");
        Destroy (handForCollection);
        Destroy (handForDressup);


        characterButton.SetActive(false);
        dressUpButton.SetActive(false);
        collectionsButton.SetActive(false);
        ShowCategoryButtons(false);
        // isCollections false makes MoveCollectionsPanel open the character thumbnails instead of
        // the category buttons once the panel is up.
        StartCoroutine(MoveCollectionsPanel(true, false));
    }

    public void OpenCharacterPanel()
    {
        currentCategory = COLLECTION_TYPE.CHARACTERS;
        ClearThumbnailContent();
        // Characters use the generic branch of PopulateCollectionThumbnails, which creates one
        // thumbnail per entry in thumbnailContent.
        StartCoroutine(PopulateCollectionThumbnails(CharactersCollectibleData.Collectibles, null, false));

    }

    public void OnClickPets()
    {
        SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);
        currentCategory = COLLECTION_TYPE.PETS;
        ClearThumbnailContent();
        StartCoroutine(PopulateCollectionThumbnails(PetsCollectibleData.Collectibles, null, false));
        // Each category click raises the matching tab and lowers and enables the others through
        // HandleCategoryButtons.
        HandleCategoryButtons(categoryButtons[0]);
    }
    public void OnClickPlants()
    {
        SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);
        currentCategory = COLLECTION_TYPE.PLANTS;
        ClearThumbnailContent();
        StartCoroutine(PopulateCollectionThumbnails(PlantsCollectibleData.Collectibles, null, false));
        HandleCategoryButtons(categoryButtons[2]);
    }
    public void OnClickAccessories()
    {
        SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);
        currentCategory = COLLECTION_TYPE.ACCESSORIES;
        ClearThumbnailContent();
        StartCoroutine(PopulateCollectionThumbnails(AccessoriesCollectibleData.Collectibles, null, false));
        HandleCategoryButtons(categoryButtons[1]);
    }
		
    /// <summary>
    /// Starts the coroutine for motion of the collections panel using the Lerp method
    /// </summary>
    /// <param name="open">If set to <c>true</c> the panel moves upwards, otherwise downwards</param>
    public void HandleCollectionPanel(bool open)
    {
        // Opening hides the character and dress-up buttons at once; closing shows them only when
        // the slide has finished.
        if(open)
        {
            characterButton.SetActive(false);
            dressUpButton.SetActive(false);
        }
		
        StartCoroutine(MoveCollectionsPanel(open, true));
    }
        
    /// <summary>
    /// Moves the panel and the content together over 0.3 seconds. The Lerp factor time/totalTime
    /// reaches or passes 1 on the last frame and Lerp clamps it, so both end exactly on their
    /// targets. Positions are set from fixed endpoints, not from where the panel is now, so a
    /// second move started mid-slide jumps to its own start point.
    /// </summary>
    IEnumerator MoveCollectionsPanel(bool upwards, bool isCollections)
    {
        float time = 0f;
        float totalTime = 0.3f;
        while(time < totalTime)
        {
            time += Time.deltaTime;
            Vector3 panelPos = thisRect.anchoredPosition3D;
            Vector3 contentPos = contentRect.anchoredPosition3D;
            if(upwards)
            {
                panelPos = Vector3.Lerp(panelBottomPosition, panelTopPosition, time/totalTime);
                contentPos = Vector3.Lerp(contentBottomPosition, contentTopPosition, time/totalTime);

            }
            else
            {
                panelPos = Vector3.Lerp(panelTopPosition, panelBottomPosition, time/totalTime);
                contentPos = Vector3.Lerp(contentTopPosition, contentBottomPosition, time/totalTime);
            }
            thisRect.anchoredPosition3D = panelPos;
            contentRect.anchoredPosition3D = contentPos;
            yield return null;
        }
        // The close button and thumbnail row follow the direction of the move: shown after
        // opening, hidden after closing.
        button_Close.SetActive(upwards);
        thumbnailContent.SetActive(upwards);


        if(upwards)
        {
            if(isCollections)
            {
                ShowCategoryButtons(true);
                // Opening the collections always starts on the pets category.
                OnClickPets();
            }
            else
            {
                OpenCharacterPanel();  
            }
        }
        else
        {
            // After closing, the HUD collections button and the three mode buttons are shown
            // again.
            transform.root.FindChild ("HUD/Button_Collections").gameObject.SetActive (true);
            characterButton.SetActive(true);
            dressUpButton.SetActive(true);
            collectionsButton.SetActive(true);          

        }
    }

    /// <summary>
    /// Callback to handle the closing of the collections open collection button on right top corner
    /// </summary>
    public void OnClickCollectionsClose()
    {
        // Closing is ignored while an item is being dragged, so a drag from the tray cannot lose
        // its source.
        if (draggingObject == null)
        {
            SoundManager.Instance.PlayClip("Sounds/Tap", 1f, false);
            // Index 1 under the thumbnail parent is where PopulateCollectionThumbnails puts the
            // pets, plants or accessories container; index 0 is taken to be thumbnailContent
            // itself.
            if (thumbnailContent.transform.parent.childCount > 1)
            {
                Destroy(thumbnailContent.transform.parent.GetChild(1).gameObject);
            }

            HandleCollectionPanel (false);
            isCollectionTrayOpen = false;
            // Closing assumes the HUD has a handForDrag object to destroy.
            Destroy (transform.root.FindChild("HUD").GetComponent<HUDManager>().handForDrag.gameObject);
            
            // The dress-up button hint is shown once, on the first close of the panel.
            if (!PlayerPrefs.HasKey(Const.PP_COLLECTION_DRESSUPBUTTON))
            {
                PlayerPrefs.SetString (Const.PP_COLLECTION_DRESSUPBUTTON, "1");
                StartTutorialForDressUpButton();
            }

        }
    }

    void StartTutorialForDressUpButton()
    {
        handForDressup = Instantiate (handDressUp, transform.root, false) as GameObject;
        
    }

    void ReAssignTrayHandler(GameObject content)
    {
        content.GetComponent<TrayScrollHandler> ().InitialiseTray ();
    }

    /// <summary>
    /// Unity destroys objects at the end of the frame, so the children are still there until the
    /// next frame; PopulateCollectionThumbnails waits a frame before setting up the tray for that
    /// reason.
    /// </summary>
    void ClearThumbnailContent()
    {
        for (int i = 0; i < thumbnailContent.transform.childCount; i++)
        {
            Destroy(thumbnailContent.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Populates the thumbnails from the retrieved data at the bottom
    /// </summary>
    /// <param name="data">The collectible data to show</param>
    public IEnumerator PopulateCollectionThumbnails(List<CollectibleData> data, Transform thumbnailParentContent, bool isDressup)
    {
        // Category is chosen by list reference, not by contents: only the exact static lists for
        // plants, pets or accessories take the slot-container branch. Characters, dress-up lists
        // and any other list take the generic branch.
        if (data == PlantsCollectibleData.Collectibles ||  data == PetsCollectibleData.Collectibles || data == AccessoriesCollectibleData.Collectibles)
        {
            // An earlier category container is removed so only one container sits beside
            // thumbnailContent.
            if (thumbnailContent.transform.parent.childCount > 1)
            {
                Destroy(thumbnailContent.transform.parent.GetChild(1).gameObject);
            }
            GameObject containerGO = null;
            thumbnailContent.SetActive(false);
            List<Transform> thumbTransforms = new List<Transform> ();

            if (data == PlantsCollectibleData.Collectibles)
            {
                containerGO = Instantiate(plantsContent, thumbnailContent.transform.parent, false) as GameObject;
            }
            else if(data== AccessoriesCollectibleData.Collectibles)
            {
                containerGO = Instantiate(accessoriesContent, thumbnailContent.transform.parent, false) as GameObject;
            }
            else if(data == PetsCollectibleData.Collectibles)
            {
                containerGO = Instantiate(petsContent, thumbnailContent.transform.parent, false) as GameObject;
            }


            // The tray gets the panel's arrow buttons before Init is called.
            containerGO.GetComponent<CollectionsWeirdTray>().leftArrow = leftArrow;
            containerGO.GetComponent<CollectionsWeirdTray>().rightArrow= rightArrow;
            containerGO.GetComponent<CollectionsWeirdTray>().Init();

            // Slots are collected two levels deep (group, then slot) in hierarchy order. data[i]
            // goes into the i-th slot, so the prefab needs at least data.Count slots.
            for(int i = 0; i < containerGO.transform.childCount; i++)
            {

                for(int j = 0; j < containerGO.transform.GetChild(i).childCount; j++)
                {
                    thumbTransforms.Add(containerGO.transform.GetChild(i).GetChild(j));

                }
            }
       
            for(int i =0; i < data.Count; i++)  
            {
                Transform slot = thumbTransforms[i];
                // Thumbnail sprite path is resourcePath + lowercased type + "/Thumbnails/" + name,
                // e.g. a pet named "3" loads "Sprites/Collections/pets/Thumbnails/3".
                slot.FindChild("Thumb").GetComponent<Image>().sprite = Resources.Load<Sprite>(resourcePath + data[i].collectionType.ToString().ToLower() + "/Thumbnails/" + data[i].name);
                CollectionThumbnailData thumbData = new CollectionThumbnailData();
                thumbData.acornCost = data[i].acornCost;
                thumbData.collectionType = data[i].collectionType;
                thumbData.dressType = data[i].dressType;
                thumbData.imageName = data[i].name;
                thumbData.resourcePath = resourcePath;
                slot.FindChild("Thumb").GetComponent<Image>().SetNativeSize();
                slot.GetComponent<CollectionThumbnail>().itemData = thumbData;
                slot.GetComponent<CollectionThumbnail>().manager = this;
                slot.GetComponent<CollectionThumbnail>().Init();
            }



        }
        else
        {

            // Generic branch: one thumbnail prefab per entry, under thumbnailParentContent for
            // dress-up or under thumbnailContent otherwise.
            thumbnailContent.SetActive (true);
            for (int i = 0; i < data.Count; i++) {
                GameObject go = null;
                if (isDressup) {
                    go = Instantiate (collectionThumbnail, thumbnailParentContent, false) as GameObject;
                } else {
                    go = Instantiate (collectionThumbnail, thumbnailContent.transform, false) as GameObject;
                }
                if	(data [i].collectionType == COLLECTION_TYPE.CHARACTERS) {
                    // A character already placed in the current character's scene gets an
                    // IgnoreRaycast component. This needs a placedData entry for the current
                    // character; a missing one makes Find return null.
                    if (data [i].placedData.Find (pData => pData.sceneName == SessionData.CURRENT_CHARACTER).isPlaced == true) {
                        go.AddComponent<IgnoreRaycast> ();
                    }
                } 

                if (data [i].dressType == DRESSUP_TYPE.NONE) {
                    go.transform.FindChild ("Thumb").GetComponent<Image> ().sprite = Resources.Load<Sprite> (resourcePath + data [i].collectionType.ToString ().ToLower () + "/Thumbnails/" + data [i].name);
                } else {
                    // Dress-up items have a deeper folder, e.g. resourcePath +
                    // "dressup/<dresstype>/Thumbnails/" + name, with both parts lowercased.
                    go.transform.FindChild ("Thumb").GetComponent<Image> ().sprite = Resources.Load<Sprite> (resourcePath + data [i].collectionType.ToString ().ToLower () + "/" + data [i].dressType.ToString ().ToLower () + "/Thumbnails/" + data [i].name);
                }
                CollectionThumbnailData thumbData = new CollectionThumbnailData ();
                thumbData.acornCost = data [i].acornCost;
                thumbData.collectionType = data [i].collectionType;
                thumbData.dressType = data [i].dressType;
                thumbData.imageName = data [i].name;
                thumbData.resourcePath = resourcePath;
                go.transform.FindChild ("Thumb").GetComponent<Image> ().SetNativeSize ();
                go.GetComponent<CollectionThumbnail> ().itemData = thumbData;
                go.GetComponent<CollectionThumbnail> ().manager = this;
                go.GetComponent<CollectionThumbnail> ().Init ();
            }
            // Waits one frame so thumbnails destroyed by ClearThumbnailContent have left the
            // hierarchy before the tray handler counts its children again.
            yield return null;
            if (isDressup) {
                ReAssignTrayHandler (thumbnailParentContent.gameObject);
            } else {
                ReAssignTrayHandler (thumbnailContent);
            }
        }

    }

    /// <summary>
    /// Handles the interactivity of category buttons
    /// </summary>
    /// <param name="buttonToDisable">Button to disable</param>
    void HandleCategoryButtons(Button buttonToDisable)
    {
        // The chosen tab is disabled and raised to y 0; every other tab is enabled and set to y
        // -80. Each keeps its x position.
        for(int i = 0; i < categoryButtons.Count; i++)
        {
            if(categoryButtons[i] == buttonToDisable)
            {
                categoryButtons[i].enabled = false;

                categoryButtons[i].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(categoryButtons[i].GetComponent<RectTransform>().anchoredPosition3D.x, 0f, 0f);
            }
            else
            {
                categoryButtons[i].enabled = true;
                categoryButtons[i].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(categoryButtons[i].GetComponent<RectTransform>().anchoredPosition3D.x, -80f, 0f);
            }
        }
    }
    /// <summary>
    /// Show the category buttons
    /// </summary>
    /// <param name="show">If set to <c>true</c> then show</param>
    void ShowCategoryButtons(bool show)
    {
        for(int i = 0; i < categoryButtons.Count; i++)
        {
            categoryButtons[i].gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Instantiates the item which is created from the thumbnail that is clicked or from saved data,
    /// sets its sprite and, for characters, sets up its dress-up data.
    /// </summary>
    /// <param name="thumbData">Thumbnail data</param>
    /// <param name="itemPos">Item position</param>
    public void InstantiateCollectionItem(CollectionThumbnailData thumbData, Vector3 itemPos, CollectionsSaveData saveData, Transform characterParent, bool isDressup)
    {
        // Builds one visible item from a clicked thumbnail (thumbData) or from a saved record
        // (saveData); thumbData wins if both are given. For dress-up the item is not created: the
        // third child of characterParent is reused and scaled to 0.85, while scene items are new
        // copies under collectionContent at 0.8.
        GameObject go;
        COLLECTION_TYPE colType = COLLECTION_TYPE.NONE;
        string imgName = string.Empty;
        if (isDressup)
        {
            go = characterParent.GetChild(2).gameObject;    
            go.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
        }
        else
        {
            // worldPositionStays true keeps the prefab's world placement when it is parented; the
            // position is set next from thumbData or saveData.
            go = Instantiate(collectionItem, collectionContent, true) as GameObject;
            go.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        if (thumbData != null)
        {
            colType = thumbData.collectionType;
            imgName = thumbData.imageName;


            if (isDressup)
            {
                // A dress-up item takes itemPos as an anchored position, while a scene item takes
                // it as a world position, such as the drop point of a thumbnail.
                go.GetComponent<RectTransform>().anchoredPosition3D = itemPos;
            }
            else
            {
                ShowPlacedEffect(go);
                go.transform.position = itemPos;
            }

           
        }
        else if (saveData != null)
        {


            // Saved type strings are uppercased before parsing, so "pets" becomes PETS. A string
            // that names no enum value makes Enum.Parse throw.
            colType = (COLLECTION_TYPE)System.Enum.Parse(typeof(COLLECTION_TYPE), saveData.collectionType.ToUpper());
            imgName = saveData.imageName;
            go.transform.FindChild("Image").localScale = saveData.scale;

            // Scene items restore their saved anchored position relative to collectionContent.
            if (!isDressup)
            {
                //if it is not dressup, setting up position like this is important
                go.GetComponent<RectTransform>().anchoredPosition3D = saveData.position;

            }
            else
            {
                //this needs to be done because dress up items anchoredposition cannot be taken from save data
                go.GetComponent<RectTransform>().anchoredPosition3D = itemPos;
            }

        }



        // Item art comes from "Images" beside "Thumbnails", e.g.
        // "Sprites/Collections/characters/Images/1" for character "1".
        go.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(resourcePath + colType.ToString().ToLower() + "/Images/" + imgName);
        go.GetComponent<CollectionItem>().collectionType = colType;

        if(colType == COLLECTION_TYPE.CHARACTERS)
        {
            go.transform.FindChild("Image/Assets/body").GetComponent<Image>().sprite = Resources.Load<Sprite>(resourcePath + colType.ToString().ToLower () + "/Images/" + imgName);
            go.transform.FindChild("Image/Assets/body").GetComponent<Image>().SetNativeSize();
            if (!isDressup)
            {
                // Only scene characters get the dress-up button. Its listener captures this item,
                // so the right instance is sent to OnClickDressUpIcon.
                go.transform.FindChild("Resiziers/DRessup").gameObject.SetActive(true);
                if (thumbData != null)
                {
                    go.transform.FindChild("Resiziers/DRessup").GetComponent<Button>().onClick.AddListener(() => OnClickDressUpIcon(thumbData.imageName, go));
                }
                else if (saveData != null)
                {
                    go.transform.FindChild("Resiziers/DRessup").GetComponent<Button>().onClick.AddListener(() => OnClickDressUpIcon(saveData.imageName, go));

                }
                // FashionManager is added only to scene characters; the reused dress-up child must
                // already carry one, or the next GetComponent call returns null.
                go.AddComponent<FashionManager> ();
            }
            go.GetComponent<FashionManager>().defaultItemNumber = imgName;

            if (isDressup)
            {
                go.GetComponent<FashionManager>().isNeed = false;
            }
            else
            {
                go.GetComponent<FashionManager>().isNeed = true;
            }


            // Saved characters are rebuilt with their stored outfit through Init and
            // AssignDressUpData. New ones get Init(true, null) with no outfit data.
            if (saveData != null)
            {
                go.GetComponent<FashionManager>().Init(false, saveData.dressupData);
                go.GetComponent<FashionManager>().AssignDressUpData(saveData.dressupData);
            }
            else
            {
                go.GetComponent<FashionManager>().Init(true, null);

            }

            // Placing a scene character marks it placed for the current character and rewrites the
            // characters file. This is what later adds IgnoreRaycast to its thumbnail.
            if (thumbData != null && !isDressup)
            {
                EditCollectiblePlacedStatus(COLLECTION_TYPE.CHARACTERS, thumbData.imageName, true);

            }
            if (saveData != null && !isDressup)
            {
                EditCollectiblePlacedStatus(COLLECTION_TYPE.CHARACTERS, saveData.imageName, true);
            }      
        }      
        else
        {
            // Non-character items hide the "Assets" layers used only for character outfits.
            go.transform.FindChild("Image/Assets").gameObject.SetActive(false);
        }

        go.transform.FindChild("Image").GetComponent<Image>().SetNativeSize();

        // Only the image width is checked. An image 300 wide becomes a 512x512 item whatever its
        // height; a 700x600 image gives a 700x600 item.
        if(go.transform.FindChild("Image").GetComponent<RectTransform>().sizeDelta.x < 512f)
        {
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(512f, 512f);
        }
        else
        {
        go.GetComponent<RectTransform>().sizeDelta = go.transform.FindChild("Image").GetComponent<RectTransform>().sizeDelta;
        }
        if (!isDressup)
        {
            go.GetComponent<Sticker>().stickerHandler = bgContent.GetComponent<StickersManager>();
        }

        // Restored items start with resizing tools off; freshly dropped items start with them on,
        // so the player can adjust them at once.
        if (saveData != null)
        {
            if (!isDressup)
            {
                go.GetComponent<Sticker>().DisableResizingTool(false);
            }
        }
        else if(thumbData != null)
        {
            if (!isDressup)
            {
                go.GetComponent<Sticker>().EnableResizerTools(false);
            }
        }
        if (!isDressup)
        {
            // Only scene items are added to the data handler's list; dress-up previews are never
            // added to it.
            CollectionsDataHandler.sharedInstance.AddItemToList(go);
        }
    }

    void ShowPlacedEffect(GameObject go)
    {
        // Spawned as a child of the item, so the effect moves with it and is destroyed along with
        // it.
        Instantiate(placedEffect, go.transform, false);
    }

    public void OnClickDressUp()
    {
        Destroy (handForSwipe);

        PlayerPrefs.SetString (Const.PP_COLLECTION_DRESSUPBUTTON, "1");
        PlayerPrefs.SetString (Const.PP_COLLECTION_BUTTON, "1");
        Destroy (handForCollection);
        Destroy (handForDressup);
        // Opens dress-up for the current character's own collectible, using the same ids as
        // PopulateCurrentCharacter, with no scene item to update.
        switch(SessionData.CURRENT_CHARACTER)
        {
        case ECHARACTER_TYPES.ASHLYNN: OnClickDressUpIcon("1", null);
            break;
        case ECHARACTER_TYPES.CAMILLE: OnClickDressUpIcon("5", null);
            break;
        case ECHARACTER_TYPES.EMERSON: OnClickDressUpIcon("3", null);
            break;
        case ECHARACTER_TYPES.KENDALL: OnClickDressUpIcon("4", null);
            break;
        case ECHARACTER_TYPES.WILLA: OnClickDressUpIcon("2", null);
            break;
        }
    }

    /// <summary>
    /// Callback for clicking on the dressup icon on the collection panel
    /// </summary>
    /// <param name="name">Name of the character</param>
    public void OnClickDressUpIcon(string name, GameObject obj)
    {
        Analytics.Instance.AddEnterEvent ("s_dressup");
        Analytics.Instance.AddExitEvent (ESCENES.COLLECTIONS.ToString ().ToLower ()+"_"+ SessionData.CURRENT_CHARACTER.ToString ().ToLower (), "minigame_dressup", "s_" + ESCENES.COLLECTIONS.ToString ().ToLower () + "_" + SessionData.CURRENT_CHARACTER.ToString ().ToLower (), true, string.Empty);
        // The scene character's resizer tools are turned off before the dress-up panel covers it.
        if (obj != null) {
            obj.GetComponent<Sticker> ().DisableResizingTool (false);
        }
        Destroy (handForSwipe);

        PlayerPrefs.SetString (Const.PP_COLLECTION_DRESSUPBUTTON, "1");
        PlayerPrefs.SetString (Const.PP_COLLECTION_BUTTON, "1");
        Destroy (handForCollection);
        Destroy (handForDressup);

        // The panel's character must be set before Init, which is called after the panel is
        // active.
        dressUpPanel.GetComponent<CharacterDressUp>().currentCharacter = name;
        dressUpPanel.SetActive(true);
        dressUpPanel.GetComponent<CharacterDressUp>().Init();
        // Closes the collections tray under the dress-up panel; this does nothing while
        // draggingObject is set.
        OnClickCollectionsClose();
    }

    /// <summary>
    /// Populates the saved collections when the user reenters the scene
    /// reads the data from the SAVEDCollections JSON.
    /// </summary>
    public void PopulateSavedCollections()
    {
        // The handler's item list is cleared first, because each rebuilt item is added to it again
        // by InstantiateCollectionItem.
        CollectionsDataHandler.sharedInstance.ClearDataInList();
        List<CollectionsSaveData> savedItems = CollectionsDataHandler.sharedInstance.ReadDataFromJSON().Collections;

        // Saved items are rebuilt only when collectionContent has fewer children than saved
        // records, which stops a second call from making copies of the saved items.
        if(savedItems != null)
        if(collectionContent.childCount < savedItems.Count)
        {
            for(int i = 0; i < savedItems.Count; i++)
            {
                InstantiateCollectionItem(null, savedItems[i].position, savedItems[i], null, false);
            }
        }
        // An empty scene always gets the current character's own collectible, so the first visit
        // is never blank.
        if(collectionContent.childCount == 0)
        {
            PopulateCurrentCharacter();
        }


    }
    #region PURCHASE LOGIC
    /// <summary>
    /// Called after the costume is purchased. It makes sure the item is saved as available and
    /// not locked.
    /// </summary>
    /// <param name="name">Name.</param>
    public void EditCollectiblePurchaseStatus(COLLECTION_TYPE type, string name)
    {
        // GetListFromType returns the live static object, so the changes below are already shared
        // before SetListWithType stores it again.
        CollectibleRetrieveData data = GetListFromType(type);

        for(int i = 0; i < data.Collectibles.Count; i++)
        {
            if(data.Collectibles[i].name == name)
            {
                // A bought item is saved with cost 0 and unlocked, so later thumbnails built from
                // this data show no price.
                data.Collectibles[i].acornCost = 0;
                data.Collectibles[i].isLocked = false;
            }
        }
        string json = JsonUtility.ToJson(data);
        // The file name comes from the first entry's type, e.g. PETS writes
        // "petsCollectibleData.JSON", the file GetCollectibleData reads. The list must not be
        // empty.
        File.WriteAllText(Application.persistentDataPath + "/Collectibles/" + data.Collectibles[0].collectionType.ToString ().ToLower () + "CollectibleData.JSON", json);
        SetListWithType(type, data);
    }

    public void EditCollectiblePlacedStatus(COLLECTION_TYPE type, string name, bool placedStatus)
    {
        CollectibleRetrieveData data = GetListFromType(type);
        for(int i = 0; i < data.Collectibles.Count; i++)
        {
            if(data.Collectibles[i].name == name)
            {
                // Needs a placedData entry for the current character; without one Find returns
                // null and setting isPlaced throws. Every entry with this name is updated.
                data.Collectibles[i].placedData.Find (pData => pData.sceneName == SessionData.CURRENT_CHARACTER).isPlaced = placedStatus;
            }
        }
        string json = JsonUtility.ToJson(data);
        File.WriteAllText(Application.persistentDataPath + "/Collectibles/" + data.Collectibles[0].collectionType.ToString ().ToLower () + "CollectibleData.JSON", json);
        SetListWithType(type, data);
    }
    /// <summary>
    /// Gets the list from type specified.
    /// </summary>
    /// <returns>The list from type.</returns>
    /// <param name="type">Type.</param>
    CollectibleRetrieveData GetListFromType(COLLECTION_TYPE type)
    {
        // Returns the static object for the type; any other type gets a new, unloaded object.
        CollectibleRetrieveData dataList = new CollectibleRetrieveData();
        switch (type)
        {
        case COLLECTION_TYPE.CHARACTERS:
            dataList = CharactersCollectibleData;
            break;
        case COLLECTION_TYPE.DRESSUP:
            dataList = DressupCollectibleData;
            break;
        case COLLECTION_TYPE.PETS:
            dataList = PetsCollectibleData;
            break;
        case COLLECTION_TYPE.PLANTS:
            dataList = PlantsCollectibleData;
            break;
        case COLLECTION_TYPE.ACCESSORIES:
            dataList = AccessoriesCollectibleData;
            break;
        }
        return dataList;
    }

    /// <summary>
    /// Stores the object back into the static field for the type; any other type is ignored.
    /// </summary>
    void SetListWithType(COLLECTION_TYPE type, CollectibleRetrieveData currentData)
    {
        switch (type)
        {
        case COLLECTION_TYPE.CHARACTERS:
            CharactersCollectibleData = currentData;
            break;
        case COLLECTION_TYPE.DRESSUP:
            DressupCollectibleData = currentData;
            break;
        case COLLECTION_TYPE.PETS:
            PetsCollectibleData = currentData;
            break;
        case COLLECTION_TYPE.PLANTS:
            PlantsCollectibleData = currentData;
            break;
        case COLLECTION_TYPE.ACCESSORIES:
            AccessoriesCollectibleData = currentData;
            break;
        }
    }
    #endregion
}
