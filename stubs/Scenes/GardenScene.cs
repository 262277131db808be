// Stand-in for the Unity editor's scene files: the daily garden of the Hub scene (DailyActivityManager on
// the root Canvas, its board, tools and panels in the hub's part 9). Its prefabs are in Prefabs.cs.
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
            // Unity's Animator has no AddClip or defaultClip; there its clips come from the
            // AnimatorController asset assigned to it.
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
    }
}
