// Stand-in for the Unity editor's scene files: placeholder of the Hub scene. The root Canvas holds the
// scrolling garden (Layer2 and its parallax layers, the hotspots, the acorn layer); PopUpCanvas holds
// the HUD and the bios panel, as HUDManager.cs and SceneHotspot.cs look them up.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    static class HubScene
    {
        /// <summary>Where the hub opens, and where the game's resets put it back (HUDManager.cs).</summary>
        static readonly Vector3 Start = new Vector3(-1450, 0, 0);

        public static void Hub()
        {
            Build.Camera();
            Build.Localization();

            GameObject canvas = Build.Canvas();
            GameObject layer1 = Build.Node("Layer1", canvas);
            GameObject layer2 = Build.Node("Layer2", canvas);
            GameObject layer3 = Build.Node("Layer3", canvas);
            GameObject content = Build.Node("Content", layer2);
            GameObject acornsContent = Build.Node("Content", Build.Node("LayerAcorns", canvas));
            ((RectTransform)content.transform).sizeDelta = new Vector2(6000, 1536);
            content.transform.localPosition = Start;
            ScrollRect scroll = layer2.AddComponent<ScrollRect>();
            scroll.content = (RectTransform)content.transform;
            scroll.vertical = false;
            ParallaxHub parallax = layer2.AddComponent<ParallaxHub>();
            // Unity stores a persistent call as a target and a method name, but adds one only in
            // the editor, through UnityEventTools and a delegate; here the name is given directly.
            scroll.onValueChanged.AddPersistentListener(parallax, "OnScrolled");
            parallax.AllLayers = new List<ParallaxScrolls>
            {
                new ParallaxScrolls { content = Build.Node("Content", layer1).transform, speed = 0.5f },
                new ParallaxScrolls { content = Build.Node("Content", layer3).transform, speed = 1.5f },
                // The acorn piles fall in the layer parts at their props' x, so they scroll with the props.
                new ParallaxScrolls { content = acornsContent.transform, speed = 1f },
            };
            for (int i = 1; i <= 9; i++) Build.Node(i.ToString(), content).transform.localPosition = Part(i);

            GardenHotspot(content, 2, "HotspotTeaPartyGarden", ECHARACTER_TYPES.ASHLYNN, null);
            SceneHotspot stage = GardenHotspot(content, 3, "HotspotStageGarden", ECHARACTER_TYPES.EMERSON, "SignStage");
            SceneHotspot shed = GardenHotspot(content, 4, "HotspotShedGarden", ECHARACTER_TYPES.KENDALL, "SignShed");
            SceneHotspot hutch = GardenHotspot(content, 7, "HotspotHutchGarden", ECHARACTER_TYPES.WILLA, "SignHutch");
            stage.acornCost = 100;
            shed.acornCost = 150;
            hutch.acornCost = 200;
            GardenHotspot(content, 8, "HotspotCamilleGarden", ECHARACTER_TYPES.CAMILLE, null);
            parallax.LockItems = new List<LockedData>
            {
                new LockedData { lockImage = Build.Image("Image_Lock", MiniGameHotspot(content, 2, "HotspotTeaParty", ECHARACTER_TYPES.ASHLYNN)).gameObject, activityName = ProductID.com_galvivan_welliewishers_game2 },
                new LockedData { lockImage = Build.Image("Image_Lock", MiniGameHotspot(content, 8, "HotspotHiddenObject", ECHARACTER_TYPES.CAMILLE)).gameObject, activityName = ProductID.com_galvivan_welliewishers_game1 },
            };
            // A lockable character's other hotspots share its garden's lock, as their Start shows it.
            MiniGameHotspot(content, 3, "HotspotStage", ECHARACTER_TYPES.EMERSON, stage.lockButton);
            MiniGameHotspot(content, 4, "HotspotShed", ECHARACTER_TYPES.KENDALL, shed.lockButton);
            MiniGameHotspot(content, 7, "HotspotHutch", ECHARACTER_TYPES.WILLA, hutch.lockButton);
            Hotspot(content, 5, "HotspotBios", "OnClickHotSpot").sceneToNavigate = ESCENES.BIOS;
            Build.Image("Windmill", Child(content, 1)).gameObject.AddComponent<iTweenObjectAnimation>().iTweenAnimationType = EANIMATIONTYPE.CIRCLE;
            TapProp(content, 1, "Prop_Flowers");
            TapProp(content, 6, "Prop_Birdhouse");

            for (int i = 1; i <= 9; i++) Build.Node(i.ToString(), acornsContent).transform.localPosition = Part(i);
            Build.Node("AcornReference", canvas).transform.localPosition = new Vector3(-900, 700, 0);

            GameObject popUpCanvas = Build.Canvas("PopUpCanvas");
            GardenScene.Garden(canvas, content, popUpCanvas);
            HUDManager hud = Hud(popUpCanvas, true);
            Build.Button("Button_AshlynnGlow", Child(content, 2), hud, "OnClickAshlynnGlow");
            Build.Button("Button_CamilleGlow", Child(content, 8), hud, "OnClickCamilleGlow");
            GameObject biosPanel = Build.Node("Panel_Bios", popUpCanvas, false);
            CharacterItems items = biosPanel.AddComponent<CharacterItems>();
            Build.Button("Button_Close", biosPanel, items, "OnClickClose");
            // The row of characters: it recentres on a character and wraps round endlessly.
            GameObject row = Build.Node("Characters", biosPanel);
            ((RectTransform)row.transform).sizeDelta = new Vector2(1600, 800);
            GameObject friends = Build.Node("Content", row);
            foreach (string friend in new[] { "Ashlynn", "Camille", "Emerson", "Kendall", "Willa" })
                ((RectTransform)Build.Image(friend, friends).transform).sizeDelta = new Vector2(400, 600);
            friends.AddComponent<HorizontalInfiniteScroller>();
            ScrollRect rowScroll = row.AddComponent<ScrollRect>();
            rowScroll.content = (RectTransform)friends.transform;
            rowScroll.vertical = false;
            ScrollCentering centering = row.AddComponent<ScrollCentering>();
            centering.speedToChangeAt = 100;
            centering.timeToChange = 0.3f;
            rowScroll.onValueChanged.AddPersistentListener(centering, "OnValueChanged");
        }

        /// <summary>The garden's parts side by side along the 6000-wide content.</summary>
        static Vector3 Part(int part) { return new Vector3(part * 600 - 3000, 0, 0); }

        static GameObject Child(GameObject content, int part) { return content.transform.Find(part.ToString()).gameObject; }

        /// <summary>A tappable hotspot in a part of the garden, its button calling the SceneHotspot's method.</summary>
        static SceneHotspot Hotspot(GameObject content, int part, string name, string method)
        {
            Button button = Build.Button(name, Child(content, part), null, null);
            SceneHotspot hotspot = button.gameObject.AddComponent<SceneHotspot>();
            button.onClick.AddPersistentListener(hotspot, method);
            return hotspot;
        }

        /// <summary>A garden's hotspot; a lockable garden has its sign (with the glow) and its lock button.</summary>
        static SceneHotspot GardenHotspot(GameObject content, int part, string name, ECHARACTER_TYPES character, string sign)
        {
            SceneHotspot hotspot = Hotspot(content, part, name, "OnClickHotSpot");
            hotspot.sceneToNavigate = ESCENES.COLLECTIONS;
            hotspot.selectedCharacter = character;
            hotspot.currentTutorial = TUTORIAL_TYPE.HUB;
            if (sign == null) return hotspot;
            GameObject board = Build.Image(sign, Child(content, part)).gameObject;
            board.AddComponent<ImageLocalizer>()._imageName = sign;
            Build.Image("hub_sign_glow_board", board);
            hotspot.lockButton = Build.Button("Button_Lock", hotspot.gameObject, hotspot, "OnClickLock").gameObject;
            return hotspot;
        }

        /// <summary>A mini-game's hotspot.</summary>
        static GameObject MiniGameHotspot(GameObject content, int part, string name, ECHARACTER_TYPES character, GameObject lockButton = null)
        {
            SceneHotspot hotspot = Hotspot(content, part, name, "OnClickMinigame");
            hotspot.lockButton = lockButton;
            hotspot.sceneToNavigate = ESCENES.MINIGAME;
            hotspot.selectedCharacter = character;
            return hotspot.gameObject;
        }

        /// <summary>A prop that plays its clip when tapped (its event ends it) and then drops a pile of acorns in its layer part.</summary>
        static void TapProp(GameObject content, int part, string name)
        {
            GameObject prop = Build.Button(name, Child(content, part), null, null).gameObject;
            Animator animator = prop.AddComponent<Animator>();
            // Unity's AnimationEvent has only a parameterless constructor, with functionName and
            // time set as fields, and its events belong to an AnimationClip rather than to the
            // Animator.
            animator.AddClip("Tap", 1f, new AnimationEvent("DisableAnimation", 0.9f));
            animator.defaultClip = "Tap";
            TapAnimation tap = prop.AddComponent<TapAnimation>();
            tap.thisAnimator = animator;
            tap.parentLayer = part;
        }

        /// <summary>The HUD: HUDManager with every child its Start finds and its inspector fields; the store button only on the hub, where OnClickStore finds its content.</summary>
        internal static HUDManager Hud(GameObject popUpCanvas, bool store)
        {
            GameObject hudObject = Build.Node("HUD", popUpCanvas);
            HUDManager hud = hudObject.AddComponent<HUDManager>();
            Build.Button("Button_Collections", hudObject, hud, "OnClickCollections").transform.localPosition = new Vector3(900, -650, 0);
            Build.Button("Button_Home", hudObject, hud, "OnClickHome").transform.localPosition = new Vector3(-900, 650, 0);
            Build.Button("Button_Settings", hudObject, hud, "OnClickSettings").transform.localPosition = new Vector3(-900, 650, 0);
            if (store) Build.Button("Button_Store", hudObject, hud, "OnClickStore").transform.localPosition = new Vector3(-750, 650, 0);

            Build.AcornCounter(Build.Button("Acorns", hudObject, hud, "OnClickAcorns").gameObject);
            Build.Text("Text", Build.Node("AcornTutorial_Hub", hudObject, false), "hub_acorns_tip").gameObject.AddComponent<TextLocalizer>();
            Build.Node("AcornTutorial_Collection", hudObject, false);

            GameObject bg = Build.Image("Bg", Build.Node("Panel_Settings", hudObject, false)).gameObject;
            Label(bg, "Settings");
            Build.Text("Text_Version", bg).gameObject.AddComponent<VersionIndicator>();
            Build.Button("Button_Back", bg, hud, "OnClickBackToSettings");
            Build.Button("Button_Close", bg, hud, "OnClickSettingsClose");
            GameObject menu = Build.Node("Menu_Settings", bg);
            GameObject sound = Build.Button("Image_Sound", menu, hud, "OnClickSettingsSound").gameObject;
            Build.Image("Image_Icon", Build.Image("Image_Sound", sound).gameObject);
            Label(sound, "Sound");
            Label(Build.Button("Button_Settings", menu, hud, "OnClickSettingsMenu").gameObject, "Settings");
            Label(Build.Button("Button_Credits", menu, hud, "OnClickCredits").gameObject, "Credits");
            GameObject subMenu = Build.Node("SubMenu_Settings", bg, false);
            Label(Build.Button("Button_ResetTutorials", subMenu, hud, "OnClickResetTutorial").gameObject, "Reset Tutorials");
            Label(Build.Button("Button_ResetGame", subMenu, hud, "OnClickResetGame").gameObject, "Reset Game");
            Label(Build.Button("Button_Eula", subMenu, hud, "OnClickEula").gameObject, "Terms of Use");
            Label(Build.Button("Button_Privacy", subMenu, hud, "OnClickPrivacy").gameObject, "Privacy Policy");
            hud.button_RestorePurchases = Build.Button("Button_RestorePurchases", subMenu, hud, "OnClickRestorePurchases").gameObject;
            Label(hud.button_RestorePurchases, "Restore Purchases");

            hud.eulaAdroid = Player.BuildAsset(() => LinkPanel("EULA", "Terms of Use", "CloseButton", "https://www.example.com/eula"));
            hud.eulaIos = hud.eulaAdroid;
            hud.privacyPolicyPrefab = Player.BuildAsset(() => LinkPanel("PrivacyPolicy", "Privacy Policy", "Button", "https://www.example.com/privacy"));
            hud.creditsPrefab = Player.BuildAsset(() =>
            {
                GameObject credits = Build.Node("Credits", (Transform)null);
                Label(credits, "Credits");
                Build.Button("Button_Close", credits, null, null);
                return credits;
            });
            hud.handDrag = Player.BuildAsset(() => Build.Image("Hand", null).gameObject);
            return hud;
        }

        /// <summary>A label of fixed English words, translated by its Text_Localizer.</summary>
        internal static void Label(GameObject parent, string words)
        {
            Build.Text("Text", parent, words).gameObject.AddComponent<Text_Localizer>();
        }

        /// <summary>The EULA or privacy panel: its text in Viewport/Content, a close button, and a link that opens its address behind the parent gate.</summary>
        static GameObject LinkPanel(string name, string title, string closeButton, string address)
        {
            GameObject panel = Build.Node(name, (Transform)null);
            EulaAndPrivacy links = panel.AddComponent<EulaAndPrivacy>();
            GameObject text = Build.Node("Content", Build.Node("Viewport", panel));
            Label(text, title);
            Build.Button("Button_Link", text, links, "ShowCaptchaScreen", argument: address);
            Build.Button(closeButton, panel, null, null);
            return panel;
        }
    }
}
