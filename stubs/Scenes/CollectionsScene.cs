// Stand-in for the Unity editor's scene files: placeholder of the Collections scene (CharacterSection),
// a character's garden. Under the root: ScrollRect (BgContent with the backgrounds, CollectionContent
// with the placed items), Collections (CollectionManager, its tray and buttons) and HUD, as
// CollectionManager.cs, HUDManager.cs and Sticker.cs look them up.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Scenes
{
    static class CollectionsScene
    {
        public static void CharacterSection()
        {
            Build.Camera();
            Build.Localization();

            GameObject canvas = Build.Canvas();
            GameObject scrollObject = Build.Node("ScrollRect", canvas);
            GameObject bgContent = Build.Node("BgContent", scrollObject);
            ((RectTransform)bgContent.transform).sizeDelta = new Vector2(8192, 1536);
            bgContent.transform.localPosition = new Vector3(-4096, 0, 0);
            bgContent.AddComponent<StickersManager>();
            GameObject bg = Build.Node("BG", bgContent);
            for (int i = 1; i <= 4; i++) Build.Image(i.ToString(), bg).transform.localPosition = new Vector3(i * 2048 - 5120, 0, 0);
            GameObject placed = Build.Image("CollectionContent", scrollObject).gameObject;
            ((RectTransform)placed.transform).sizeDelta = new Vector2(8192, 1536);
            ((RectTransform)scrollObject.transform).sizeDelta = new Vector2(2048, 1536);
            ScrollRect scroll = scrollObject.AddComponent<ScrollRect>();
            scroll.content = (RectTransform)bgContent.transform;
            scroll.vertical = false;
            scrollObject.AddComponent<ScrollRectCorrection>();
            // The four background pages snap into place through the scroll's scrollbar.
            ScrollbarSnap snap = scrollObject.AddComponent<ScrollbarSnap>();
            snap.screenSize = 4;
            snap.mainScrollbar = scroll.horizontalScrollbar = Build.Component<Scrollbar>("Scrollbar", scrollObject);
            scroll.onValueChanged.AddPersistentListener(snap, "SnapTheItems");

            // The HUD comes before the dress-up panel, so that its Escape sees the panel still open.
            HUDManager hud = HubScene.Hud(canvas, false);
            GameObject collections = Build.Node("Collections", canvas);
            collections.transform.localPosition = new Vector3(0, -600, 0);
            CollectionManager manager = collections.AddComponent<CollectionManager>();
            scroll.onValueChanged.AddPersistentListener(manager, "OnBgContentValueChange");
            Build.Button("Button_Collections", collections, manager, "OnClickCollectionsClose");
            Button left = Build.Button("Button_Left", collections, null, null);
            Button right = Build.Button("Button_Right", collections, null, null);
            TrayScrollHandler tray = Build.Component<TrayScrollHandler>("ThumbnailsContent", Build.Node("Collections", collections));
            tray.LeftArrow = left;
            tray.RightArrow = right;
            tray.trayCapacity = 4;
            tray.scrollTime = 0.3f;
            tray.targetDistance = 250;
            GameObject buttons = Build.Node("Buttons", collections);
            Build.Button("Button_Pets", buttons, manager, "OnClickPets");
            Build.Button("Button_Accessories", buttons, manager, "OnClickAccessories");
            Build.Button("Button_Plants", buttons, manager, "OnClickPlants");

            manager.characterButton = Build.Button("Button_Characters", canvas, manager, "OnClickCharacters").gameObject;
            manager.dressUpButton = Build.Button("Button_DressUp", canvas, manager, "OnClickDressUp").gameObject;
            manager.collectionsButton = hud.transform.Find("Button_Collections").gameObject;
            Set(manager, "dressUpPanel", DressUpPanel(canvas));
            Set(manager, "petsContent", Player.BuildAsset(() => Tray("PetsTray")));
            Set(manager, "plantsContent", Player.BuildAsset(() => Tray("PlantsTray")));
            Set(manager, "accessoriesContent", Player.BuildAsset(() => Tray("AccessoriesTray")));
            Set(manager, "collectionThumbnail", Player.BuildAsset(() => Thumbnail("CollectionThumbnail", null)));
            Set(manager, "collectionItem", Player.BuildAsset(Item));
            manager.placedEffect = Player.BuildAsset(() => Build.Component<AutoDestroy>("PlacedEffect").gameObject);
            manager.handSwipe = Player.BuildAsset(() => Build.Image("HandSwipe", null).gameObject);
            manager.handCollection = Player.BuildAsset(() => Build.Image("HandCollection", null).gameObject);
            manager.handDressUp = Player.BuildAsset(() => Build.Image("HandDressUp", null).gameObject);
        }

        /// <summary>
        /// The dress-up panel (CharacterDressUp): the five characters (child 2 is the one being dressed, the others
        /// switch to themselves), the three packs' category buttons and trays, and its buttons.
        /// </summary>
        static GameObject DressUpPanel(GameObject canvas)
        {
            GameObject panel = Build.Node("DressUpPanel", canvas);
            CharacterDressUp dressUp = panel.AddComponent<CharacterDressUp>();
            GameObject characters = Build.Node("Characters", panel);
            for (int i = 0; i < 5; i++)
            {
                GameObject character = Build.Node((i + 1).ToString(), characters);
                character.transform.localPosition = new Vector3(i * 300 - 600, 0, 0);
                if (i == 2)
                {
                    Dressable(character);
                    character.AddComponent<FashionManager>();
                    continue;
                }
                Build.Image("Thumb", character);
                character.AddComponent<Button>().onClick.AddPersistentListener(dressUp, "AskToSaveCurrentCharacter", i);
            }
            GameObject categories = Build.Node("Categories", panel);
            foreach (string pack in new[] { "Costumes", "Sleepwear", "Sunnywear" })
            {
                GameObject button = Build.Button("Button_" + pack, categories, dressUp, pack == "Costumes" ? "OnClickCostumes" : pack == "Sleepwear" ? "OnClickSleepWear" : "OnClickSunnyWear").gameObject;
                Build.Image("Image_Icon", button);
                Build.Text("Text", button);
            }
            GameObject trayBg = Build.Image("TrayBg", panel).gameObject;
            Build.Node("Scroll", trayBg).AddComponent<ScrollRect>().vertical = false;
            Build.Node("Content", trayBg);
            Build.Text("Text", Build.Image("Image_Header", trayBg).gameObject);
            Build.Image("Image_Lock", trayBg);
            Build.Button("Button_CloseTrayBG", panel, dressUp, "OnClickCloseTray");
            Build.Button("Button_Yes", panel, dressUp, "OnClickYes");
            Build.Button("Button_No", panel, dressUp, "OnClickNo");
            Build.Button("Button_Reset", panel, dressUp, "OnClickReset");
            Build.Button("Button_Store", panel, dressUp, "OnClickStore");
            dressUp.panelCostumes = Player.BuildAsset(() => PackTray("CostumesTray"));
            dressUp.panelpSleewear = Player.BuildAsset(() => PackTray("SleepwearTray"));
            dressUp.panelSunnywear = Player.BuildAsset(() => PackTray("SunnywearTray"));
            return panel;
        }

        /// <summary>A pack's tray: a slot for each of its four items (child 1 the picture, the glow and the tick of a worn item).</summary>
        static GameObject PackTray(string name)
        {
            GameObject tray = Build.Node(name, (Transform)null);
            for (int i = 1; i <= 4; i++)
            {
                GameObject slot = Build.Image("Slot" + i, tray).gameObject;
                slot.transform.localPosition = new Vector3(i * 300 - 750, 0, 0);
                Build.Image("Image_Glow", slot, null, false);
                Build.Image("Image", slot);
                Build.Image("Image_Checkmark", slot, null, false);
            }
            return tray;
        }

        /// <summary>A character's picture with the outfit layers that FashionManager dresses.</summary>
        static Image Dressable(GameObject item)
        {
            item.AddComponent<CollectionItem>();
            Image image = Build.Image("Image", item);
            image.gameObject.AddComponent<BoxCollider2D>().enabled = false;
            GameObject assets = Build.Node("Assets", image.gameObject);
            foreach (string layer in new[] { "fairybackside", "body", "skirt", "top", "dress", "shoes", "hairband", "glass", "fairyfrontside", "stick" })
                Build.Image(layer, assets);
            return image;
        }

        /// <summary>An inspector value of a private [SerializeField] field.</summary>
        internal static void Set(Object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>A tray thumbnail: the picture, the acorn lock (tapped, it offers the unlock) and the trail its dragged copy shows.</summary>
        static GameObject Thumbnail(string name, GameObject parent)
        {
            GameObject thumb = Build.Node(name, parent);
            CollectionThumbnail thumbnail = thumb.AddComponent<CollectionThumbnail>();
            Build.Image("Thumb", thumb);
            GameObject lockImage = Build.Image("Image", Build.Button("Lock", thumb, thumbnail, "OnClickLock").gameObject).gameObject;
            Build.Text("Text1", lockImage);
            Build.Text("Text2", lockImage);
            Build.Image("CollectionTrail", thumb, null, false);
            return thumb;
        }

        /// <summary>A category tray (CollectionsWeirdTray): a slot for each of the category's three items, in two groups paged by the arrows.</summary>
        static GameObject Tray(string name)
        {
            GameObject tray = Build.Node(name, (Transform)null);
            tray.AddComponent<CollectionsWeirdTray>().totalGroups = 2;
            for (int group = 1; group <= 2; group++)
            {
                GameObject slots = Build.Node("Group" + group, tray);
                slots.transform.localPosition = new Vector3((group - 1) * 2300, 0, 0);
                for (int slot = 1; slot <= 3 - group; slot++) Thumbnail("Slot" + slot, slots).transform.localPosition = new Vector3(slot * 500 - 750, 0, 0);
            }
            return tray;
        }

        /// <summary>
        /// A placed item (Sticker, CollectionItem): its picture with the character's outfit layers, and its
        /// tools: rotate and resize handles wired through EventTriggers, delete and dress-up.
        /// </summary>
        static GameObject Item()
        {
            GameObject item = Build.Node("CollectionItem", (Transform)null);
            Sticker sticker = item.AddComponent<Sticker>();
            Image image = Dressable(item);

            // A long press opens the tools as a tap does, with their sound.
            item.AddComponent<LongPressTrigger>().OnLongPress.AddPersistentListener(sticker, "EnableResizerTools", true);
            GameObject tools = Build.Node("Resiziers", item, false);
            sticker.resizeToolsRef = tools;
            Image rotate = Build.Image("Rotate", tools);
            rotate.transform.localPosition = new Vector3(200, 200, 0);
            RotateImage rotator = rotate.gameObject.AddComponent<RotateImage>();
            rotator.TargetImage = image;
            rotator.accesoryPosition = (RectTransform)item.transform;
            rotator.RotatePannel = rotate.rectTransform;
            rotator.ArrowImage = rotate;
            rotator.PivotPoint = (RectTransform)item.transform;
            Trigger(rotate.gameObject, EventTriggerType.BeginDrag, rotator, "PointerDown");
            Trigger(rotate.gameObject, EventTriggerType.Drag, rotator, "pointerDraging");
            Trigger(rotate.gameObject, EventTriggerType.EndDrag, rotator, "pointerUp");

            Image resize = Build.Image("Resize", tools);
            resize.transform.localPosition = new Vector3(200, -200, 0);
            ResizeImageScript resizer = resize.gameObject.AddComponent<ResizeImageScript>();
            resizer.TargetImage = image;
            resizer.ZoomPannel = resize.rectTransform;
            resizer.arrowImage = resize;
            foreach (string button in new[] { "Plus", "Minus" })
            {
                GameObject press = Build.Image(button, resize.gameObject).gameObject;
                Trigger(press, EventTriggerType.PointerDown, resizer, button + "Clicked");
                Trigger(press, EventTriggerType.PointerUp, resizer, "DisableThePlusMinusClick");
            }
            Build.Button("Delete", tools, sticker, "DeleteSticker").transform.localPosition = new Vector3(-200, 200, 0);
            Build.Button("DRessup", tools, null, null, false).transform.localPosition = new Vector3(-200, -200, 0);
            return item;
        }

        /// <summary>A pointer event of the object wired to target's method, as an EventTrigger set in the inspector.</summary>
        static void Trigger(GameObject on, EventTriggerType type, Object target, string method)
        {
            EventTrigger trigger = on.GetComponent<EventTrigger>() ?? on.AddComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
            entry.callback.AddPersistentListener(target, method);
            trigger.triggers.Add(entry);
        }
    }
}
