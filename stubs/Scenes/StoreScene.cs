// Stand-in for the Unity editor's scene files: placeholder of the Store scene. StoreManager sits on
// Packs, whose children are the packs of Store/StoreItems.JSON in the file's order; Button_Home is
// found from the root.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    static class StoreScene
    {
        public static void Store()
        {
            Build.Camera();
            Build.Localization();

            GameObject canvas = Build.Canvas();
            GameObject packs = Build.Node("Packs", canvas);
            StoreManager manager = packs.AddComponent<StoreManager>();
            StoreItem[] items =
            {
                Pack(packs, "AllPack", false),
                Pack(packs, "Pack_HiddenObject", true),
                Pack(packs, "Pack_TeaParty", true),
                Pack(packs, "Pack_Costumes", false),
                Pack(packs, "Pack_Sleepwear", false),
                Pack(packs, "Pack_SunnyWear", false),
            };
            manager.allpackitem = items[0];
            manager.allitem = items.Skip(1).ToArray();
            manager.IAP_ALL_products = items.ToList();

            GameObject home = Build.Button("Button_Home", canvas, manager, "OnClickHome").gameObject;
            Build.Image("Image_Home", home);
            Build.Image("Image_Back", home, null, false);
        }

        /// <summary>A pack: tapped it buys (or plays) through its StoreItem; its bounce animator starts switched off.</summary>
        static StoreItem Pack(GameObject packs, string name, bool video)
        {
            Button button = Build.Button(name, packs, null, null);
            GameObject pack = button.gameObject;
            Animator bounce = pack.AddComponent<Animator>();
            bounce.AddClip("Bounce", 1f);
            bounce.defaultClip = "Bounce";
            bounce.enabled = false;
            StoreItem item = pack.AddComponent<StoreItem>();
            button.onClick.AddPersistentListener(item, "OnClickPurchase");
            Build.Text("Text_Name", pack);
            if (name == "AllPack") Build.Text("Text_Shadow", pack);
            Build.Text("Text_Price", pack);
            Build.Image("Image_Tick", pack, null, false);
            if (video) Build.Button("Button_Video", pack, item, "OnClickVideo");
            return item;
        }
    }
}
