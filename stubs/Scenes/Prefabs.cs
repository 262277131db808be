// Stand-in for the Unity editor's prefab files: placeholders built in code and registered by their
// Resources path.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    static class Prefabs
    {
        /// <summary>Prefabs/Common/PopUp: the confirmation and information dialog (PopUp.cs).</summary>
        public static GameObject PopUp()
        {
            GameObject root = Build.Node("PopUp", (Transform)null);
            root.AddComponent<PopUp>();
            GameObject bg = Build.Image("Bg", root).gameObject;
            Build.Text("Text_Description", bg);
            Build.Button("Button_Yes", bg, null, null);
            Build.Button("Button_No", bg, null, null);
            Build.Button("Button_Ok", bg, null, null);
            Build.Image("Image_Char", bg);
            return root;
        }

        /// <summary>Prefabs/Common/ParentGate (ParentGate.cs): the question, the typed answer and the keypad.</summary>
        public static GameObject ParentGate()
        {
            GameObject root = Build.Node("ParentGate", (Transform)null);
            ParentGate gate = root.AddComponent<ParentGate>();
            root.AddComponent<iTweenObjectAnimation>().iTweenAnimationType = EANIMATIONTYPE.BOUNCE;
            GameObject bg = Build.Image("BG", Build.Node("PG", root)).gameObject;
            Build.Text("NumbersText", bg);
            Build.Text("Text", Build.Image("UserText", bg).gameObject);
            for (int digit = 0; digit <= 9; digit++) Build.Button("Button_" + digit, bg, gate, "OnClickNumber", argument: digit.ToString());
            Build.Button("Button_Delete", bg, gate, "OnDelete");
            Build.Button("Button_Submit", bg, gate, "OnSubmit");
            Build.Button("Button_Close", bg, gate, "OnClickClose");
            return root;
        }

        /// <summary>Prefabs/Common/PurchasePopUp (PurchasePopUp.cs): an acorn price with a thumbnail, or a pack.</summary>
        public static GameObject PurchasePopUp()
        {
            GameObject root = Build.Node("PurchasePopUp", (Transform)null);
            root.AddComponent<PurchasePopUp>();
            GameObject bg = Build.Image("Bg", root).gameObject;
            GameObject acorns = Build.Node("Acorns", bg);
            Build.Text("Text_Unlock", acorns);
            Build.Text("Text_Acorns", acorns);
            Build.Node("Packs", bg);
            Build.Text("Text_Header", bg, "Purchase").gameObject.AddComponent<Text_Localizer>();
            Build.Image("Image_Thumbnail", bg);
            Build.Button("Button_Yes", bg, null, null);
            Build.Button("Button_No", bg, null, null);
            Build.Button("Button_Ok", bg, null, null);
            return root;
        }

        /// <summary>Prefabs/Common/RewardsPopup2 (RewardsPopUp.cs, Utility.cs): the acorns won, the trophies and the buttons.</summary>
        public static GameObject RewardsPopUp()
        {
            GameObject root = Build.Node("RewardsPopup2", (Transform)null);
            root.AddComponent<RewardsPopUp>();
            Build.Text("Acorns", root);
            GameObject bg = Build.Image("BG", root).gameObject;
            Build.Image("Trophy_Easy", bg, null, false);
            Build.Text("Text", Build.Image("Image_Board", Build.Image("Trophy _Medium", bg).gameObject).gameObject);
            Build.Image("Trophy_hard", bg, null, false);
            Build.Button("Button_Home", bg, null, null);
            Build.Button("Button_Map", bg, null, null);
            Build.Button("Button_Play", bg, null, null);
            return root;
        }

        /// <summary>Prefabs/Effects/AcornsDrop&lt;count&gt; (GameEconomyManager.cs, AcornTap.cs): a dropping pile of that many acorns.</summary>
        public static GameObject AcornsDrop(int count)
        {
            GameObject root = Build.Node("AcornsDrop" + count, (Transform)null);
            Animator drop = root.AddComponent<Animator>();
            drop.AddClip("Drop", 1f);
            drop.defaultClip = "Drop";
            for (int i = 1; i <= count; i++)
            {
                GameObject acorn = Build.Button("Acorn" + i, root, null, null).gameObject;
                acorn.AddComponent<AcornTap>();
                Build.Image("Image_TapArea", acorn);
                Build.Image("Image_Sparkle", acorn, null, false);
            }
            return root;
        }

        /// <summary>
        /// Prefabs/Story/StoryItem_New (StoryItem.cs): a story page, tapped to turn; its text, bubble, the level's
        /// picture and glow, and the characters placed from the story's data.
        /// </summary>
        public static GameObject StoryItem()
        {
            GameObject root = Build.Button("StoryItem_New", null, null, null).gameObject;
            StoryItem story = root.AddComponent<StoryItem>();
            root.GetComponent<Button>().onClick.AddPersistentListener(story, "OnClickButton");
            GameObject bg = Build.Image("Image_BG", root).gameObject;
            Build.Image("Direction_Image", bg);
            Build.Text("Text_Description", bg);
            Build.Image("Image", Build.Image("Image_level", bg, null, false).gameObject, null, false);
            Build.Image("Image_glow", bg, null, false);
            Build.Image("Text_Image", bg);
            Build.Node("Characters", root);
            story.imagePrefab = Player.BuildAsset(() => Build.Image("Character", null).gameObject);
            return root;
        }

        /// <summary>A short-lived effect, gone after its time (AutoDestroy).</summary>
        public static GameObject Effect(string name)
        {
            return Build.Component<AutoDestroy>(name).gameObject;
        }

        /// <summary>Prefabs/Tutorial/Overlay (GardenTutorial.cs, DirectionalTutorial.cs): the pointing hand and the tutorial's text.</summary>
        public static GameObject Overlay()
        {
            GameObject root = Build.Node("Overlay", (Transform)null);
            Build.Image("Hand", root).gameObject.AddComponent<Animator>();
            Build.Text("Text", Build.Image("PopUp", Build.Node("PopUpPanel", root)).gameObject);
            return root;
        }

        /// <summary>Prefabs/Tutorial/MaskBg: the tutorial's screen-wide tap area (a root Button that moves DirectionalTutorial on) and its two masks.</summary>
        public static GameObject MaskBg()
        {
            GameObject root = Build.Button("MaskBg", null, null, null).gameObject;
            root.GetComponent<Button>().onClick.AddPersistentListener(root.AddComponent<DirectionalTutorial>(), "OnClickNext");
            Build.Image("Mask1", root);
            Build.Image("Mask2", root);
            return root;
        }

        /// <summary>
        /// Prefabs/Tutorial/Popup_Tutorial (HubTutorial.cs): the character pop-up, the bios pop-up and the
        /// hub's entry steps, with a HubTutorial of its own whose later step buttons call OnClickNext.
        /// </summary>
        public static GameObject PopupTutorial()
        {
            GameObject root = Build.Node("Popup_Tutorial", (Transform)null);
            HubTutorial tutorial = root.AddComponent<HubTutorial>();
            // The dimming overlay: its clip's event cuts the hole that shows what the tutorial points at.
            GameObject overlay = Build.Node("Overlay", root);
            SpriteMask mask = overlay.AddComponent<SpriteMask>();
            mask.pixelPos = new Vector2(100, 100);
            mask.radius = 30;
            Animator reveal = overlay.AddComponent<Animator>();
            reveal.AddClip("Reveal", 0.5f, new AnimationEvent("CreateMasks", 0.1f));
            reveal.defaultClip = "Reveal";
            GameObject panel = Build.Node("PopUpPanel", root);
            Build.Image("Image", Build.Image("Character", panel).gameObject);
            Build.Text("Text", Build.Image("PopUp", panel).gameObject);
            Build.Button("Button_Close", panel, null, null);
            Build.Button("PopUp_Bios", root, null, null, false);
            GameObject entry = Build.Node("PopupPanel_Entry", root, false);
            for (int step = 1; step <= 3; step++)
            {
                GameObject page = Build.Node("Step" + step, entry, false);
                // HubTutorial writes step 1's words; the later steps show their own.
                GameObject popUp = Build.Image("PopUp", page).gameObject;
                if (step == 1) Build.Text("Text", popUp);
                else HubScene.Label(popUp, step == 2 ? "Swipe to explore the garden." : "Tap a sign to visit a friend's garden.");
                Build.Button("Button_Close", page, step == 1 ? null : tutorial, "OnClickNext");
            }
            return root;
        }

        /// <summary>A prefab of the daily garden: an Animator whose "play" clip ends in the given event, an "idle" clip, and its handler.</summary>
        static GameObject Animated(string name, string playEnd)
        {
            GameObject root = Build.Image(name, null).gameObject;
            Animator animator = root.AddComponent<Animator>();
            animator.AddClip("play", 1f, playEnd == null ? new AnimationEvent[0] : new[] { new AnimationEvent(playEnd, 0.9f) });
            animator.AddClip("idle", 1f);
            animator.enabled = false;
            root.AddComponent<DailyActivityAnimationHandler>();
            return root;
        }

        /// <summary>Prefabs/DailyActivities/Activities/&lt;stage&gt;: the stage's activity (the sowing one shows the seed packet).</summary>
        public static GameObject GardenActivity(int stage)
        {
            GameObject act = Animated(stage.ToString(), "OnActivityAnimationEnd");
            if (stage == 2) Build.Image("Image", Build.Node("Seed_P", act));
            return act;
        }

        /// <summary>Prefabs/DailyActivities/Result/&lt;vegetable&gt;/&lt;stage&gt;: the plant as the stage leaves it.</summary>
        public static GameObject GardenResult(string vegetable, int stage) { return Animated(vegetable + stage, "OnResultAnimationEnd"); }

        /// <summary>Prefabs/DailyActivities/Other/&lt;vegetable&gt;/14: the harvest.</summary>
        public static GameObject Harvest() { return Animated("Harvest", null); }

        /// <summary>Prefabs/DailyActivities/Other/7: the bunny, whose clip ends its stage.</summary>
        public static GameObject Bunny() { return Animated("Bunny", "OnResultAnimationEnd"); }

        /// <summary>Prefabs/DailyActivities/Other/5, 9, 11: a pest, dragged into the bowl to end its stage as its activity would.</summary>
        public static GameObject Pest(int stage)
        {
            GameObject bug = Animated("Pest" + stage, null);
            DragDrop drag = bug.AddComponent<DragDrop>();
            drag.m_event = new UnityEngine.Events.UnityEvent();
            drag.m_event.AddPersistentListener(bug.GetComponent<DailyActivityAnimationHandler>(), "OnActivityAnimationEnd");
            return bug;
        }

        /// <summary>Prefabs/DailyActivities/SwipeTutorial: the swiping hand, gone when its clip ends.</summary>
        public static GameObject SwipeTutorial()
        {
            GameObject hand = Animated("SwipeTutorial", null);
            Animator animator = hand.GetComponent<Animator>();
            animator.AddClip("swipe", 2f, new AnimationEvent("OnTutorialAnimationEnd", 1.9f));
            animator.defaultClip = "swipe";
            animator.enabled = true;
            return hand;
        }

        /// <summary>Prefabs/Common/RewardsPopup (DailyActivityManager.cs): a day's reward, its day and its close button.</summary>
        public static GameObject GardenRewardsPopUp()
        {
            GameObject popUp = Build.Image("RewardsPopup", null).gameObject;
            Build.Button("close", popUp, null, null);
            Build.Text("Acorns", popUp);
            Build.Text("Text_day", Build.Image("Image_Calender", Build.Image("Image_Board", Build.Image("Trophy_Easy", Build.Image("BG", popUp).gameObject).gameObject).gameObject).gameObject);
            return popUp;
        }

        /// <summary>
        /// Prefabs/MiniGames/ashlynn/Content_&lt;type&gt;: a tray (TrayScrollHandler) of four TP_ThumbItems numbered by
        /// their place; a colour's thumb is its entry's second child and carries the colour.
        /// </summary>
        public static GameObject TeaPartyTray(TP_ITEM_TYPE type)
        {
            GameObject tray = Build.Node("Content_" + type.ToString().ToLower(), (Transform)null);
            TrayScrollHandler scroller = tray.AddComponent<TrayScrollHandler>();
            scroller.trayCapacity = 4;
            scroller.scrollTime = 0.3f;
            scroller.targetDistance = 250;
            Color[] colours = { new Color(1, 0.5f, 0.5f, 1), new Color(0.5f, 0.5f, 1, 1), new Color(1, 1, 0.5f, 1), Color.white };
            for (int i = 1; i <= 4; i++)
            {
                GameObject entry = Build.Node(i.ToString(), tray);
                entry.transform.localPosition = new Vector3(i * 250 - 625, 0, 0);
                GameObject thumb = entry;
                if (type == TP_ITEM_TYPE.COLOR)
                {
                    Build.Image("Glow", Build.Node("Bg", entry), null, false);
                    thumb = Build.Node("Thumb", entry);
                }
                Build.Image("Selected", thumb, null, false);
                Image picture = Build.Image("Image", thumb, "Sprites/ashlynn/Thumbnails/" + i);
                if (type == TP_ITEM_TYPE.COLOR) picture.color = colours[i - 1];
                thumb.AddComponent<Button>();
                thumb.AddComponent<TP_ThumbItem>();
            }
            return tray;
        }
        /// <summary>HOG_Editor/Image: a picture of the menu, tapped to place it in the scene.</summary>
        public static GameObject EditorImage()
        {
            Button button = Build.Button("Image", null, null, null);
            button.onClick.AddPersistentListener(button.gameObject.AddComponent<MyMenuItem>(), "OnClick");
            return button.gameObject;
        }

        /// <summary>HOG_Editor/HiddenItem: a placed item, tapped to select it and dragged to move it.</summary>
        public static GameObject EditorHiddenItem()
        {
            Button button = Build.Button("HiddenItem", null, null, null);
            button.onClick.AddPersistentListener(button.gameObject.AddComponent<DraggableItem>(), "OnClick");
            return button.gameObject;
        }
    }
}
