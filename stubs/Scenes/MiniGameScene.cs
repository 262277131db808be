// Stand-in for the Unity editor's scene files: placeholder of the MiniGame scene. The root Canvas holds
// MiniGameManager, the two mini-games (ashlynn's tea party, camille's hidden-object game) and an acorn
// counter; the tea party is laid out as TP_Manager.cs looks it up.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    static class MiniGameScene
    {
        public static void MiniGame()
        {
            Build.Camera();
            Build.Localization();

            GameObject canvas = Build.Canvas();
            canvas.AddComponent<MiniGameManager>();
            TeaParty(Build.Node("ashlynn", canvas));
            HiddenObject(Build.Node("camille", canvas));
            Build.AcornCounter(Build.Node("Acorns", canvas));
        }

        static void TeaParty(GameObject game)
        {
            TP_Manager manager = game.AddComponent<TP_Manager>();

            // The story pages, one a stage (TP_Manager's stage numbers), and the last story's page.
            GameObject story = Build.Node("Panel_Story", game);
            for (int stage = 0; stage <= 7; stage++)
            {
                GameObject page = Build.Button("Story" + stage, story, manager, stage == 7 ? "OnClickLastStory" : "OnClickStory").gameObject;
                Build.Text("Text", page, "Story page " + stage);
                if (stage != 0) continue;
                GameObject letter = Build.Node("Letter", Build.Node("Invite", page));
                Build.Image("Image", Build.Node("Criteria", letter));
                Build.Text("Text_Description1", letter);
                Build.Node("Intro", page);
            }

            GameObject items = Build.Node("Panel_Items", game);
            TeaPot(items, manager);
            GameObject vase = Item("FlowerVase", items, manager);
            vase.AddComponent<TP_PointerData>();
            Build.Image("Color_Pattern", Build.Image("Mask", vase).gameObject).gameObject.AddComponent<TP_DraggableItem>().parentObject = vase;
            Build.Image("Border", vase);
            Build.Image("Shadow", vase);
            Build.Image("Flowers", vase);
            Item("PlaceSetting", items, manager);
            GameObject cakeParent = Build.Image("ParentCake", items).gameObject;
            cakeParent.AddComponent<Mask>();
            GameObject cake = Item("CupCake", cakeParent, manager);
            foreach (string layer in new[] { "Cake", "Frosting", "Liner", "Sprinkler" }) Build.Image(layer, cake);
            Item("TeaPouringAnimationA", items, manager);
            Item("TeaPouringAnimationB", items, manager).transform.localPosition = new Vector3(-66, -137, 0);

            GameObject splash = Build.Image("Panel_Splash", game).gameObject;
            Build.Text("Text", splash, "Tea Party");

            GameObject custom = Build.Node("Panel_Customisation", game);
            GameObject menu = Build.Node("Content", Build.Node("Scroll_MainMenu", custom));
            string[] buttons = { "Image_Pot", "Image_Vase", "Image_Flower", "Image_Color", "Image_Pattern", "Image_Sticker", "Image_Cake", "Image_Frosting", "Image_Liner", "Image_Sprinkles" };
            for (int i = 0; i < buttons.Length; i++)
                Build.Image("Selected", Build.Button(buttons[i], menu, manager, "OnClickMenuItem", argument: i).gameObject, null, false);
            GameObject trash = Build.Image("Image_Trash", custom).gameObject;
            trash.transform.localPosition = new Vector3(-850, -500, 0);
            trash.AddComponent<TP_PointerData>().isTrash = true;
            Build.Button("Button_Left", custom, null, null);
            Build.Button("Button_Right", custom, null, null);
            Build.Node("Scroll_SubMenu", custom).transform.localPosition = new Vector3(0, -600, 0);
            Build.Image("Image_Criteria", Build.Node("Image_Mask", Build.Image("Image_Bubble", Build.Node("Reminder", Build.Node("CustomArea", custom), false)).gameObject));

            GameObject hud = Build.Node("Panel_HUD", game);
            Build.Button("Image_Back", hud, manager, "OnClickBack");
            Build.Button("Image_Home", hud, manager, "OnClickHome");
            GameObject next = Build.Button("Image_Next", hud, manager, "OnClickApprove").gameObject;
            next.AddComponent<Animator>().enabled = false;
            Build.Button("Image_Camera", hud, manager, "OnClickCamera");
            Build.Button("Image_Play", hud, manager, "OnClickSplash");
            Build.Button("Image_Store", hud, manager, "OnClickSplash");

            Build.Image("Image_ScreenShot", Build.Node("ScreenShot", Build.Node("Panel_Screenshot", game))).gameObject.AddComponent<AspectRatioFitter>();
            GameObject pause = Build.Image("Panel_Menu", game).gameObject;
            Build.Button("Button_Play", pause, manager, "MenuPlay");
            Build.Button("Button_StoryMode", pause, manager, "OnClickStoryMode");
            Build.Button("Button_Home", pause, manager, "OnClickHome");
            Build.Button("Button_Video", pause, manager, "OnClickVideo");

            GameObject characters = Build.Node("Characters", Build.Image("Image_MainBg", game).gameObject);
            foreach (string friend in new[] { "Ashlynn", "Camille", "Kendall" })
            {
                GameObject character = Build.Image(friend, characters).gameObject;
                character.AddComponent<Animator>();
                Build.Image("StaticEye", character, null, false);
                Build.Node("Cake", character);
            }
            Build.Image("Panel_Frame", game);

            manager.maskprite = Resources.Load<Sprite>("Sprites/ashlynn/CircleMask");
            manager.TP_GhostHand = Player.BuildAsset(() => Build.Component<AutoDestroy>("TP_GhostHand").gameObject);
            manager.TP_GhostHandCake = Player.BuildAsset(() => Build.Component<AutoDestroy>("TP_GhostHandCake").gameObject);
            CollectionsScene.Set(manager, "stickerPrefab", Player.BuildAsset(Sticker));
        }

        /// <summary>
        /// Camille's hidden-object game (HOG_Handler): the splash, the level map of six levels, the tiers, the pause
        /// panel, the game panel the levels open in, and the HUD.
        /// </summary>
        static void HiddenObject(GameObject game)
        {
            HOG_Handler handler = game.AddComponent<HOG_Handler>();
            Build.Image("BG", game);
            GameObject content = Build.Node("Content", Build.Node("Panel_Level", game));
            for (int i = 0; i < 3; i++) Build.Image("Path" + i, content);
            GameObject map = Build.Image("Image", content).gameObject;
            for (int level = 1; level <= 6; level++)
            {
                GameObject item = Build.Button("Level" + level, map, null, null).gameObject;
                item.transform.localPosition = new Vector3(level * 300 - 1050, 0, 0);
                HOG_Map_Item mapItem = item.AddComponent<HOG_Map_Item>();
                item.GetComponent<Button>().onClick.AddPersistentListener(mapItem, "OnClickLevelMap");
                Build.Text("Text", item);
            }
            Build.Node("Panel_Game", game);
            GameObject pause = Build.Image("Panel_Pause", game).gameObject;
            Build.Text("Items", pause);
            Build.Button("MainMenu", pause, handler, "OnClickMainMenu");
            Build.Button("Resume", pause, handler, "OnClickResume");
            Build.Button("Home", pause, handler, "OnClickBackToMenu");
            Build.Button("Restart", pause, handler, "OnClickRestart");
            GameObject tiers = Build.Image("Panel_Challenge", game).gameObject;
            string[] names = { "Easy", "Medium", "Hard" };
            for (int tier = 0; tier < 3; tier++)
                Build.Text("Text_" + names[tier], Build.Button(names[tier], tiers, handler, "OnClickChallaenge", argument: tier).gameObject, names[tier]);
            Build.Image("Image_Bird", tiers);
            Build.Button("Panel_Splash", game, handler, "OnClickSplash");
            GameObject hud = Build.Node("HUD", game);
            Build.Button("ReplayStory", hud, handler, "OnClickReplayStory");
            Build.Button("Back", hud, handler, "OnClickBackToMenu");
            Build.Button("Home_Button", hud, handler, "OnClickBackToMenu");
            Build.Button("Button_Store", hud, handler, "OnClickSplash");
            Build.Button("Button_Play", hud, handler, "OnClickSplash");
            Build.Button("Button_Video", hud, handler, "OnClickVideo");

            CollectionsScene.Set(handler, "gameTimer", Player.BuildAsset(() =>
            {
                GameObject timer = Build.Node("Timer", (Transform)null);
                Build.Text("Text", timer).gameObject.AddComponent<TimerTools>();
                return timer;
            }));
            CollectionsScene.Set(handler, "LevelPrefab", Player.BuildAsset(Level));
        }

        /// <summary>
        /// The level prefab (HOG_Level_Info): the scrolling scene the hidden items are placed on, the tray of
        /// items to find with its arrows, Pause, and the Hint with its count.
        /// </summary>
        static GameObject Level()
        {
            GameObject level = Build.Node("Level", (Transform)null);
            HOG_Level_Info info = level.AddComponent<HOG_Level_Info>();
            GameObject bgScroll = Build.Node("BgScroll", level);
            Image bg = Build.Image("Bg", bgScroll);
            ScrollRect scroll = bgScroll.AddComponent<ScrollRect>();
            scroll.content = bg.rectTransform;
            GameObject trayScroll = Build.Node("TrayScroll", level);
            trayScroll.transform.localPosition = new Vector3(0, -650, 0);
            TrayScrollHandler tray = Build.Component<TrayScrollHandler>("Content", trayScroll);
            tray.LeftArrow = Build.Button("Button_Left", trayScroll, null, null);
            tray.RightArrow = Build.Button("Button_Right", trayScroll, null, null);
            tray.trayCapacity = 4;
            tray.scrollTime = 0.3f;
            tray.targetDistance = 200;
            Build.Button("Pause", level, null, null);
            Build.Text("Text", Build.Image("HintCount", Build.Button("Hint", level, null, null).gameObject).gameObject);
            CollectionsScene.Set(info, "levelItemPrefab", Player.BuildAsset(() =>
            {
                GameObject item = Build.Button("HiddenItem", null, null, null).gameObject;
                item.AddComponent<Mask>();
                HOG_Object_Item found = item.AddComponent<HOG_Object_Item>();
                item.GetComponent<Button>().onClick.AddPersistentListener(found, "OnClickItem");
                Build.Image("Image", item);
                return item;
            }));
            CollectionsScene.Set(info, "trayItemPrefab", Player.BuildAsset(() =>
            {
                GameObject item = Build.Node("TrayItem", (Transform)null);
                Build.Image("Image", item);
                Image tick = Build.Image("Tick", item);
                tick.type = Image.Type.Filled;
                tick.fillAmount = 0f;
                return item;
            }));
            return level;
        }

        /// <summary>A tappable item of the party: its picture, a Button calling OnClickItem, its animator and its glow.</summary>
        static GameObject Item(string name, GameObject parent, TP_Manager manager)
        {
            GameObject item = Build.Button(name, parent, manager, "OnClickItem").gameObject;
            item.AddComponent<Animator>();
            Build.Image("Glow", item);
            return item;
        }

        /// <summary>
        /// The teapot: three colourable layers under its Mask (each picked by its RaycastMask and dragged to the
        /// trash through its TP_DraggableItem, with a pattern child), its stickers, and the DragDrop that pours.
        /// </summary>
        static void TeaPot(GameObject items, TP_Manager manager)
        {
            GameObject pot = Item("TeaPot", items, manager);
            pot.AddComponent<TP_PointerData>();
            GameObject mask = Build.Image("Mask", pot).gameObject;
            for (int i = 1; i <= 3; i++)
            {
                GameObject layer = Build.Image("Layer" + i, mask).gameObject;
                layer.AddComponent<RaycastMask>();
                TP_DraggableItem draggable = layer.AddComponent<TP_DraggableItem>();
                draggable.parentObject = pot;
                draggable.managerInstance = manager;
                Build.Image("Pattern", layer, null, false);
            }
            Build.Image("Border", pot);
            Build.Image("Shadow", pot);
            GameObject stickers = Build.Node("Stickers", pot);
            stickers.AddComponent<StickersManager>();
            stickers.AddComponent<StickersMultiTouchCount>();
            DragDrop pour = pot.AddComponent<DragDrop>();
            pour.Minigame = true;
            pour.destination = new Vector3(-66, -137, 0);
            pour.m_event = new UnityEngine.Events.UnityEvent();
            // Unity adds persistent listeners only in the editor, through UnityEventTools and a
            // delegate; here the target and method name are given directly.
            pour.m_event.AddPersistentListener(manager, "OnClickItem");
        }

        /// <summary>The sticker prefab: the sticker's picture inside a mask of the teapot's shape, and its tools.</summary>
        static GameObject Sticker()
        {
            GameObject root = Build.Node("Sticker", (Transform)null);
            GameObject image = Build.Image("Image", Build.Image("Mask", root).gameObject).gameObject;
            image.AddComponent<TP_DraggableItem>().itemType = TP_ITEM_TYPE.STICKERS;
            GameObject tools = Build.Node("Resiziers", root, false);
            Sticker sticker = image.AddComponent<Sticker>();
            sticker.resizeToolsRef = tools;
            Build.Button("Delete", tools, sticker, "DeleteSticker");
            return root;
        }
    }
}
