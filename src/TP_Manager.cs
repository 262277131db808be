/*
 * Runs a Unity tea-party mini game. Start finds every panel, item and button by hierarchy path,
 * and the static currentStage then moves forward one step at a time through intro, teapot, vase,
 * place-setting, cupcake, tea-pouring and last-story stages. OpenPanel chooses which panels are
 * visible and calls DisplayCustomItem, which shows and positions the items for the current stage
 * and panel. Tray thumbnails call back into ApplyTappableItem, ApplyDraggableItem and
 * DeleteDraggableItem to change sprites and colours. After the ending photo, the rewards popup and
 * the menu lead to StartChallengeMode, which resets every item and moves to the next challenge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Prime31;

public class TP_Manager : MonoBehaviour
{
    #region Global Variables
    #region Panels
    GameObject panel_Story;
    GameObject panel_Items;
    GameObject panel_Customisation;
    GameObject panel_Splash;
    GameObject panel_HUD;
    GameObject panel_Screenshot;
    GameObject panel_Menu;
    /// <summary>
    /// Holds all seven panels so OpenPanel can switch every one of them off before turning on the
    /// set it needs. A panel that is not added to this list in Start is never switched off by
    /// OpenPanel.
    /// </summary>
    List<GameObject> AllPanels;
    #endregion

    #region Tappable_Items
    GameObject item_TeaPot;
    GameObject item_FlowerVase;
    GameObject item_PlaceSetting;
    GameObject item_CupCake;
    /// <summary>
    /// Parent of the cupcake. Its own Image and Mask carry the bite-shaped sprite during the
    /// ending, so the cupcake is moved on screen through this object's local position.
    /// </summary>
    GameObject item_CupCakeParent;

    /// <summary>
    /// The pour is played by two animated objects. The first starts together with the teapot drag.
    /// The second is started 0.12 s later by PlaceSettingAnimation and is also shown as the filled
    /// cup in the final table scene.
    /// </summary>
    GameObject teaPour_Animation;
    GameObject cup_Animation;

    /// <summary>
    /// Every tappable item plus both pour animations. DisplayCustomItem hides them all before
    /// showing the stage's items. OnClickItem, OnClickApprove and OnCompleteScreenShot toggle a
    /// Button on every entry, so each entry needs a Button component.
    /// </summary>
    List<GameObject> AllItems;
    #endregion

    #region Menu btn
    GameObject button_Pot;
    GameObject button_Vase;
    GameObject button_Flower;
    GameObject button_Color;
    GameObject button_Pattern;
    GameObject button_Sticker;
    GameObject button_Cake;
    GameObject button_Frosting;
    GameObject button_Liner;
    GameObject button_Sprinkles;

    /// <summary>
    /// Filled in sibling order from Scroll_MainMenu/Content. OnClickMenuItem indexes it with a
    /// TP_ITEM_TYPE value, so the button order and the enum order must stay aligned.
    /// </summary>
    List<GameObject> MenuButtons;
    #endregion

    #region Menu Contents
    /// <summary>
    /// Holder for the tray that OnClickMenuItem instantiates. The code expects a single tray here:
    /// OnClickMenuItem and OnClickApprove destroy child 0 whenever exactly one child is present.
    /// </summary>
    Transform subMenuScroll;
    #endregion

    #region Save&load path
    /// <summary>
    /// Static stage number, compared against the Const stage values. DisplayStory also uses it as
    /// the index of the story page to show, and OnClickStory and OnClickApprove advance it with ++.
    /// Start sets it back to INTRO on every scene load.
    /// </summary>
    public static int currentStage = 0;
    /// <summary>
    /// Set by OpenPanel before it calls DisplayCustomItem, because DisplayCustomItem reads this
    /// value to choose between the customisation layout and the tappable layout.
    /// </summary>
    public static TP_PANELS currentPanel;
    #endregion



    #region Global count

    /// <summary>
    /// Static tally that CheckCriteria adds to and TotalRewards turns into acorns. MenuPlay sets it
    /// back to zero when a new challenge starts.
    /// </summary>
    public static int criteriaCount;
    /// <summary>
    /// Acorn reward from the last TotalRewards call: 0 below four matches, otherwise 20 plus 3 for
    /// each match beyond four.
    /// </summary>
    public static int totalRewards;

    #endregion



    #region HUD Objects
    GameObject button_Back;
    GameObject button_Home;
    GameObject button_Trash;
    GameObject button_Approve;
    GameObject button_Camera;
    GameObject image_Play;
    GameObject image_Store;
    Button button_TrayLeft;
    Button button_TrayRight;
    #endregion

    /// <summary>
    /// Teapot shape number that PlayTeaAnimation uses to pick the pour position and tilt. OpenPanel
    /// resets it to 1 on entering teapot customisation, and PlayTeaAnimation has branches for the
    /// values 1 to 11.
    /// </summary>
    public int currentTeaPot = 1;
    #region BG Characters

    /// <summary>
    /// Resources prefixes set in Start. Sprite loads append a subfolder and a number: for example,
    /// spriteResourcePath plus Teapot/ plus 3 loads teapot shape 3.
    /// </summary>
    string spriteResourcePath;
    string prefabResourcePath;

    #endregion

    #region  Gameplay Variables
    /// <summary>
    /// True for the guided first play-through and false for challenge play. Start derives it from
    /// the PP_TP_STORY preference, and OnCompleteScreenShot sets it to false once the story ends.
    /// </summary>
    bool isStoryMode;
    /// <summary>
    /// Records how the menu was reached, for MenuPlay. It is true after OnClickBack, so Play only
    /// hides the menu and resumes. It is false after RewardsPlay, so Play starts the next
    /// challenge.
    /// </summary>
    bool isBack;
    bool storyIsDisplaying;
    #endregion

    #region Teapot Variables
    Image teapotObjectMask;
    Image teaPotMask;
    /// <summary>
    /// Direct children of the teapot Mask, collected in Start. Each child is a recolourable layer
    /// whose own first child holds the tiled pattern, and ApplySpriteForAllLayers,
    /// ApplyDraggableItem and CheckCriteria all rely on that child being there.
    /// </summary>
    List<Image> teaPotChangingLayer = new List<Image>();
    Image teaPotBorder;
    Image teaPotShadow;
    /// <summary>
    /// Parent of the placed sticker instances. LoadDefaultItem and a teapot shape change destroy
    /// its children, and CheckCriteria reads the Mask/Image sprite of each child.
    /// </summary>
    Transform teaPotStickers;
    #endregion
    #region Vase Variables
    Image vaseMask;
    /// <summary>
    /// The single vase layer that takes both the colour and the pattern, whereas the teapot spreads
    /// them over several layers.
    /// </summary>
    Image vaseChangingLayer;
    Image vaseBorder;
    Image vaseShadow;
    Image vaseFlower;
    #endregion
    #region PlaceSetting Variables
    Image placeSettingImage;
    #endregion
    #region Sticker Variables
    /// <summary>
    /// Scratch reference that CheckCriteria reassigns to each sticker's image as it walks through
    /// the stickers.
    /// </summary>
    Image stickerImage;
    #endregion
    #region CupCake Variables
    Image cupCakeImage;
    Image cupFrosting;
    Image cupLiner;
    Image cupSprinkler;
    #endregion
    #region Eating part Variables
    /// <summary>
    /// Background characters shown in the ending. Each one has a Cake slot that
    /// EnableEatingCharacters fills with a copy of the cupcake, and a StaticEye child that is
    /// turned on for the photo and off again in MenuPlay.
    /// </summary>
    GameObject eatingCharacters;
    Image screenShotImage;
    RectTransform screenShotFrame;
    #endregion
    #region reminder style
    /// <summary>
    /// Bubble in the customisation area that shows the current challenge's criterion. OpenPanel
    /// shows it only outside story mode, and SetChallengeCriteria fills its image.
    /// </summary>
    GameObject reminderPopUp;
    Image reminderCriteria;
    #endregion

    #region Sticker Variables
    /// <summary>
    /// Cloned once for every sticker drop. The prefab needs a Mask child and a Mask/Image child,
    /// and the Image child must carry TP_DraggableItem, Sticker and an Image.
    /// </summary>
    [SerializeField]
    GameObject stickerPrefab;

    #endregion


    #region Drag Self Variables
    /// <summary>
    /// Static pointer and drag state shared with the drag scripts. Within this class only
    /// pointerEnteredLayer and currentDraggedObject are read, by ApplyDraggableItem and
    /// DeleteDraggableItem.
    /// </summary>
    [HideInInspector]
    public static bool pointerOnLayer;
    [HideInInspector]
    public static bool pointerOnTrash;
    [HideInInspector]
    public static GameObject pointerEnteredLayer;
    [HideInInspector]
    public static GameObject currentDraggedObject;
    #endregion
    #region Story Variables
    /// <summary>
    /// Image and text on the invitation letter under the first story page. SetChallengeCriteria
    /// fills both from the current challenge.
    /// </summary>
    Image challengeCriteriaImage;
    Text challengeDescription;
    #endregion
    #region ghost hand
    /// <summary>
    /// Hint prefabs cloned under the scene root: the first during the pour stage, the second for
    /// the cake in the ending.
    /// </summary>
    public GameObject TP_GhostHand;
    public GameObject TP_GhostHandCake;
    #endregion
    #region Menu Variables
    /// <summary>
    /// The current selected teapot layer.
    /// </summary>
    public static GameObject CurrentselectedTeapotLayer;
    /// <summary>
    /// Set by OnClickMenuItem to the tray type that is currently open.
    /// </summary>
    public static TP_ITEM_TYPE currentMenuItem;
    #endregion

    /// <summary>
    /// Overlay shown only while the screenshot is captured, so it appears in the saved image but
    /// not in normal play.
    /// </summary>
    GameObject photoFrame;


    /// <summary>
    /// Shape that AddCircleMask puts on the mask object it creates around a dragged item.
    /// </summary>
    public Sprite maskprite;

    /// <summary>
    /// Bite counter for CakeBiteOnTap, starting at 1. The mask sprite for bite n is loaded from
    /// cakeMaskPath plus n.
    /// </summary>
    int cakeEatingCount;
    string cakeMaskPath;

    /// <summary>
    /// Non-null while an item is being dragged. OnClickApprove, OnClickMenuItem and OnClickBack
    /// ignore taps until it is null again. Start clears it because static values outlive a scene
    /// reload.
    /// </summary>
    public static GameObject draggedObject;

    AndroidNative nativePlayer;
    #endregion

    #region Unity Methods
    // Use this for initialization
    void Start()
    {
        // The native video player is created once here and is used only by OnClickVideo.
        nativePlayer = new AndroidNative();
        draggedObject = null;
        SoundManager.Instance.PlayMusic("Sounds/TeapartyMusic", 1.0f, true);
        // Challenge data must be loaded before anything reads TP_DataHandler.ChallengeJsonData,
        // such as SetChallengeCriteria on the invitation page.
        TP_DataHandler.sharedInstance.ReadJSONData();
        #region Initialize PanelObjects
        // All lookups below use exact hierarchy paths. If a child is renamed or moved, FindChild
        // returns null, the following member access throws, and the rest of Start does not run.
        panel_Story = transform.FindChild("Panel_Story").gameObject;
        panel_Items = transform.FindChild("Panel_Items").gameObject;
        panel_Splash = transform.FindChild("Panel_Splash").gameObject;
        panel_Customisation = transform.FindChild("Panel_Customisation").gameObject;
        panel_HUD = transform.FindChild("Panel_HUD").gameObject;
        panel_Screenshot = transform.FindChild("Panel_Screenshot").gameObject;
        panel_Menu = transform.FindChild("Panel_Menu").gameObject;
        #endregion

        #region AddPanelsToAllPannelsList
        AllPanels = new List<GameObject>();
        AllPanels.Add(panel_Story);
        AllPanels.Add(panel_Items);
        AllPanels.Add(panel_Splash);
        AllPanels.Add(panel_Customisation);
        AllPanels.Add(panel_HUD);
        AllPanels.Add(panel_Screenshot);
        AllPanels.Add(panel_Menu);
        #endregion
        #region Initialize TappableObjects
        item_TeaPot = panel_Items.transform.FindChild("TeaPot").gameObject;
        item_FlowerVase = panel_Items.transform.FindChild("FlowerVase").gameObject;
        item_PlaceSetting = panel_Items.transform.FindChild("PlaceSetting").gameObject;
        // The cupcake is found under ParentCake so that the parent can carry the bite mask while
        // the cupcake keeps its own cake, frosting, liner and sprinkle layers.
        item_CupCake = panel_Items.transform.FindChild("ParentCake/CupCake").gameObject;
        item_CupCakeParent = panel_Items.transform.FindChild("ParentCake").gameObject;
        teaPour_Animation = panel_Items.transform.FindChild("TeaPouringAnimationA").gameObject;
        cup_Animation = panel_Items.transform.FindChild("TeaPouringAnimationB").gameObject;
        #endregion
        #region AddTappableObjectsToAllItemsList
        // ParentCake is not in AllItems, so hiding all items leaves it alone. The cupcake stage
        // activates it separately.
        AllItems = new List<GameObject>();
        AllItems.Add(item_TeaPot);
        AllItems.Add(item_FlowerVase);
        AllItems.Add(item_PlaceSetting);
        AllItems.Add(item_CupCake);
        AllItems.Add(teaPour_Animation);
        AllItems.Add(cup_Animation);
        #endregion
        #region Initialize Menu Buttons &Contents
        button_Pot = panel_Customisation.transform.FindChild("Scroll_MainMenu/Content/Image_Pot").gameObject;
        button_Vase = panel_Customisation.transform.FindChild("Scroll_MainMenu/Content/Image_Vase").gameObject;
        button_Flower = panel_Customisation.transform.FindChild("Scroll_MainMenu/Content/Image_Flower").gameObject;
        button_Color = panel_Customisation.transform.FindChild("Scroll_MainMenu/Content/Image_Color").gameObject;
        button_Pattern= panel_Customisation.transform.FindChild("Scroll_MainMenu/Content/Image_Pattern").gameObject;
        button_Sticker = panel_Customisation.transform.FindChild("Scroll_MainMenu/Content/Image_Sticker").gameObject;
        button_Cake = panel_Customisation.transform.FindChild("Scroll_MainMenu/Content/Image_Cake").gameObject;
        button_Frosting = panel_Customisation.transform.FindChild("Scroll_MainMenu/Content/Image_Frosting").gameObject;
        button_Liner = panel_Customisation.transform.FindChild("Scroll_MainMenu/Content/Image_Liner").gameObject;
        button_Sprinkles = panel_Customisation.transform.FindChild("Scroll_MainMenu/Content/Image_Sprinkles").gameObject;
        button_Trash = panel_Customisation.transform.FindChild("Image_Trash").gameObject;

        #region addMenuButtontoMenuButtonslist
        MenuButtons = new List<GameObject>();
        // Every child of the main-menu content is added, including the buttons already fetched
        // above, so each button's list position equals its sibling index.
        for (int i = 0; i < panel_Customisation.transform.FindChild("Scroll_MainMenu/Content").childCount; i++)
        {
            MenuButtons.Add(panel_Customisation.transform.FindChild("Scroll_MainMenu/Content").GetChild(i).gameObject);
        }
        #endregion

        #endregion
        #region Initialize character object
        eatingCharacters = transform.FindChild("Image_MainBg/Characters").gameObject;
        screenShotImage = panel_Screenshot.transform.FindChild("ScreenShot/Image_ScreenShot").GetComponent<Image>();
        screenShotFrame = panel_Screenshot.transform.FindChild("ScreenShot/Image_ScreenShot").GetComponent<RectTransform>();
        #endregion

        subMenuScroll = panel_Customisation.transform.FindChild("Scroll_SubMenu");
        #region Initialize HUD Buttons
        button_Back = panel_HUD.transform.FindChild("Image_Back").gameObject;
        button_Home = panel_HUD.transform.FindChild("Image_Home").gameObject;
        // Approve and camera start hidden; OpenPanel and the later stages turn them on when they
        // are needed.
        button_Back.SetActive(true);
        button_Approve = panel_HUD.transform.FindChild("Image_Next").gameObject;
        button_Approve.SetActive(false);
        button_Camera = panel_HUD.transform.FindChild("Image_Camera").gameObject;
        button_Camera.SetActive(false);
        image_Play = panel_HUD.transform.FindChild("Image_Play").gameObject;
        // The play and store images are mutually exclusive, chosen by whether the pack has been
        // purchased.
        image_Play.SetActive(StoreDataHandler.sharedInstance.IsproductPurchased(ProductID.com_galvivan_welliewishers_game2));
        image_Store = panel_HUD.transform.FindChild("Image_Store").gameObject;
        image_Store.SetActive(!StoreDataHandler.sharedInstance.IsproductPurchased(ProductID.com_galvivan_welliewishers_game2));
        button_TrayLeft = panel_Customisation.transform.FindChild("Button_Left").GetComponent<Button>();
        button_TrayRight = panel_Customisation.transform.FindChild("Button_Right").GetComponent<Button>();
        #endregion

        spriteResourcePath = "Sprites/ashlynn/";
        prefabResourcePath = "Prefabs/MiniGames/ashlynn/";
        // currentStage is static, so it is reset here; its field initializer runs only once per
        // program run, not once per scene load.
        currentStage = Const.INTRO;
        #region Check playerPrefs To StoryOr Free Play
        // A stored value of 1 means the story has been finished (OnCompleteScreenShot writes it),
        // so play goes straight to challenges. Any other value means story mode, and a missing key
        // is written as 0.
        if (PlayerPrefs.HasKey(Const.PP_TP_STORY))
        {
            if (PlayerPrefs.GetInt(Const.PP_TP_STORY) == 1)
            {
                isStoryMode = false;
            }
            else
            {
                isStoryMode = true;
            }

        }
        else
        {
            PlayerPrefs.SetInt(Const.PP_TP_STORY, 0);
            isStoryMode = true;
        }
        #endregion

        #region Initialize teapot layer
        teapotObjectMask = item_TeaPot.GetComponent<Image>();
        teaPotMask = item_TeaPot.transform.FindChild("Mask").GetComponent<Image>();
        teaPotBorder = item_TeaPot.transform.FindChild("Border").GetComponent<Image>();
        teaPotShadow = item_TeaPot.transform.FindChild("Shadow").GetComponent<Image>();


        // Only direct children of the Mask are collected, in sibling order. That order sets the
        // _1, _2 suffix that ApplyDefaultSprite loads for each layer.
        foreach (Transform item in teaPotMask.transform)
        { 
            teaPotChangingLayer.Add(item.GetComponent<Image>());
        }

        teaPotStickers = item_TeaPot.transform.FindChild("Stickers");
        #endregion

        #region Initialize Vase Layer
        vaseMask = item_FlowerVase.transform.FindChild("Mask").GetComponent<Image>();
        vaseBorder = item_FlowerVase.transform.FindChild("Border").GetComponent<Image>();
        vaseShadow = item_FlowerVase.transform.FindChild("Shadow").GetComponent<Image>();

        vaseChangingLayer = item_FlowerVase.transform.FindChild("Mask/Color_Pattern").GetComponent<Image>();
        vaseFlower = item_FlowerVase.transform.FindChild("Flowers").GetComponent<Image>();
        #endregion
        #region Initialize PlaceSetting Layer
        placeSettingImage = item_PlaceSetting.GetComponent<Image>();
        #endregion
        #region Initialize CupCake Layer
        cupCakeImage = item_CupCake.transform.FindChild("Cake").GetComponent<Image>();
        cupFrosting = item_CupCake.transform.FindChild("Frosting").GetComponent<Image>();
        cupLiner = item_CupCake.transform.FindChild("Liner").GetComponent<Image>();
        cupSprinkler = item_CupCake.transform.FindChild("Sprinkler").GetComponent<Image>();
        #endregion

        // The reminder lives in the customisation area, so it is only visible while that panel is
        // open.
        reminderPopUp = panel_Customisation.transform.FindChild("CustomArea/Reminder").gameObject;
        reminderCriteria = reminderPopUp.transform.FindChild("Image_Bubble/Image_Mask/Image_Criteria").GetComponent<Image>();
        #region initialize Story Objects
        // The invitation letter is read from the first story page, under Invite/Letter.
        challengeCriteriaImage = panel_Story.transform.GetChild(0).FindChild("Invite/Letter/Criteria/Image").GetComponent<Image>();
        challengeDescription = panel_Story.transform.GetChild(0).FindChild("Invite/Letter/Text_Description1").GetComponent<Text>();
        #endregion

        // Opening the splash panel also runs DisplayCustomItem. At the INTRO stage that hides
        // every item, and the splash case hides the play area as well.
        OpenPanel(TP_PANELS.SPLASH);

        // photoFrame is outside AllPanels, so it is hidden here and OpenPanel never touches it.
        photoFrame = transform.FindChild("Panel_Frame").gameObject;
        photoFrame.SetActive(false);

        // The bite counter starts at 1 so that the first tap in CakeBiteOnTap loads mask sprite 2.
        cakeEatingCount = 1;
        cakeMaskPath = "Sprites/ashlynn/CakeMask/";
    }
    void Update()
    {

        // Escape is the Android back button. With no popup and no parent gate open, pressing back
        // on the splash screen raises the go-home confirmation.
        if (Input.GetKeyDown(KeyCode.Escape) && !Utility.sharedInstance.isPopUpOpen && !Utility.sharedInstance.isParentGateOpen) //Press back button for Android
        {
            if (panel_Splash.transform != null && panel_Splash.activeSelf)
            {
                OnClickHome();
            }
        }
        // On the menu panel, back also raises the go-home confirmation. This check does not look
        // at the parent gate.
        if (Input.GetKeyDown(KeyCode.Escape) && !Utility.sharedInstance.isPopUpOpen && panel_Menu.activeSelf)
        {
            OnClickHome();
        }
        // On the play area, back opens the menu through OnClickBack, but not during the
        // tea-pouring or last-story stages. Before the story is complete it also waits until no
        // story page is active; afterwards it only checks that the story panel itself is hidden.
        if(Input.GetKeyDown(KeyCode.Escape) && !Utility.sharedInstance.isPopUpOpen && panel_Items.activeSelf)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a deleted preference takes this
            // branch.
            if (PlayerPrefs.GetInt(Const.PP_TP_STORY) != 1)
            {
                if (!CheckStoryIsDisplayed())
                {
                    if (currentStage != Const.TEAANIMATION && currentStage != Const.LASTSTORY)
                    {
                        OnClickBack();
                    }
                }
            }
            else
            {
                if (!panel_Story.activeSelf)
                {
                    if (currentStage != Const.TEAANIMATION && currentStage != Const.LASTSTORY)
                    {
                        OnClickBack();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true at the first active story page and false when there are no pages or none are
    /// active. It checks each page's own active flag, so the result does not depend on whether
    /// panel_Story itself is active.
    /// </summary>
    public bool CheckStoryIsDisplayed()
    {
        bool isDisplayed = false;
        for (int i = 0; i < panel_Story.transform.childCount; i++)
        {
            if (panel_Story.transform.GetChild(i).gameObject.activeSelf)
            {
                isDisplayed = true;
                break;
            }
            else
            {
                isDisplayed = false;
            }
        } 

        return isDisplayed;
    }

    #region video player
    public void OnClickVideo()
    {
        // Hands the native player a path under persistentDataPath/Videos, with the file name taken
        // from Const.VIDEO_ASHLYNN.
        nativePlayer.PlayVideo("abc", "xyz", Application.persistentDataPath + "/Videos/" + Const.VIDEO_ASHLYNN, false);
    }
    #endregion
    #endregion

    /// <summary>
    /// Opens the respective  panel.
    /// </summary>
    /// <param name="panel">Panel to be displayed.</param>
    void OpenPanel(TP_PANELS panel)
    {
        // Every panel is switched off first, then the HUD and play area are switched back on, so
        // each case below only adds what differs from that base.
        for (int i = 0; i < AllPanels.Count; i++)
        {
            AllPanels[i].SetActive(false);
        }
        // currentPanel must be set before DisplayCustomItem runs, because that method lays items
        // out by panel.
        currentPanel = panel;
        button_Approve.SetActive(false);
        button_Home.SetActive(false);
        button_Camera.SetActive(false);
        panel_HUD.SetActive(true);
        panel_Items.SetActive(true);
        DisplayCustomItem();
        // TP_PANELS.ITEMS has no case of its own: it keeps just the HUD and the play area set up
        // above.
        switch (panel)
        {
            case TP_PANELS.STORY:

                // The story panel hides the HUD, and DisplayStory then shows the page for
                // currentStage and lays out the items a second time.
                panel_Story.SetActive(true);
                panel_HUD.SetActive(false);
                DisplayStory();
                break;
            case TP_PANELS.CUSTOMISATION:

                button_Approve.SetActive(true);
                // Turning off the approve button's Animator and resetting its scale undoes the
                // animator that DragTeaPot enables after the pour, so approve appears at normal
                // size.
                button_Approve.GetComponent<Animator>().enabled = false;
                button_Approve.transform.localScale = Vector3.one;
                panel_Customisation.SetActive(true);
                // All menu buttons are hidden, then each stage turns on its own set. The
                // place-setting stage shows no buttons and opens its tray directly.
                for (int i = 0; i < MenuButtons.Count; i++)
                {
                    MenuButtons[i].SetActive(false);
                }
                if (currentStage == Const.TEAPOT)
                {
                    // Teapot customisation always starts from shape 1, matching the Teapot/1
                    // sprites that LoadDefaultItem set and the ApplyDefaultSprite call in
                    // OnClickItem.
                    currentTeaPot = 1;
                    button_Pot.SetActive(true);
                    button_Color.SetActive(true);
                    button_Pattern.SetActive(true);
                    button_Sticker.SetActive(true);
                    OnClickMenuItem((int)TP_ITEM_TYPE.TEAPOT_SHAPE);
                }
                else if (currentStage == Const.VASE)
                {
                    button_Vase.SetActive(true);
                    button_Color.SetActive(true);
                    button_Pattern.SetActive(true);
                    button_Flower.SetActive(true);
                    OnClickMenuItem((int)TP_ITEM_TYPE.VASE_SHAPE);
                }
                else if (currentStage == Const.PLACESETTING)
                {
                
                   OnClickMenuItem((int)TP_ITEM_TYPE.PLACE_SETTINGS);
                }
                else if (currentStage == Const.CUPCAKE)
                {
                    button_Cake.SetActive(true);
                    button_Liner.SetActive(true);
                    button_Frosting.SetActive(true);
                    button_Sprinkles.SetActive(true);
                    OnClickMenuItem((int)TP_ITEM_TYPE.CAKE);
                }
                // The criteria reminder is shown only in challenge play, since story mode has no
                // challenge to remind of.
                reminderPopUp.SetActive(!isStoryMode);
                break;
            case TP_PANELS.SPLASH:
                // Splash is the only case that hides the play area again and shows the home
                // button.
                panel_Items.SetActive(false);
                panel_Splash.SetActive(true);
                button_Home.SetActive(true);   
                break;
            case TP_PANELS.SCREENSHOT:
                // On the screenshot panel, back is hidden and approve is shown. OnClickApprove
                // sees currentPanel == SCREENSHOT and runs OnCompleteScreenShot instead of
                // advancing the stage.
                panel_Screenshot.SetActive(true);
                button_Back.SetActive(false);
                button_Approve.SetActive(true);
                cup_Animation.SetActive(false);
                break;
            case TP_PANELS.MENU:
                // The menu hides the filled cup so it does not show through behind the menu.
                panel_Menu.SetActive(true);
                cup_Animation.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Hides every item, then shows and positions the items for currentStage. It uses the
    /// customisation layout when currentPanel is CUSTOMISATION and the tappable layout otherwise.
    /// The teapot, vase, place-setting and cupcake stages first restore defaults through
    /// LoadDefaultItem; the pour and last-story stages keep the customised sprites.
    /// </summary>
    void DisplayCustomItem()
    {

            for (int i = 0; i < AllItems.Count; i++)
            {
                AllItems[i].SetActive(false);
                button_Back.SetActive(true);
            }
        // The trash target is only shown for the teapot and vase, whose colours, patterns and
        // stickers can be dragged off to delete them.
        if (currentPanel == TP_PANELS.CUSTOMISATION)
        {
            if (currentStage == Const.PLACESETTING || currentStage == Const.CUPCAKE)
            {
                button_Trash.SetActive(false);
            }
            else
            {
                button_Trash.SetActive(true);
            }
        }
        switch (currentStage)
        {
            case Const.INTRO:
                break;
            case Const.TEAPOT:
                {
                    item_TeaPot.SetActive(true);
                    LoadDefaultItem("teapot");
                    #region remove Stickers raycast
                    // The Stickers IgnoreRaycast added in the tea-pouring stage is removed here so
                    // the teapot stage starts without it.
                    if (teaPotStickers.GetComponent<IgnoreRaycast>() != null)
                    {
                        Destroy(teaPotStickers.GetComponent<IgnoreRaycast>());
                    }
                    #endregion
                    // For customisation, the layers and the mask become raycast targets and the
                    // glow is hidden. The pot is drawn at double size, and its Button and Animator
                    // are turned off. The tappable layout does the reverse: it turns the Button
                    // and Animator on and removes IgnoreRaycast from the pot.
                    if (currentPanel == TP_PANELS.CUSTOMISATION)
                    {
                        for (int i = 0; i < teaPotChangingLayer.Count; i++)
                        {
                            teaPotChangingLayer[i].raycastTarget = true;
                        }
                        teaPotMask.raycastTarget = true;
                        item_TeaPot.transform.FindChild("Glow").gameObject.SetActive(false);
                        item_TeaPot.transform.localPosition = new Vector3(50.0f, 55.0f, 0.0f);
                        item_TeaPot.GetComponent<Animator>().enabled = false;
                        item_TeaPot.transform.localScale = Vector3.one * 2.0f;
                        item_TeaPot.GetComponent<Button>().enabled = false;
                    }
                    else
                    {
                        item_TeaPot.GetComponent<Button>().enabled = true;
                        if (item_TeaPot.GetComponent<IgnoreRaycast>() != null)
                        {
                            Destroy(item_TeaPot.GetComponent<IgnoreRaycast>());
                        }
                        item_TeaPot.transform.localPosition = new Vector3(40f, -100.0f, 0.0f);
                        item_TeaPot.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
                        item_TeaPot.GetComponent<Animator>().enabled = true;
                    }
                    // DragDrop stays off for the customisation and tappable layouts; only the
                    // tea-pouring stage enables it and calls Reset.
                    item_TeaPot.GetComponent<DragDrop>().enabled = false;
                }
                break;
            case Const.VASE:
                {
                    item_FlowerVase.SetActive(true);
                    LoadDefaultItem("vase");
                    if (currentPanel == TP_PANELS.CUSTOMISATION)
                    {
                    
                        item_FlowerVase.transform.FindChild("Glow").gameObject.SetActive(false);
                        item_FlowerVase.transform.localPosition = new Vector3(30.0f, 30.0f, 0.0f);
                        vaseFlower.transform.localPosition = new Vector3(0.0f, 217.0f, 0.0f);
                        // Customisation replaces the flower sprite LoadDefaultItem just set, so
                        // the vase tray starts with Flowers/1 instead of Flowers/0.
                        vaseFlower.sprite = Resources.Load<Sprite>(spriteResourcePath + "Flowers/1");
                        item_FlowerVase.transform.localScale = Vector3.one;

                        item_FlowerVase.GetComponent<Animator>().enabled = false;
                    }
                    else
                    {
                        item_FlowerVase.GetComponent<Button>().enabled = true;
                        if (item_FlowerVase.GetComponent<IgnoreRaycast>() != null)
                        {
                            Destroy(item_FlowerVase.GetComponent<IgnoreRaycast>());
                        }
                        item_FlowerVase.transform.localPosition = new Vector3(73.0f, -133.0f, 0.0f);
                        item_FlowerVase.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                        // Each layout gives the flowers a slightly different height: 217 for
                        // customisation and 222 for the tappable vase.
                        vaseFlower.transform.localPosition = new Vector3(0.0f, 222.0f, 0.0f);
                        item_FlowerVase.GetComponent<Animator>().enabled = true;
                    }
                }
                break;
            case Const.PLACESETTING:
                {
                    item_PlaceSetting.SetActive(true);
                    LoadDefaultItem("placesetting");
                    if (currentPanel == TP_PANELS.CUSTOMISATION)
                    {
                        item_PlaceSetting.transform.FindChild("Glow").gameObject.SetActive(false);
                        item_PlaceSetting.transform.localPosition = new Vector3(110.0f, 70.0f, 0.0f);
                        // The place-setting tray starts on Placement/1, replacing the Placement/0
                        // sprite LoadDefaultItem loaded.
                        placeSettingImage.sprite = Resources.Load<Sprite>(spriteResourcePath + "Placement/1");
                        item_PlaceSetting.GetComponent<Animator>().enabled = false;
                        item_PlaceSetting.transform.localScale = Vector3.one;
                    }
                    else
                    {
                        item_PlaceSetting.GetComponent<Button>().enabled = true;
                        if (item_PlaceSetting.GetComponent<IgnoreRaycast>() != null)
                        {
                            Destroy(item_PlaceSetting.GetComponent<IgnoreRaycast>());
                        }
                        item_PlaceSetting.transform.localPosition = new Vector3(90.0f, -330.0f, 0.0f);
                        item_PlaceSetting.transform.localScale = Vector3.one;
                        item_PlaceSetting.GetComponent<Animator>().enabled = true;
                    }
                    }
                break;
            case Const.TEAANIMATION:
                {
                    // In the pour stage, the teapot and place setting are shown together without
                    // LoadDefaultItem, so the customised sprites remain.
                    item_TeaPot.SetActive(true);
                    item_PlaceSetting.SetActive(true);
                    #region remove place setting raycast
                    // The place setting and the Stickers object get IgnoreRaycast only if they
                    // don't already have one, so repeated layouts don't stack components.
                    if (item_PlaceSetting.GetComponent<IgnoreRaycast>() == null)
                    {
                        item_PlaceSetting.AddComponent<IgnoreRaycast>();
                    }
                    #endregion
                    button_Back.SetActive(false);
                    #region add Stickers raycast
                    if (teaPotStickers.GetComponent<IgnoreRaycast>() == null)
                    {
                        teaPotStickers.gameObject.AddComponent<IgnoreRaycast>();
                    }
                    #endregion
                    item_TeaPot.GetComponent<Button>().enabled = false;

                    // In challenge play the hint hand appears as soon as the stage is laid out. In
                    // story mode, OnClickStory spawns it after the story page is closed.
                    if (!isStoryMode)
                    {
                        Instantiate(TP_GhostHand, transform.root, false);
                    }

                    // Layers and mask stop being raycast targets for the pour, the reverse of the
                    // customisation layout.
                    for (int i = 0; i < teaPotChangingLayer.Count; i++)
                    {
                        teaPotChangingLayer[i].raycastTarget = false;
                    }
                    teaPotMask.raycastTarget = false;

                        cup_Animation.transform.localPosition = new Vector3(-66.0f, -137.0f, 0.0f);
                    teaPour_Animation.transform.localPosition = new Vector3(-68.0f, -120.0f, 0.0f);

                    // The starting spot (450, -70) is also where OnCompleteAnimation drags the pot
                    // back after pouring. DragDrop.Reset runs after the move, from the new
                    // position.
                    item_TeaPot.transform.localPosition = new Vector3(450.0f, -70.0f, 0.0f);
                    item_PlaceSetting.transform.localPosition = new Vector3(-220.0f, -380.0f, 0.0f);
                    item_TeaPot.GetComponent<DragDrop>().enabled = true;
                    item_TeaPot.GetComponent<DragDrop>().Reset();
                }
                break;
            case Const.CUPCAKE:
                {
                    #region Activate Objects
                    // The cupcake needs its parent active too, since ParentCake is not in AllItems
                    // and is not shown by the hide-all loop.
                    item_CupCakeParent.SetActive(true);
                    item_CupCake.SetActive(true);
                    LoadDefaultItem("cupcake");
                    button_Back.SetActive(true);
                    #endregion
                    if (currentPanel == TP_PANELS.CUSTOMISATION)
                    {
                        item_CupCake.transform.FindChild("Glow").gameObject.SetActive(false);
                        item_CupCakeParent.transform.localPosition = new Vector3(50.0f, 34.0f, 0.0f);
                        // The cupcake tray starts with sprite 1 for cake, frosting, liner and
                        // sprinkles, replacing the defaults LoadDefaultItem loaded.
                        cupCakeImage.sprite = Resources.Load<Sprite>(spriteResourcePath + "Cake/1");
                        cupFrosting.sprite = Resources.Load<Sprite>(spriteResourcePath + "Frosting/1");
                        cupLiner.sprite = Resources.Load<Sprite>(spriteResourcePath + "Liners/1");
                        cupSprinkler.sprite = Resources.Load<Sprite>(spriteResourcePath + "Sprinkles/1");
                        item_CupCake.GetComponent<Animator>().enabled = false;
                        item_CupCake.transform.localScale = Vector3.one * 1.7f;
                    }
                    else
                    {
                        item_CupCake.GetComponent<Button>().enabled = true;
                        if (item_CupCake.GetComponent<IgnoreRaycast>() != null)
                        {
                            Destroy(item_CupCake.GetComponent<IgnoreRaycast>());
                        }
                        item_CupCakeParent.transform.localPosition = new Vector3(82.0f, -69.0f, 0.0f);
                        item_CupCake.transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
                        item_CupCake.GetComponent<Animator>().enabled = true;
                    }
                }
                break;
            case Const.LASTSTORY:
                {
                    // In challenge play the whole table is built at once. Every item is shown, all
                    // but the cupcake get IgnoreRaycast (the name test skips CupCake), the filled
                    // cup replaces the pour, and the characters get their cake copies. In story
                    // mode only the cupcake is shown with its animator running, and OnClickStory
                    // builds the same table when the last page is closed.
                    button_Back.SetActive(false);
                    if (!isStoryMode)
                    {
                        for (int i = 0; i < AllItems.Count; i++)
                        {
                            AllItems[i].SetActive(true);
                            if (AllItems[i].GetComponent<IgnoreRaycast>() == null && !AllItems[i].name.Contains("CupCake"))
                            {
                                AllItems[i].AddComponent<IgnoreRaycast>();
                            }
                        }
                        // When this layout is rebuilt for the screenshot or menu panel, no new
                        // cake hint hand is spawned.
                        if (currentPanel != TP_PANELS.SCREENSHOT && currentPanel != TP_PANELS.MENU)
                        {
                            Instantiate(TP_GhostHandCake, transform.root, false);
                        }
                        teaPour_Animation.SetActive(false);
                        cup_Animation.SetActive(true);
                        cup_Animation.GetComponent<Animator>().enabled = false;
                        item_CupCake.GetComponent<Animator>().enabled = false;
                        item_CupCakeParent.transform.localPosition = new Vector3(28.0f, -325f, 0.0f);
                        #region remove cup cake raycast
                        if (item_CupCake.GetComponent<IgnoreRaycast>() != null)
                        {
                            Destroy(item_CupCake.GetComponent<IgnoreRaycast>());
                        }
                        #endregion
                        EnableEatingCharacters(true);
                    }
                    else
                    {
                        item_CupCakeParent.transform.localPosition = new Vector3(82.0f, -44.0f, 0.0f);
                        item_CupCake.SetActive(true);
                        item_CupCake.transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
                        item_CupCake.GetComponent<Animator>().enabled = true;
                        cup_Animation.SetActive(false);
                        cup_Animation.GetComponent<Animator>().enabled = false;
                    }
                    // Final placement for the teapot, vase, place setting and cup, applied in both
                    // modes. The rotation reset clears the tilt left by the pour.
                    item_TeaPot.transform.localPosition = new Vector3(505.0f, -149.0f, 0.0f);
                    item_TeaPot.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
                    item_TeaPot.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

                    item_FlowerVase.transform.localPosition = new Vector3(-450.0f, -200.0f, 0.0f);
                    item_FlowerVase.transform.localScale = Vector3.one;

                    item_PlaceSetting.transform.localPosition = new Vector3(91.0f, -475.0f, 0.0f);
                    cup_Animation.transform.localPosition = new Vector3(242.0f, -232.0f, 0.0f);
                    item_PlaceSetting.transform.localScale = Vector3.one;

                    item_CupCake.transform.localScale = Vector3.one;
                }
                break;
        }

    }

    /// <summary>
    /// Puts one sprite on every teapot layer and on each layer's first child when it has one.
    /// LoadDefaultItem passes null to clear both the layer sprites and their patterns.
    /// </summary>
    void ApplySpriteForAllLayers(Sprite s)
    {
        for (int i = 0; i < teaPotChangingLayer.Count; i++)
        {
            teaPotChangingLayer[i].sprite = s;

            if (teaPotChangingLayer[i].transform.childCount > 0)
            {
                teaPotChangingLayer[i].transform.GetChild(0).gameObject.GetComponent<Image>().sprite = s;
            }
        }
    }

    /// <summary>
    /// Loads one sprite per teapot layer, named Teapot/{path}_{n} with n counting from 1. For path
    /// "3" and two layers, that loads Teapot/3_1 and Teapot/3_2. Each layer's RaycastMask gets
    /// Updatesprite after its swap, so every layer must carry that component.
    /// </summary>
    void ApplyDefaultSprite(string path)
    {
        for (int i = 0; i < teaPotChangingLayer.Count; i++)
        {
            string resourceSpritepath = spriteResourcePath + "Teapot/" + path + "_" + (i + 1);
            Sprite sprite = Resources.Load<Sprite>(resourceSpritepath);
            teaPotChangingLayer[i].sprite = sprite;
            teaPotChangingLayer[i].GetComponent<RaycastMask>().Updatesprite();
        }
    }

    /// <summary>
    /// Tints every teapot layer. White is used as the reset, which leaves the sprites untinted.
    /// </summary>
    void ApplyColorAllLayers(Color c)
    {
        for (int i = 0; i < teaPotChangingLayer.Count; i++)
        {
            teaPotChangingLayer[i].color = c;
        }
    }

    /// <summary>
    /// Restores one item to its starting look, selected by name; an unknown name does nothing. Each
    /// case turns the item's glow back on. The teapot and vase also go back to shape 1 with colour
    /// and pattern cleared, and the teapot's stickers are destroyed.
    /// </summary>
    void LoadDefaultItem(string item)
    {
        switch (item)
        {
            case "teapot":
                {
                    item_TeaPot.transform.FindChild("Glow").gameObject.SetActive(true);
                    teapotObjectMask.sprite = Resources.Load<Sprite>(spriteResourcePath + "Teapot/" + "1");
                    teaPotMask.sprite = Resources.Load<Sprite>(spriteResourcePath + "Teapot/" + "1");
                    teaPotBorder.sprite = Resources.Load<Sprite>(spriteResourcePath + "Teapot/" + "1_Line");
                    teaPotShadow.sprite = Resources.Load<Sprite>(spriteResourcePath + "Teapot/" + "1_Shadow");
                    ApplySpriteForAllLayers(null);
                    ApplyColorAllLayers(Color.white);
                    // Destroy takes effect at the end of the frame, so childCount stays fixed
                    // during this loop and every sticker is reached.
                    for (int i = 0; i < teaPotStickers.childCount; i++)
                    {
                        Destroy(teaPotStickers.GetChild(i).gameObject);
                    }
                }
                break;
            case "vase":
                {
                    item_FlowerVase.transform.FindChild("Glow").gameObject.SetActive(true);
                    vaseMask.sprite = Resources.Load<Sprite>(spriteResourcePath + "Vases/" + "1");
                    vaseBorder.sprite = Resources.Load<Sprite>(spriteResourcePath + "Vases/" + "1_Line");
                    vaseShadow.sprite = Resources.Load<Sprite>(spriteResourcePath + "Vases/" + "1_Shadow");
                    vaseFlower.sprite = Resources.Load<Sprite>(spriteResourcePath + "Flowers/" + "0");
                    // A null sprite with white colour leaves the vase layer without a pattern or
                    // tint.
                    vaseChangingLayer.sprite = null;
                    vaseChangingLayer.color = Color.white;


                }
                break;
            case "placesetting":
                {
                    item_PlaceSetting.transform.FindChild("Glow").gameObject.SetActive(true);

                    placeSettingImage.sprite = Resources.Load<Sprite>(spriteResourcePath + "Placement/" + "0");

                }
                break;

            case "cupcake":
                {
                    item_CupCake.transform.FindChild("Glow").gameObject.SetActive(true);
                    cupCakeImage.sprite = Resources.Load<Sprite>(spriteResourcePath + "Cake/" + "0");
                    cupFrosting.sprite = Resources.Load<Sprite>(spriteResourcePath + "Frosting/" + "0");
                    cupLiner.sprite = Resources.Load<Sprite>(spriteResourcePath + "Liners/" + "0");
                    cupSprinkler.sprite = Resources.Load<Sprite>(spriteResourcePath + "Sprinkles/" + "3");
                }
                break;
        }
    }

    #region Button_Methods
    /// <summary>
    /// Displays the story.
    /// </summary>
    void DisplayStory()
    {
        // Every page is hidden, then the one at index currentStage is shown, so the story panel's
        // children must follow the stage numbering.
        panel_HUD.SetActive(false);
        for (int i = 0; i < panel_Story.transform.childCount; i++)
        {
            panel_Story.transform.GetChild(i).gameObject.SetActive(false);
        }
        panel_Story.transform.GetChild(currentStage).gameObject.SetActive(true);
        // At INTRO, story mode shows the intro page and challenge play shows the invitation. For
        // challenge play, SetChallengeCriteria fills in the challenge shown on the invitation.
        if (currentStage == Const.INTRO)
        {
            panel_Story.transform.GetChild(currentStage).FindChild("Invite").gameObject.SetActive(!isStoryMode);
            panel_Story.transform.GetChild(currentStage).FindChild("Intro").gameObject.SetActive(isStoryMode);
            if (!isStoryMode)
            {
                SetChallengeCriteria();
            }

        }
        // Items are laid out after the page is chosen, so they sit behind the story for the
        // current stage.
        DisplayCustomItem();
    }

    /// <summary>
    /// Starts play when the pack is owned by opening the story panel. Otherwise it loads the store
    /// scene and records the tea-party pack as the selected one.
    /// </summary>
    public void OnClickSplash()
    {
        if (StoreDataHandler.sharedInstance.IsproductPurchased(ProductID.com_galvivan_welliewishers_game2))
        {
            SoundManager.Instance.PlayClip("Sounds/splash_play button",1.0f,false);
            OpenPanel(TP_PANELS.STORY);
            image_Play.SetActive(false);
        }
        else
        {
            SoundManager.Instance.PlayClip("Sounds/splash_store button", 1.0f, false);
            MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.STORE);
            SessionData.CURRENT_SELECTED_PACK = EPACK_TYPE.TEA_PARTY;
        }
    }

    /// <summary>
    /// Handles a tap on a story page. In story mode it depends on the stage: INTRO moves on to the
    /// next page, the pour stage hides the page and spawns the hint hand, the last stage builds the
    /// eating scene, and any other stage just closes the page. In challenge play, only the
    /// invitation at INTRO responds, moving to the first stage's tappable item.
    /// </summary>
    public void OnClickStory()
    {
        if (isStoryMode)
        {
            SoundManager.Instance.PlayClip("Sounds/Tap",1.0f,false);
            if (currentStage == Const.INTRO)
            {
                // The intro page leads straight into the next stage's page: the stage is advanced,
                // then DisplayStory shows that page.
                currentStage++;
                DisplayStory();
            }
            else if (currentStage == Const.TEAANIMATION)
            {
                panel_Story.SetActive(false);
                Instantiate(TP_GhostHand, transform.root, false);

            }
            else if (currentStage == Const.LASTSTORY)
            {
                // Closing the last page sets up the eating scene. This matches the challenge-play
                // layout in DisplayCustomItem: every item is shown, items other than the cupcake
                // get IgnoreRaycast, the cup replaces the pour, the characters get cakes, and the
                // cake hint hand is spawned.
                panel_Story.transform.GetChild(currentStage).gameObject.SetActive(false);
                
                item_CupCake.GetComponent<Animator>().enabled = false;
                    item_CupCakeParent.transform.localPosition = new Vector3(28.0f, -325f, 0.0f);
                    item_CupCake.transform.localScale = Vector3.one;

                #region remove cup cake raycast
                if (item_CupCake.GetComponent<IgnoreRaycast>() != null)
                {
                    Destroy(item_CupCake.GetComponent<IgnoreRaycast>());
                }
                #endregion
                EnableEatingCharacters(true);
                for (int i = 0; i < AllItems.Count; i++)
                {
                    AllItems[i].SetActive(true);
                    if (!AllItems[i].name.Contains("CupCake"))
                    {
                        AllItems[i].AddComponent<IgnoreRaycast>();
                    }
                }
                teaPour_Animation.SetActive(false);
                cup_Animation.SetActive(true);
                cup_Animation.GetComponent<Animator>().enabled = false;
                Instantiate(TP_GhostHandCake,transform.root,false);
            }
            else
            {
                // For the other stages, closing the page reveals the item waiting to be tapped.
                panel_Story.transform.GetChild(currentStage).gameObject.SetActive(false);
            }


        }
        else
        {
            if (currentStage == Const.INTRO)
            {
                currentStage++;
                OpenPanel(TP_PANELS.ITEMS);
            }
        }
        // The HUD is turned back on after every tap, including right after DisplayStory hid it for
        // a new page.
        panel_HUD.SetActive(true);
    }

    /// <summary>
    /// Apply appropriate action on button click for the  respective stage
    /// </summary>
    /// 
    public void OnClickItem()
    {
        SoundManager.Instance.PlayClip("Sounds/Tap", 1.0f, false);
        // Item buttons are turned off so a second tap cannot reopen customisation or restart the
        // pour. At LASTSTORY they stay on because each tap takes another bite of the cake.
        if (currentStage != Const.LASTSTORY)
        {
            for (int i = 0; i < AllItems.Count; i++)
            {
                AllItems[i].GetComponent<Button>().enabled = false;
            }
        }

        

        // Customisable stages open the customisation panel, the last stage eats the cake, and the
        // tea-pouring stage plays the pour.
        if (currentStage != Const.TEAANIMATION && currentStage != Const.LASTSTORY)
        {
            
            OpenPanel(TP_PANELS.CUSTOMISATION);
        }
        else if (currentStage == Const.LASTSTORY)
        {
            // The parent's Image and Mask are enabled so the bite sprites set by CakeBiteOnTap
            // clip the cake.
            item_CupCakeParent.GetComponent<Image>().enabled = true;
            item_CupCakeParent.GetComponent<Mask>().enabled = true;
            CakeBiteOnTap();
        }
        else
        {
            PlayTeaAnimation();

        }

        // This runs after OpenPanel reset currentTeaPot to 1, so the layers load Teapot/1_1,
        // Teapot/1_2 and so on.
        if (currentStage == Const.TEAPOT)
        {
            ApplyDefaultSprite(currentTeaPot.ToString());
        }

        // Opening vase customisation goes through OnClickMenuItem, which points
        // CurrentselectedTeapotLayer at the first teapot layer, so it is cleared here afterwards.
        if(currentStage == Const.VASE)
        {
            CurrentselectedTeapotLayer = null;
        }
    }

    /// <summary>
    /// Each tap below 11 advances the counter and loads that bite's mask: the first tap goes from 1
    /// to 2 and loads cakeMaskPath + "2". Ten taps reach 11 and show mask 11. The eleventh tap
    /// resets the counter to 1, disables the cupcake's Button and calls PlayLastStory.
    /// </summary>
    public void CakeBiteOnTap()
    {
        if (cakeEatingCount < 11)
        {
            cakeEatingCount++;
            item_CupCakeParent.GetComponent<Image>().sprite = Resources.Load<Sprite>(cakeMaskPath + cakeEatingCount);
        }
        else
        {
            cakeEatingCount = 1;
            item_CupCake.GetComponent<Button>().enabled = false; 
            PlayLastStory();
        }
    }


    /// <summary>
    /// Ends the eating. Story mode shows the last story page (child index 7). Challenge play goes
    /// straight to the camera button.
    /// </summary>
    public void PlayLastStory()
    {
        if (isStoryMode)
        {
            EnableEatingCharacters(true);
            panel_Story.transform.GetChild(7).gameObject.SetActive(true);
        }
        else
        {
            EnableEatingCharacters(true);
            button_Camera.SetActive(true);
        }
    }
    /// <summary>  
    /// Applyies ui animation and actions to the objects  
    /// </summary>  
    public void OnClickLastStory()
    {
        SoundManager.Instance.PlayClip("Sounds/Tap",1.0f,false);
        panel_Story.transform.GetChild(7).gameObject.SetActive(false);
        EnableEatingCharacters(true);
        item_CupCakeParent.GetComponent<Image>().enabled = true;
        item_CupCakeParent.GetComponent<Mask>().enabled = true;
        button_Camera.SetActive(true);
    }

    /// <summary>
    /// Each teapot shape from 1 to 11 has its own pour position and tilt; the tilts range from 18
    /// to 35 degrees. Every branch then starts TeaPouringAnimationV1 and schedules
    /// PlaceSettingAnimation 0.12 s later. Invoke finds the method by its name string, so renaming
    /// PlaceSettingAnimation breaks the call. A currentTeaPot value outside 1–11 starts no pour.
    /// </summary>
    public void PlayTeaAnimation()
    {
        if (currentTeaPot == 1)
        {
            StartCoroutine(DragTeaPot(new Vector3(325.0f, 96.0f, 0.0f), new Vector3(0.0f, 0.0f, 18.0f)));
            teaPour_Animation.SetActive(true);
            var teaPouringAnimation = teaPour_Animation.GetComponent<Animator>();
            teaPouringAnimation.enabled = true;
            teaPouringAnimation.Play("TeaPouringAnimationV1");
            Invoke("PlaceSettingAnimation", 0.12f);

        }
        else if (currentTeaPot == 2)
        {
            StartCoroutine(DragTeaPot(new Vector3(327.0f, 173.0f, 0.0f), new Vector3(0.0f, 0.0f, 18.0f)));
            teaPour_Animation.SetActive(true);
            var teaPouringAnimation = teaPour_Animation.GetComponent<Animator>();
            teaPouringAnimation.enabled = true;
            teaPouringAnimation.Play("TeaPouringAnimationV1");
            Invoke("PlaceSettingAnimation", 0.12f);
        }
        else if (currentTeaPot == 3)
        {
            StartCoroutine(DragTeaPot(new Vector3(304.0f, 160.0f, 0.0f), new Vector3(0.0f, 0.0f, 18.0f)));
            teaPour_Animation.SetActive(true);
            var teaPouringAnimation = teaPour_Animation.GetComponent<Animator>();
            teaPouringAnimation.enabled = true;
            teaPouringAnimation.Play("TeaPouringAnimationV1");
            Invoke("PlaceSettingAnimation", 0.12f);
        }
        else if (currentTeaPot == 4)
        {
            StartCoroutine(DragTeaPot(new Vector3(325.0f, 64.0f, 0.0f), new Vector3(0.0f, 0.0f, 18.0f)));
            teaPour_Animation.SetActive(true);
            var teaPouringAnimation = teaPour_Animation.GetComponent<Animator>();
            teaPouringAnimation.enabled = true;
            teaPouringAnimation.Play("TeaPouringAnimationV1");
            Invoke("PlaceSettingAnimation", 0.12f);
        }
        else if (currentTeaPot == 5)
        {
            StartCoroutine(DragTeaPot(new Vector3(364.0f, 8.5f, 0.0f), new Vector3(0.0f, 0.0f, 18.0f)));
            teaPour_Animation.SetActive(true);
            var teaPouringAnimation = teaPour_Animation.GetComponent<Animator>();
            teaPouringAnimation.enabled = true;
            teaPouringAnimation.Play("TeaPouringAnimationV1");
            Invoke("PlaceSettingAnimation", 0.12f);
        }
        else if (currentTeaPot == 6)
        {
            StartCoroutine(DragTeaPot(new Vector3(303.0f, -15.0f, 0.0f), new Vector3(0.0f, 0.0f, 20.0f)));
            teaPour_Animation.SetActive(true);
            var teaPouringAnimation = teaPour_Animation.GetComponent<Animator>();
            teaPouringAnimation.enabled = true;
            teaPouringAnimation.Play("TeaPouringAnimationV1");
            Invoke("PlaceSettingAnimation", 0.12f);
        }
        else if (currentTeaPot == 7)
        {
            StartCoroutine(DragTeaPot(new Vector3(303.0f, -24.0f, 0.0f), new Vector3(0.0f, 0.0f, 33.0f)));
            teaPour_Animation.SetActive(true);
            var teaPouringAnimation = teaPour_Animation.GetComponent<Animator>();
            teaPouringAnimation.enabled = true;
            teaPouringAnimation.Play("TeaPouringAnimationV1");
            Invoke("PlaceSettingAnimation", 0.12f);
        }
        else if (currentTeaPot == 8)
        {
            StartCoroutine(DragTeaPot(new Vector3(357.0f, 49.0f, 0.0f), new Vector3(0.0f, 0.0f, 19.0f)));
            teaPour_Animation.SetActive(true);
            var teaPouringAnimation = teaPour_Animation.GetComponent<Animator>();
            teaPouringAnimation.enabled = true;
            teaPouringAnimation.Play("TeaPouringAnimationV1");
            Invoke("PlaceSettingAnimation", 0.12f);
        }
        else if (currentTeaPot == 9)
        {
            StartCoroutine(DragTeaPot(new Vector3(320.0f, 85.0f, 0.0f), new Vector3(0.0f, 0.0f, 20.0f)));
            teaPour_Animation.SetActive(true);
            var teaPouringAnimation = teaPour_Animation.GetComponent<Animator>();
            teaPouringAnimation.enabled = true;
            teaPouringAnimation.Play("TeaPouringAnimationV1");
            Invoke("PlaceSettingAnimation", 0.12f);
        }
        else if (currentTeaPot == 10)
        {
            StartCoroutine(DragTeaPot(new Vector3(288.0f, -51.0f, 0.0f), new Vector3(0.0f, 0.0f, 35.0f)));
            teaPour_Animation.SetActive(true);
            var teaPouringAnimation = teaPour_Animation.GetComponent<Animator>();
            teaPouringAnimation.enabled = true;
            teaPouringAnimation.Play("TeaPouringAnimationV1");
            Invoke("PlaceSettingAnimation", 0.12f);
        }
        else if (currentTeaPot == 11)
        {
            StartCoroutine(DragTeaPot(new Vector3(358.0f, -20.0f, 0.0f), new Vector3(0.0f, 0.0f, 35.0f)));
            teaPour_Animation.SetActive(true);
            var teaPouringAnimation = teaPour_Animation.GetComponent<Animator>();
            teaPouringAnimation.enabled = true;
            teaPouringAnimation.Play("TeaPouringAnimationV1");
            Invoke("PlaceSettingAnimation", 0.12f);
        }



    }

    /// <summary>
    /// Moves and rotates the teapot from its current local pose to the target over 1.12 s, one step
    /// per frame. Vector3.Lerp clamps t to 1, so the last frame lands exactly on the target even
    /// when time overshoots. For example, a frame at time 0.56 puts the pot halfway and tilts it 9
    /// degrees toward an 18-degree target.
    /// </summary>
    IEnumerator DragTeaPot(Vector3 target, Vector3 targetAng)
    {

        float time = 0.0f;
        float totalTime = 1.12f;
        Vector3 startPos = item_TeaPot.transform.localPosition;
        // The angle is lerped in Euler space from eulerAngles, which Unity reports in the 0–360
        // range.
        Vector3 startAngle = item_TeaPot.transform.rotation.eulerAngles;
        while (time < totalTime)
        {
            time += Time.deltaTime;
            item_TeaPot.transform.localPosition = Vector3.Lerp(startPos, target, time / totalTime);
            item_TeaPot.transform.rotation = Quaternion.Euler(Vector3.Lerp(startAngle, targetAng, time / totalTime));
            yield return true;
        }
        // Only the return drag passes a zero angle, so approve appears, with its animator on, once
        // the pot is back at rest in the pour stage.
        if (currentStage == Const.TEAANIMATION && targetAng == Vector3.zero)
        {
            button_Approve.SetActive(true);
            button_Approve.GetComponent<Animator>().enabled = true;
        }


    }

    /// <summary>
    /// Starts the cup-filling animation and schedules the pot's return drag 4.12 s later. With the
    /// 0.12 s delay before this call, the return drag starts about 4.24 s after the tap and ends
    /// about 5.36 s after it.
    /// </summary>
    public void PlaceSettingAnimation()
    {
        cup_Animation.SetActive(true);
        Animator cupAnimation = cup_Animation.GetComponent<Animator>();
        cupAnimation.enabled = true;
        cupAnimation.Play("TeaPouringAnimationB");
        Invoke("OnCompleteAnimation", 4.12f);
    }

    /// <summary>
    /// Drags the pot back to the pour stage's start position (450, -70) and resets its tilt to
    /// zero, which lets DragTeaPot reveal approve.
    /// </summary>
    public void OnCompleteAnimation()
    {
        StartCoroutine(DragTeaPot(new Vector3(450.0f, -70.0f, 0.0f), Vector3.zero));
    }
    /// <summary>
    /// Panel to panel transit on clicking approve and display appropriate items
    /// </summary>
    public void OnClickApprove()
    {
        // Ignored while something is being dragged, so a drop in progress can't be lost by leaving
        // the panel.
        if (draggedObject == null)
        {
            SoundManager.Instance.PlayClip("Sounds/Tap",1.0f,false);

            if (currentPanel != TP_PANELS.SCREENSHOT)
            {

                // Re-enables the item buttons that OnClickItem turned off, so the next stage's
                // item can be tapped.
                for (int i = 0; i < AllItems.Count; i++)
                {
                    AllItems[i].GetComponent<Button>().enabled = true;
                }
                // The open tray is destroyed so the next customisation starts empty.
                // OnClickMenuItem relies on this single-child rule.
                if (subMenuScroll.childCount == 1)
                {
                    Destroy(subMenuScroll.GetChild(0).gameObject);
                }
                // Approving moves to the next stage. Story mode shows that stage's page first;
                // challenge play goes straight to the tappable item.
                currentStage++;
                if (isStoryMode)
                {
                    OpenPanel(TP_PANELS.STORY);
                }
                else
                {
                    OpenPanel(TP_PANELS.ITEMS);
                }
            }
            else
            {
                OnCompleteScreenShot();
            }
            #region Add_remove_mask_ignore_raycast
            // The teapot Mask gets IgnoreRaycast for the tea-pouring stage and loses it for every
            // other stage; each check avoids adding a second component or destroying a missing
            // one.
            if (currentStage == Const.TEAANIMATION)
            {
                if (!item_TeaPot.transform.FindChild("Mask").gameObject.GetComponent<IgnoreRaycast>())
                {
                    item_TeaPot.transform.FindChild("Mask").gameObject.AddComponent<IgnoreRaycast>();
                }
            }
            else
            {
                if (item_TeaPot.transform.FindChild("Mask").gameObject.GetComponent<IgnoreRaycast>())
                {
                    Destroy(item_TeaPot.transform.FindChild("Mask").gameObject.GetComponent<IgnoreRaycast>());
                }
            }
            #endregion
        }
    }
    /// <summary>
    /// Display Sub Menu items under selected menuItem
    /// </summary>
    /// <param name="typeNumber">Type of Personalization.</param>
    public void OnClickMenuItem(int typeNumber)
    {
        // Ignored while something is being dragged.
        if (draggedObject == null)
        {
            SoundManager.Instance.PlayClip("Sounds/Tap",1.0f,false);
            // Any open tray is destroyed before the new one is created, keeping at most the single
            // child that this check and OnClickApprove expect.
            if (subMenuScroll.childCount == 1)
            {
                Destroy(subMenuScroll.GetChild(0).gameObject);
            }
            for (int i = 0; i < MenuButtons.Count; i++)
            {
                MenuButtons[i].transform.FindChild("Selected").gameObject.SetActive(false);
            }
            // The place-setting tray has no main-menu button, so no button is marked as selected
            // for it.
            if (typeNumber != (int)TP_ITEM_TYPE.PLACE_SETTINGS)
            {
                // The selection highlight is turned on by indexing MenuButtons with the enum
                // value, which relies on the menu buttons being in enum order.
                MenuButtons[typeNumber].transform.FindChild("Selected").gameObject.SetActive(true);
            }
            // The tray prefab is loaded by the lower-cased enum name. For example,
            // TP_ITEM_TYPE.CAKE loads prefabResourcePath + "Content_cake". Each prefab must carry
            // TrayScrollHandler, which is given the two arrow buttons before InitialiseTray runs.
            GameObject CurrentSubMenuPanel = Instantiate(Resources.Load(prefabResourcePath + "Content_" + ((TP_ITEM_TYPE)typeNumber).ToString().ToLower()), subMenuScroll, false) as GameObject;
            CurrentSubMenuPanel.GetComponent<TrayScrollHandler>().LeftArrow = button_TrayLeft;
            CurrentSubMenuPanel.GetComponent<TrayScrollHandler>().RightArrow = button_TrayRight;
            CurrentSubMenuPanel.GetComponent<TrayScrollHandler>().InitialiseTray();
            currentMenuItem = (TP_ITEM_TYPE)typeNumber;
            for (int i = 0; i < CurrentSubMenuPanel.transform.childCount; i++)
            {

                TP_ThumbItem thumb = null;
                // In colour trays each entry's thumb is its second child (index 1); in every other
                // tray the thumb is the entry itself. Colour trays clear the selected teapot
                // layer, and the others select the first layer when any layers exist.
                if (typeNumber == (int)TP_ITEM_TYPE.COLOR)
                {
                    thumb = CurrentSubMenuPanel.transform.GetChild(i).GetChild(1).GetComponent<TP_ThumbItem>();
                    CurrentselectedTeapotLayer = null;
                }
                else
                {
                    thumb = CurrentSubMenuPanel.transform.GetChild(i).GetComponent<TP_ThumbItem>();

                    if (teaPotChangingLayer.Count > 0)
                    {
                        CurrentselectedTeapotLayer = teaPotChangingLayer[0].gameObject;
                    }
                }
                // itemNumber is the 1-based tray position. The apply methods append it to resource
                // paths, so tray order must match the numbered sprites.
                thumb.itemNumber = (i + 1);
                thumb.managerInstance = this;
                thumb.itemType = (TP_ITEM_TYPE)typeNumber;
                // Only patterns, stickers and colours are dragged onto an item; shapes, flowers
                // and cake parts are applied by tapping.
                if (typeNumber == (int)TP_ITEM_TYPE.PATTERNS || typeNumber == (int)TP_ITEM_TYPE.STICKERS || typeNumber == (int)TP_ITEM_TYPE.COLOR)
                {
                    thumb.isDraggable = true;
                }
                else
                {
                    thumb.isDraggable = false;
                }
            }
        }
    }

    /// <summary>
    /// Going home always asks for confirmation. The popup's yes button calls
    /// YesDelegate_OnClickHome, which loads the hub scene.
    /// </summary>
    public void OnClickHome()
    {
        SoundManager.Instance.PlayClip("Sounds/Tap", 1.0f, false);
        PopUpInfo info = new PopUpInfo();
        info.type = PopUpType.CONFIRMATION;
        info.description = Const.BACK_HOME;
        info.yesDelegate = YesDelegate_OnClickHome;
        Utility.sharedInstance.CreatePopUp(info, transform.root);
    }
    public void YesDelegate_OnClickHome()
    {
        MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.HUB);
    }
    /// <summary>
    /// Opens the menu mid-game and marks isBack so the menu's Play button resumes instead of
    /// starting a new challenge. It is ignored during a drag.
    /// </summary>
    public void OnClickBack()
    {
        if (draggedObject == null)
        {
            SoundManager.Instance.PlayClip("Sounds/Tap", 1.0f, false);
            isBack = true;
            OpenPanel(TP_PANELS.MENU);

        }
    }

    public void OnClickCamera()
    {
        // Re-applies the current bite mask sprite before the photo. The parent's Image and Mask
        // are then turned off, so the captured cupcake is drawn without the bite shape.
        item_CupCakeParent.GetComponent<Image>().sprite = Resources.Load<Sprite>(cakeMaskPath + cakeEatingCount);
        button_Back.SetActive(false);
        button_Camera.SetActive(false);
        // Every character shows its StaticEye child for the photo; MenuPlay turns these off again
        // for the next challenge.
        for (int i = 0; i < eatingCharacters.transform.childCount; i++)
        {
            eatingCharacters.transform.GetChild(i).FindChild("StaticEye").gameObject.SetActive(true);
        }
        item_CupCakeParent.GetComponent<Image>().enabled = false;
        item_CupCakeParent.GetComponent<Mask>().enabled = false;
        // The frame is shown before the capture so it appears in the image, and CaptureScreenshot
        // hides it again afterwards.
        photoFrame.SetActive(true);
        StartCoroutine(CaptureScreenshot());
    }

    /// <summary>
    /// Fixed file under persistentDataPath. Each capture overwrites the previous one, and
    /// CaptureScreenshot reads it back from there.
    /// </summary>
    private string getPath()
    {
        return Application.persistentDataPath + "/Screenshot.png";
    }

    /// <summary>
    /// Saves the screen, plays the shutter sound, then reads the PNG back from disk into a sprite
    /// for the screenshot panel. The aspect ratio comes from the texture: for example, a 2048x1536
    /// capture gives 1.333. The image is shown at 0.7 scale, or 0.6 when the display scale factor
    /// is at least 2 on an iPad aspect ratio.
    /// </summary>
    IEnumerator CaptureScreenshot()
    {
        yield return StartCoroutine(CaptureScreen(true));
        SoundManager.Instance.PlayClip("Sounds/Camera", 1.0f, false);
        yield return new WaitForEndOfFrame();

        WWW webTex = new WWW("file:///" + getPath());

        while (!webTex.isDone)
        {
            yield return webTex;
        }

        Texture2D TextureFromWeb = webTex.texture;


        Sprite cachedThumbNail = Sprite.Create(TextureFromWeb, new Rect(0, 0, TextureFromWeb.width, TextureFromWeb.height), new Vector2(0, 0));
        screenShotImage.sprite = cachedThumbNail;
        screenShotImage.GetComponent<AspectRatioFitter>().aspectRatio = (float)TextureFromWeb.width / TextureFromWeb.height;
        screenShotImage.GetComponent<RectTransform>().localScale = new Vector3(0.7f,0.7f,0.7f);
        if (DeviceDisplay.scaleFactor >= 2 && Utility.sharedInstance.FindTheAspectRatio() == EAspectRatio.IPAD)
        {
            screenShotImage.transform.localScale = Vector3.one * 0.6f;
        }

        photoFrame.SetActive(false);
        // The panel is opened before GameObject.Find runs, because GameObject.Find only finds
        // active objects and Image_ScreenShot lives under this panel.
        OpenPanel(TP_PANELS.SCREENSHOT);
        screenShotFrame.sizeDelta = GameObject.Find("Image_ScreenShot").GetComponent<RectTransform>().sizeDelta;

    }

    /// <summary>
    /// Waits for the end of the frame so ReadPixels copies the fully drawn screen. The screen is
    /// encoded as RGB PNG and written to getPath(), and the temporary texture is destroyed. With
    /// save set, it waits one second and, if the file exists, copies it to the device gallery
    /// through Prime31 with the current UTC time as the title.
    /// </summary>
    IEnumerator CaptureScreen(bool save = false)
    {
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        yield return new WaitForEndOfFrame();

        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        byte[] bytes = texture.EncodeToPNG();
        Destroy(texture);


        System.IO.File.WriteAllBytes(getPath(), bytes);

        if (save)
        {
            yield return new WaitForSeconds(1.0f);

            if (System.IO.File.Exists(getPath()))
            {
                Prime31.EtceteraAndroid.saveImageToGallery(getPath(), DateTime.UtcNow.ToString());
            }

        }
    }
    #endregion

    #region Item Methods

    /// <summary>
    /// Applies a tapped tray choice. itemNumber is appended straight to the resource path, so item
    /// 4 in the cake tray loads Cake/4. Changing the teapot shape reloads the mask, outline, shadow
    /// and layer sprites, resets colours to white, clears every layer's pattern and destroys all
    /// stickers. Changing the vase shape clears its colour and pattern but keeps the flowers.
    /// </summary>
    public void ApplyTappableItem(TP_ITEM_TYPE type, int itemNumber)
    {
        switch (type)
        {
            case TP_ITEM_TYPE.TEAPOT_SHAPE:
                SoundManager.Instance.PlayClip("Sounds/Features/tea party_tap select pot 1", 1.0f, false);
                teapotObjectMask.sprite = Resources.Load<Sprite>(spriteResourcePath + "Teapot/" + itemNumber);
                teaPotMask.sprite = Resources.Load<Sprite>(spriteResourcePath + "Teapot/" + itemNumber);
                teaPotBorder.sprite = Resources.Load<Sprite>(spriteResourcePath + "Teapot/" + itemNumber + "_Line");
                teaPotShadow.sprite = Resources.Load<Sprite>(spriteResourcePath + "Teapot/" + itemNumber + "_Shadow");
                ApplyDefaultSprite(itemNumber.ToString());
                ApplyColorAllLayers(Color.white);
                for (int i = 0; i < teaPotChangingLayer.Count; i++)
                {
                    // ApplyDefaultSprite has already given the layers the new shape's sprites, so
                    // this loop only clears the pattern child of each layer.
                    teaPotChangingLayer[i].transform.GetChild(0).GetComponent<Image>().sprite = null;
                }
                for (int i = 0; i < teaPotStickers.childCount; i++)
                {
                    Destroy(teaPotStickers.GetChild(i).gameObject);
                }
                break;
            case TP_ITEM_TYPE.VASE_SHAPE:
                SoundManager.Instance.PlayClip("Sounds/Features/tea party_item select 1", 1.0f, false);
                vaseMask.sprite = Resources.Load<Sprite>(spriteResourcePath + "Vases/" + itemNumber);
                vaseChangingLayer.color = Color.white;
                vaseChangingLayer.sprite = null;
                vaseBorder.sprite = Resources.Load<Sprite>(spriteResourcePath + "Vases/" + itemNumber + "_Line");
                vaseShadow.sprite = Resources.Load<Sprite>(spriteResourcePath + "Vases/" + itemNumber + "_Shadow");
                break;
            case TP_ITEM_TYPE.CAKE:
                SoundManager.Instance.PlayClip("Sounds/Features/tea party_item select 1", 1.0f, false);
                cupCakeImage.sprite = Resources.Load<Sprite>(spriteResourcePath + "Cake/" + itemNumber);
                break;
            case TP_ITEM_TYPE.FLOWERS:
                SoundManager.Instance.PlayClip("Sounds/Features/tea party_item select 1", 1.0f, false);
                vaseFlower.sprite = Resources.Load<Sprite>(spriteResourcePath + "Flowers/" + itemNumber);
                break;
            case TP_ITEM_TYPE.FROSTING:
                SoundManager.Instance.PlayClip("Sounds/Features/tea party_item select 1", 1.0f, false);
                cupFrosting.sprite = Resources.Load<Sprite>(spriteResourcePath + "Frosting/" + itemNumber);
                break;
            case TP_ITEM_TYPE.LINERS:
                SoundManager.Instance.PlayClip("Sounds/Features/tea party_item select 1", 1.0f, false);
                cupLiner.sprite = Resources.Load<Sprite>(spriteResourcePath + "Liners/" + itemNumber);
                break;
            case TP_ITEM_TYPE.PLACE_SETTINGS:
                SoundManager.Instance.PlayClip("Sounds/Features/tea party_item select 1", 1.0f, false);
                placeSettingImage.sprite = Resources.Load<Sprite>(spriteResourcePath + "Placement/" + itemNumber);
                break;
            case TP_ITEM_TYPE.SPRINKLES:
                SoundManager.Instance.PlayClip("Sounds/Features/tea party_item select 1", 1.0f, false);
                cupSprinkler.sprite = Resources.Load<Sprite>(spriteResourcePath + "Sprinkles/" + itemNumber);
                break;
        }
    }

    /// <summary>
    /// Wraps the given object in a new "dragmask" object under the same parent. The wrapper's Image
    /// uses maskprite at native size and a Mask that hides its own graphic. The object is
    /// re-parented keeping its world pose, then centred, doubled in scale and activated. The
    /// wrapper is returned to the caller.
    /// </summary>
    public GameObject AddCircleMask(GameObject _obj)
    {
        GameObject go = new GameObject("dragmask");
        go.transform.SetParent(_obj.transform.parent);
        go.AddComponent<Image>().sprite = maskprite;
        go.GetComponent<Image>().SetNativeSize();
        go.AddComponent<Mask>().showMaskGraphic = false;
        _obj.transform.SetParent(go.transform, true);
        _obj.transform.localPosition = Vector3.zero;
        _obj.transform.localScale = Vector3.one*2.0f;
        _obj.SetActive(true);
        return go;
    }

    /// <summary>
    /// Applies a dropped colour, pattern or sticker. Colour and pattern go to whichever item
    /// pointerEnteredLayer names: the teapot or the vase. On the teapot only
    /// CurrentselectedTeapotLayer changes, and nothing happens when it is null. Each change records
    /// the new type on the target's TP_DraggableItem.
    /// </summary>
    public void ApplyDraggableItem(TP_ITEM_TYPE type, int itemNumber, Color col,Vector3 stickerPos)
    {
        switch (type)
        {
            case TP_ITEM_TYPE.COLOR:
                SoundManager.Instance.PlayClip("Sounds/Features/tea party_tap color pot 2", 1.0f, false);
                if (pointerEnteredLayer == item_TeaPot)
                {
                    if (CurrentselectedTeapotLayer != null)
                    {
                        // A colour drop hides and clears the layer's pattern child, so a layer
                        // shows either a plain colour or a pattern, never both.
                        CurrentselectedTeapotLayer.GetComponent<Image>().color = col;
                        CurrentselectedTeapotLayer.transform.GetChild(0).gameObject.SetActive(false);
                        CurrentselectedTeapotLayer.transform.GetChild(0).GetComponent<Image>().sprite = null;
                        CurrentselectedTeapotLayer.GetComponent<TP_DraggableItem>().itemType = TP_ITEM_TYPE.COLOR;
                    }

                }
                else if (pointerEnteredLayer == item_FlowerVase)
                {
                    vaseChangingLayer.color = col;
                    vaseChangingLayer.sprite = null;
                    vaseChangingLayer.GetComponent<TP_DraggableItem>().itemType = TP_ITEM_TYPE.COLOR;
                }
                break;
            case TP_ITEM_TYPE.PATTERNS:
                SoundManager.Instance.PlayClip("Sounds/Features/tea party_tap pattern select 1", 1.0f, false);
                if (pointerEnteredLayer == item_TeaPot)
                {

                    if (CurrentselectedTeapotLayer != null)
                    {
                        // A pattern drop also applies col as the layer tint, and the pattern
                        // sprite is tiled across the layer.
                        CurrentselectedTeapotLayer.GetComponent<Image>().color = col;
                        CurrentselectedTeapotLayer.transform.GetChild(0).gameObject.SetActive(true);
                        CurrentselectedTeapotLayer.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>(spriteResourcePath + "Patterns/" + itemNumber);
                        CurrentselectedTeapotLayer.transform.GetChild(0).gameObject.GetComponent<Image>().type = Image.Type.Tiled;
                        CurrentselectedTeapotLayer.GetComponent<TP_DraggableItem>().itemType = TP_ITEM_TYPE.PATTERNS;
                    }
                }
                else if (pointerEnteredLayer == item_FlowerVase)
                {
                    vaseChangingLayer.color = col;
                    vaseChangingLayer.sprite = Resources.Load<Sprite>(spriteResourcePath + "Patterns/" + itemNumber);
                    vaseChangingLayer.type = Image.Type.Tiled;
                    vaseChangingLayer.GetComponent<TP_DraggableItem>().itemType = TP_ITEM_TYPE.PATTERNS;
                }

                break;
            case TP_ITEM_TYPE.STICKERS:
                SoundManager.Instance.PlayClip("Sounds/Features/tea party_tap pattern select 1", 1.0f, false);
                #region Instantiate sticker sprite
                // A new sticker is created for every drop. Its drag script points back to the
                // teapot and this manager, and its Sticker gets the StickersManager on the
                // Stickers parent.
                GameObject sticker = Instantiate(stickerPrefab, teaPotStickers, false) as GameObject;
                sticker.transform.FindChild("Mask/Image").GetComponent<TP_DraggableItem>().parentObject = item_TeaPot;
                sticker.transform.FindChild("Mask/Image").GetComponent<TP_DraggableItem>().managerInstance = this;

                sticker.name = itemNumber.ToString();

                sticker.transform.FindChild("Mask/Image").GetComponent<Sticker>().stickerHandler = teaPotStickers.GetComponent<StickersManager>();

                // The sticker's mask uses the current teapot shape at native size, so the sticker
                // is clipped to the pot's outline.
                sticker.transform.FindChild("Mask").GetComponent<Image>().sprite = teaPotMask.sprite;
                sticker.transform.FindChild("Mask").GetComponent<Image>().SetNativeSize();
                sticker.transform.FindChild("Mask/Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(spriteResourcePath + "Stickers/" + itemNumber);
                sticker.transform.FindChild("Mask/Image").GetComponent<RectTransform>().sizeDelta = new Vector2(100.0f, 100.0f);
                // The sticker is placed at the drop position in world space with z set to 0, at a
                // fixed size of 100 by 100.
                sticker.transform.FindChild("Mask/Image").position = new Vector3(stickerPos.x, stickerPos.y, 0.0f);
                #endregion
                break;
        }
    }

    /// <summary>
    /// Undoes a colour, pattern or sticker dragged onto the trash. Colour resets the tint to white,
    /// pattern hides or clears the pattern sprite, and a sticker is destroyed only if it is
    /// currentDraggedObject. currentDraggedObject is cleared in every case, including when nothing
    /// matched.
    /// </summary>
    public void DeleteDraggableItem(TP_ITEM_TYPE type, GameObject customItem)
    {
        switch (type)
        {
            case TP_ITEM_TYPE.COLOR:
                if (customItem == item_TeaPot)
                {
                    if (CurrentselectedTeapotLayer != null)
                    {
                        SoundManager.Instance.PlayClip("Sounds/Hub/hub_garden dig dirt", 1.0f, false);
                        CurrentselectedTeapotLayer.GetComponent<Image>().color = Color.white;
                        CurrentselectedTeapotLayer.transform.GetChild(0).gameObject.SetActive(false);
                    }

                }
                else if (customItem == item_FlowerVase)
                {
                    SoundManager.Instance.PlayClip("Sounds/Hub/hub_garden dig dirt", 1.0f, false);
                    vaseChangingLayer.color = Color.white;
                }
                break;
            case TP_ITEM_TYPE.PATTERNS:
                if (customItem == item_TeaPot)
                {
                    if (CurrentselectedTeapotLayer != null)
                    {
                        SoundManager.Instance.PlayClip("Sounds/Hub/hub_garden dig dirt", 1.0f, false);
                        CurrentselectedTeapotLayer.transform.GetChild(0).gameObject.SetActive(false);
                        CurrentselectedTeapotLayer.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = null;
                    }

                }
                else if (customItem == item_FlowerVase)
                {
                    SoundManager.Instance.PlayClip("Sounds/Hub/hub_garden dig dirt", 1.0f, false);
                    vaseChangingLayer.sprite = null;
                }
                break;
            case TP_ITEM_TYPE.STICKERS:
                if (customItem == item_TeaPot)
                {
                    for (int i = 0; i < teaPotStickers.childCount; i++)
                    {
                        if (teaPotStickers.GetChild(i).gameObject == currentDraggedObject)
                        {
                            SoundManager.Instance.PlayClip("Sounds/Hub/hub_garden dig dirt", 1.0f, false);
                            Destroy(teaPotStickers.GetChild(i).gameObject);
                        }
                    }
                }
                break;
        }
        currentDraggedObject = null;
    }

    /// <summary>
    /// Stops the Animator on every background character.
    /// </summary>
    void SetCharacterEyes()
    {
        for (int i = 0; i < eatingCharacters.transform.childCount; i++)
        {
            eatingCharacters.transform.GetChild(i).GetComponent<Animator>().enabled = false;
        }
    }
    /// <summary>
    /// Showing fills each character's empty Cake slot with a clone of the current cupcake, so the
    /// copy carries the player's customisation. The clone is anchored bottom-centre at half scale,
    /// 101 units up, with its Button off. Slots that already hold a cake are skipped, so repeated
    /// calls add nothing. Hiding destroys the clones so the next challenge copies a fresh cake.
    /// </summary>
    void EnableEatingCharacters(bool show)
    {
        eatingCharacters.SetActive(show);
        if (show)
        {
            for (int i = 0; i < eatingCharacters.transform.childCount; i++)
            {
                if (eatingCharacters.transform.GetChild(i).FindChild("Cake").childCount == 0)
                {
                    GameObject eatCake = Instantiate(item_CupCake, eatingCharacters.transform.GetChild(i).FindChild("Cake"), false) as GameObject;
                    eatCake.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.0f);
                    eatCake.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.0f);
                    eatCake.transform.localScale = Vector3.one * 0.5f;
                    eatCake.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, 101.0f);
                    eatCake.GetComponent<Button>().enabled = false;
                    eatCake.SetActive(true);
                }

            }
        }
        else
        {
            for (int i = 0; i < eatingCharacters.transform.childCount; i++)
            {
                for (int j = 0; j < eatingCharacters.transform.GetChild(i).FindChild("Cake").childCount; j++)
                {
                    Destroy(eatingCharacters.transform.GetChild(i).FindChild("Cake").GetChild(j).gameObject);
                }

            }
        }

    }
    /// <summary>
    /// Closes the photo step. It re-enables the item buttons and removes IgnoreRaycast from each
    /// item, then shows the rewards popup. Finishing the story writes preference 1, switches to
    /// challenge play and sets currentChallenge to 0, so StartChallengeMode then moves it to 1.
    /// </summary>
    public void OnCompleteScreenShot()
    {
        for (int i = 0; i < AllItems.Count; i++)
        {
            AllItems[i].GetComponent<Button>().enabled = true;
            Destroy(AllItems[i].GetComponent<IgnoreRaycast>());
        }
        if (isStoryMode)
        {
            PlayerPrefs.SetInt(Const.PP_TP_STORY, 1);
            isStoryMode = false;
            TP_DataHandler.ChallengeJsonData.currentChallenge = 0;
        }
        ShowRewardsScreen();
    }

    /// <summary>
    /// Moves to the next challenge, cycling 1 through 6: 0 becomes 1, 3 becomes 4, and 6 wraps to
    /// 1. It then returns to INTRO, removes the characters' cakes, resets all four items, stops
    /// both pour animators, saves the JSON and goes through the splash logic to the invitation.
    /// </summary>
    public void StartChallengeMode()
    {
        if (TP_DataHandler.ChallengeJsonData.currentChallenge >= 6)
        {
            TP_DataHandler.ChallengeJsonData.currentChallenge = 1;
        }
        else
        {
            TP_DataHandler.ChallengeJsonData.currentChallenge++;
        }
        currentStage = Const.INTRO;
        EnableEatingCharacters(false);
        LoadDefaultItem("teapot");
        LoadDefaultItem("vase");
        LoadDefaultItem("placesetting");
        LoadDefaultItem("cupcake");
        teaPour_Animation.GetComponent<Animator>().enabled = false;
        cup_Animation.GetComponent<Animator>().enabled = false;
        TP_DataHandler.sharedInstance.SaveJSONData();
        OnClickSplash();
    }

    /// <summary>
    /// Shows the rewards popup. Its home button asks to go home, and its play button runs
    /// RewardsPlay.
    /// </summary>
    public void ShowRewardsScreen()
    {
        PopUpInfo info = new PopUpInfo();
        info.type = PopUpType.REWARDS;
        info.homeDelegate = OnClickHome;
        info.playDelegate = RewardsPlay;
        Utility.sharedInstance.CreatePopUp(info, transform.root);
    }

    /// <summary>
    /// Fills the invitation and the reminder with the current challenge. currentChallenge is
    /// 1-based here because it indexes Challenges at currentChallenge - 1. A pattern criterion
    /// shows the first listed pattern sprite on a white tint; a colour criterion shows a plain
    /// swatch of that colour. Any other criterion value changes only the description.
    /// </summary>
    void SetChallengeCriteria()
    {
        string criteria = TP_DataHandler.ChallengeJsonData.Challenges[TP_DataHandler.ChallengeJsonData.currentChallenge - 1].criteria;
        challengeDescription.text = Localization.instance.GetLocalizedText(TP_DataHandler.ChallengeJsonData.Challenges[TP_DataHandler.ChallengeJsonData.currentChallenge - 1].description);
        if (criteria == "pattern")
        {
            challengeCriteriaImage.color = Color.white;
            challengeCriteriaImage.sprite = Resources.Load<Sprite>(spriteResourcePath + "Patterns/" + TP_DataHandler.ChallengeJsonData.Challenges[TP_DataHandler.ChallengeJsonData.currentChallenge - 1].pattern[0]);
            reminderCriteria.color = Color.white;
            reminderCriteria.sprite = Resources.Load<Sprite>(spriteResourcePath + "Patterns/" + TP_DataHandler.ChallengeJsonData.Challenges[TP_DataHandler.ChallengeJsonData.currentChallenge - 1].pattern[0]);
        }
        else if (criteria == "color")
        {
            challengeCriteriaImage.sprite = null;
            challengeCriteriaImage.color = TP_DataHandler.ChallengeJsonData.Challenges[TP_DataHandler.ChallengeJsonData.currentChallenge - 1].color;
            reminderCriteria.sprite = null;
            reminderCriteria.color = TP_DataHandler.ChallengeJsonData.Challenges[TP_DataHandler.ChallengeJsonData.currentChallenge - 1].color;
        }
    }

    /// <summary>
    /// Adds one to criteriaCount for every match between the table and the current challenge. Each
    /// teapot layer counts separately, so a pot with three layers all tinted the challenge colour
    /// adds 3. Stickers also count one by one. Sprite names are compared with the listed numbers as
    /// text, so a pattern loaded from Patterns/5 matches an entry of 5. The tally then goes to
    /// TotalRewards.
    /// </summary>
    public void CheckCriteria()
    {
        ChallengeInfo currentCriteria = TP_DataHandler.ChallengeJsonData.Challenges[TP_DataHandler.ChallengeJsonData.currentChallenge - 1];
        for (int i = 0; i < teaPotChangingLayer.Count; i++)
        {
            Image img = teaPotChangingLayer[i].transform.GetChild(0).GetComponent<Image>();
            if (img.sprite != null)
            {
                for (int j = 0; j < currentCriteria.pattern.Count; j++)
                {
                    if (img.sprite.name == (currentCriteria.pattern[j].ToString()))
                    {
                        criteriaCount++;
                    }
                }
            }
        }
        for (int i = 0; i < teaPotChangingLayer.Count; i++)
        {
            if (teaPotChangingLayer[i].color == (currentCriteria.color))
            {
                criteriaCount++;
            }
        }
        if (teaPotStickers.childCount > 0)
        {
            for (int i = 0; i < teaPotStickers.childCount; i++)
            {
                stickerImage = teaPotStickers.GetChild(i).FindChild("Mask/Image").GetComponent<Image>();
                for (int j = 0; j < currentCriteria.sticker.Count; j++)
                {
                    if (stickerImage.sprite.name == (currentCriteria.sticker[j].ToString()))
                    {
                        criteriaCount++;
                    }
                }
            }
        }
        if (vaseChangingLayer.sprite != null)
        {
            for (int i = 0; i < currentCriteria.pattern.Count; i++)
            {
                if (vaseChangingLayer.sprite.name == (currentCriteria.pattern[i].ToString()))
                {
                    criteriaCount++;
                }
            }
        }
        if (vaseChangingLayer.color == (currentCriteria.color))
        {
            criteriaCount++;
        }

        if (placeSettingImage.sprite != null)
        {
            for (int i = 0; i < currentCriteria.placeSetting.Count; i++)
            {
                if (placeSettingImage.sprite.name == (currentCriteria.placeSetting[i].ToString()))
                {
                    criteriaCount++;
                }
            }
        }


        if (cupCakeImage.sprite != null)
        {
            for (int i = 0; i < currentCriteria.cake.Count; i++)
            {
                if (cupCakeImage.sprite.name == (currentCriteria.cake[i].ToString()))
                {
                    criteriaCount++;
                }
            }
        }

        if (cupLiner.sprite != null)
        {
            for (int i = 0; i < currentCriteria.liner.Count; i++)
            {
                if (cupLiner.sprite.name == (currentCriteria.liner[i].ToString()))
                {
                    criteriaCount++;
                }
            }
        }

        if (vaseFlower.sprite != null)
        {
            for (int i = 0; i < currentCriteria.flower.Count; i++)
            {
                if (vaseFlower.sprite.name == (currentCriteria.flower[i].ToString()))
                {
                    criteriaCount++;
                }
            }
        }

        if (cupFrosting.sprite != null)
        {
            for (int i = 0; i < currentCriteria.frosting.Count; i++)
            {
                if (cupFrosting.sprite.name == (currentCriteria.frosting[i].ToString()))
                { 
                    criteriaCount++;
                }
            }
        }

        if (cupSprinkler.sprite != null)
        {
            for (int i = 0; i < currentCriteria.sprinkles.Count; i++)
            {
                if (cupSprinkler.sprite.name == (currentCriteria.sprinkles[i].ToString()))
                {
                    criteriaCount++;
                }
            }
        }
        Debug.Log("CriteriaCount:::" + criteriaCount);
        TotalRewards();
    }

    /// <summary>
    /// Converts the tally into acorns. Below 4 matches the reward is 0 and nothing is added. At 4
    /// it is 20. Each match beyond 4 adds 3, so 6 matches give 20 + 2 × 3 = 26, which is passed to
    /// GameEconomyManager.AddAcorns.
    /// </summary>
    public void TotalRewards()
    {
        if (criteriaCount >= 4)
        {
            totalRewards = 20;
            if (criteriaCount > 4)
            {
                int remainder = criteriaCount - 4;
                remainder = remainder * 3;
                totalRewards = 20 + remainder;
            }
            GameEconomyManager.AddAcorns(totalRewards);
        }
        else
        {
            totalRewards = 0;
        }
    }

    /// <summary>
    /// Opens the menu after rewards with isBack false, so the menu's Play button starts the next
    /// challenge.
    /// </summary>
    public void RewardsPlay()
    {
        OpenPanel(TP_PANELS.MENU);
        isBack = false;
    }

    /// <summary>
    /// The menu's Play button. After rewards it starts the next challenge, hides the characters'
    /// photo eyes and clears the reward tallies. After OnClickBack it only hides the menu and
    /// resumes the current stage. Either way, the teapot Mask loses any IgnoreRaycast left from the
    /// pour stage.
    /// </summary>
    public void MenuPlay()
    {
         SoundManager.Instance.PlayClip("Sounds/Tap", 1.0f, false);
        if (!isBack)
        {
            StartChallengeMode();
            for (int i = 0; i < eatingCharacters.transform.childCount; i++)
            {
                eatingCharacters.transform.GetChild(i).FindChild("StaticEye").gameObject.SetActive(false);
            }
            totalRewards = 0;
            criteriaCount = 0;
        }

        else
        {
            panel_Menu.SetActive(false);
        }
        if (item_TeaPot != null && item_TeaPot.transform.FindChild("Mask").gameObject.GetComponent<IgnoreRaycast>())
        {
            Destroy(item_TeaPot.transform.FindChild("Mask").gameObject.GetComponent<IgnoreRaycast>());
        }
    }

	/// <summary>
	/// Restarts the story. Deleting the preference makes later checks treat the story as
	/// unfinished, since GetInt then returns 0. The stage returns to INTRO, the splash logic opens
	/// the story when the pack is owned, and the characters' cake copies are removed.
	/// </summary>
	public void OnClickStoryMode () {
         SoundManager.Instance.PlayClip("Sounds/Tap", 1.0f, false);
        PlayerPrefs.DeleteKey(Const.PP_TP_STORY);
        isStoryMode = true;
		currentStage = Const.INTRO;
        OnClickSplash();
        EnableEatingCharacters(false);
	}
	#endregion
}
