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
            Build.Text("Text_Header", bg, "Purchase");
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
                Build.Text("Text", Build.Image("PopUp", page).gameObject);
                Build.Button("Button_Close", page, step == 1 ? null : tutorial, "OnClickNext");
            }
            return root;
        }
    }
}
