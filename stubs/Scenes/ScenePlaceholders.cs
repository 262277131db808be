// Stand-in for the Unity editor's build settings: the build list (each ESCENES value is a build index)
// and the registered scene and prefab placeholders.
using UnityEngine;

namespace Scenes
{
    public static class ScenePlaceholders
    {
        // The scene names of Const.cs, written out: Const's fields need a woken Localization.
        public const string PermissionScene = "Permission";
        const string Hub = "Hub", Character = "CharacterSection", MiniGame = "MiniGame", Store = "Store", Loading = "Loading";

        public static void Register()
        {
            Player.BuildList[(int)ESCENES.NONE] = PermissionScene;
            Player.BuildList[(int)ESCENES.LAUNCH] = "Launch";
            Player.BuildList[(int)ESCENES.HUB] = Hub;
            Player.BuildList[(int)ESCENES.COLLECTIONS] = Character;
            Player.BuildList[(int)ESCENES.MINIGAME] = MiniGame;
            Player.BuildList[(int)ESCENES.STORE] = Store;
            Player.BuildList[(int)ESCENES.HOG + 1] = Loading;

            Player.RegisterScene(PermissionScene, LaunchScenes.Permission);
            Player.RegisterScene("Launch", LaunchScenes.Launch);
            Player.RegisterScene(Loading, LaunchScenes.Loading);
            Player.RegisterScene(Hub, HubScene.Hub);
            Player.RegisterScene(Store, StoreScene.Store);
            Player.RegisterScene(Character, CollectionsScene.CharacterSection);
            Player.RegisterScene(MiniGame, MiniGameScene.MiniGame);
            Player.RegisterScene(EditorScene.Name, EditorScene.LevelEditor);

            Player.RegisterPrefab("Prefabs/Common/PopUp", Prefabs.PopUp);
            Player.RegisterPrefab("Prefabs/Common/ParentGate", Prefabs.ParentGate);
            Player.RegisterPrefab("Prefabs/Common/PurchasePopUp", Prefabs.PurchasePopUp);
            Player.RegisterPrefab("Prefabs/Common/RewardsPopup2", Prefabs.RewardsPopUp);
            Player.RegisterPrefab("Prefabs/Tutorial/Popup_Tutorial", Prefabs.PopupTutorial);
            Player.RegisterPrefab("Prefabs/Effects/AcornsDrop3", () => Prefabs.AcornsDrop(3));
            Player.RegisterPrefab("Prefabs/Effects/AcornsDrop5", () => Prefabs.AcornsDrop(5));
            Player.RegisterPrefab("HOG_Editor/Image", Prefabs.EditorImage);
            Player.RegisterPrefab("HOG_Editor/HiddenItem", Prefabs.EditorHiddenItem);
            Player.RegisterPrefab("Prefabs/Tutorial/Overlay", Prefabs.Overlay);
            Player.RegisterPrefab("Prefabs/Tutorial/MaskBg", Prefabs.MaskBg);
            Player.RegisterPrefab("Prefabs/Story/StoryItem_New", Prefabs.StoryItem);
            Player.RegisterPrefab("Prefabs/Effects/HOGItemFound", () => Prefabs.Effect("HOGItemFound"));
            Player.RegisterPrefab("Prefabs/Effects/HOGTrayItemFound", () => Prefabs.Effect("HOGTrayItemFound"));

            const string Garden = "Prefabs/DailyActivities/";
            foreach (int stage in new[] { 1, 2, 3, 4, 5, 7, 9, 11, 13, 14 })
                Player.RegisterPrefab(Garden + "Activities/" + stage, () => Prefabs.GardenActivity(stage));
            foreach (string vegetable in new[] { "Carrot", "Tomato", "Pumpkin" })
            {
                foreach (int stage in new[] { 3, 5, 7, 9, 11, 13, 14 })
                    Player.RegisterPrefab(Garden + "Result/" + vegetable + "/" + stage, () => Prefabs.GardenResult(vegetable, stage));
                Player.RegisterPrefab(Garden + "Other/" + vegetable + "/14", Prefabs.Harvest);
            }
            foreach (int pest in new[] { 5, 9, 11 })
                Player.RegisterPrefab(Garden + "Other/" + pest, () => Prefabs.Pest(pest));
            Player.RegisterPrefab(Garden + "Other/7", Prefabs.Bunny);
            Player.RegisterPrefab(Garden + "SwipeTutorial", Prefabs.SwipeTutorial);
            Player.RegisterPrefab(Garden + "Effects/PlantGrow", () => Prefabs.Effect("PlantGrow"));
            Player.RegisterPrefab(Garden + "Effects/Great Job", () => Prefabs.Effect("Great Job"));
            Player.RegisterPrefab("Prefabs/Common/RewardsPopup", Prefabs.GardenRewardsPopUp);
            for (int i = 0; i <= (int)TP_ITEM_TYPE.PLACE_SETTINGS; i++)
            {
                TP_ITEM_TYPE type = (TP_ITEM_TYPE)i;
                Player.RegisterPrefab("Prefabs/MiniGames/ashlynn/Content_" + type.ToString().ToLower(), () => Prefabs.TeaPartyTray(type));
            }
        }
    }
}
