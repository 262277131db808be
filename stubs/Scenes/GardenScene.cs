// Stand-in for the Unity editor's scene and prefab files: the daily garden of the Hub scene
// (DailyActivityManager on the root Canvas, its board, tools and panels in the hub's part 9) and the
// prefabs under Prefabs/DailyActivities/, whose placeholder clips ("play", "idle") carry the animation
// events that move the garden on.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    static class GardenScene
    {
        public static void Garden(GameObject canvas, GameObject content, GameObject popUpCanvas)
        {
            DailyActivityManager garden = canvas.AddComponent<DailyActivityManager>();
            GameObject part = content.transform.Find("9").gameObject;
            garden.GardenParentObject = Build.Node("Garden", part).transform;
            garden.gardenVine = Build.Image("Vine", part, null, false).gameObject;
            Build.Button("Button_Close", garden.gardenVine, garden, "OnClickGardenClose");
            garden.seedBoard = Build.Image("SeedBoard", part).gameObject;
            Build.Image("sign", garden.seedBoard);
            garden.seedPacket = Build.Button("SeedPacket", part, garden, "OnTapGesture", false).gameObject;
            Build.Image("sign", Build.Image("Image_Seed", garden.seedPacket).gameObject);
            garden.waterCan = Build.Button("WaterCan", part, garden, "OnTapGesture", false).gameObject;
            garden.bugs = Build.Node("Bugs", part);
            Build.Image("1", garden.bugs, null, false);
            Build.Image("2", garden.bugs, null, false);
            garden.bowl = Build.Image("Bowl", part).gameObject;
            garden.bowl.transform.localPosition = new Vector3(300, -300, 0);
            Animator pulse = garden.bowl.AddComponent<Animator>();
            pulse.AddClip("Pulse", 1f);
            pulse.defaultClip = "Pulse";
            pulse.enabled = false;
            garden.bowl.AddComponent<Trash>();

            Button board = Build.Button("GardenBoard", part, garden, "OnClickMyGarden");
            garden.button_GardenBoard = board;
            garden.gardenName = Build.Text("Text_Name", board.gameObject);
            Build.Text("Text_Calender", board.gameObject);
            garden.editButton = Build.Button("Button_Edit", board.gameObject, garden, "OnClickEditName").gameObject;
            garden.tutorialGardenName = Build.Text("Text_Name", Build.Button("TutorialBoard", part, garden, "OnClickTutorialNameBoard", false).gameObject);

            garden.popUpCanvas = popUpCanvas;
            garden.PopUpCanvas = popUpCanvas;
            garden.TutorialInfopoup = Build.Node("TutorialInfo", canvas, false);
            Build.Text("info", Build.Image("aleart", garden.TutorialInfopoup).gameObject);
            garden.tutorialPanel = Build.Node("GardenTutorial", canvas, false);
            Build.Text("Text_Description", Build.Image("Small", garden.tutorialPanel).gameObject);
            Build.Text("Text_Description", Build.Button("Big", garden.tutorialPanel, garden, "OnClickTutorialStep").gameObject, "Welcome to your garden!");
            Build.Image("popup", garden.tutorialPanel);
            GameObject names = Build.Image("NamePanel", garden.tutorialPanel).gameObject;
            Build.Node("InputField_Name", names).AddComponent<InputField>();
            Build.Button("Button_OK", names, garden, "OnClickNamePanelYes");
        }

        /// <summary>A prefab of the garden: an Animator whose "play" clip ends in the given event, an "idle" clip, and its handler.</summary>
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

        /// <summary>Registers the Prefabs/DailyActivities/ placeholders and the garden's rewards pop-up.</summary>
        public static void RegisterPrefabs()
        {
            const string Path = "Prefabs/DailyActivities/";
            foreach (int stage in new[] { 1, 2, 3, 4, 5, 7, 9, 11, 13, 14 })
            {
                int s = stage;
                Player.RegisterPrefab(Path + "Activities/" + s, () =>
                {
                    GameObject act = Animated(s.ToString(), "OnActivityAnimationEnd");
                    if (s == 2) Build.Image("Image", Build.Node("Seed_P", act));
                    return act;
                });
            }
            foreach (string vegetable in new[] { "Carrot", "Tomato", "Pumpkin" })
            {
                string v = vegetable;
                foreach (int stage in new[] { 3, 5, 7, 9, 11, 13, 14 })
                {
                    int s = stage;
                    Player.RegisterPrefab(Path + "Result/" + v + "/" + s, () => Animated(v + s, "OnResultAnimationEnd"));
                }
                Player.RegisterPrefab(Path + "Other/" + v + "/14", () => Animated("Harvest", null));
            }
            // The pests: dragged into the bowl, their stage ends as their activity would.
            foreach (int pest in new[] { 5, 9, 11 })
            {
                int p = pest;
                Player.RegisterPrefab(Path + "Other/" + p, () =>
                {
                    GameObject bug = Animated("Pest" + p, null);
                    DragDrop drag = bug.AddComponent<DragDrop>();
                    drag.m_event = new UnityEngine.Events.UnityEvent();
                    drag.m_event.AddPersistentListener(bug.GetComponent<DailyActivityAnimationHandler>(), "OnActivityAnimationEnd");
                    return bug;
                });
            }
            Player.RegisterPrefab(Path + "Other/7", () => Animated("Bunny", "OnResultAnimationEnd"));
            Player.RegisterPrefab(Path + "SwipeTutorial", () =>
            {
                GameObject hand = Animated("SwipeTutorial", null);
                Animator animator = hand.GetComponent<Animator>();
                animator.AddClip("swipe", 2f, new AnimationEvent("OnTutorialAnimationEnd", 1.9f));
                animator.defaultClip = "swipe";
                animator.enabled = true;
                return hand;
            });
            Player.RegisterPrefab(Path + "Effects/PlantGrow", () => Prefabs.Effect("PlantGrow"));
            Player.RegisterPrefab(Path + "Effects/Great Job", () => Prefabs.Effect("Great Job"));
            Player.RegisterPrefab("Prefabs/Common/RewardsPopup", () =>
            {
                GameObject popUp = Build.Image("RewardsPopup", null).gameObject;
                Build.Button("close", popUp, null, null);
                Build.Text("Acorns", popUp);
                Build.Text("Text_day", Build.Image("Image_Calender", Build.Image("Image_Board", Build.Image("Trophy_Easy", Build.Image("BG", popUp).gameObject).gameObject).gameObject).gameObject);
                return popUp;
            });
        }
    }
}
