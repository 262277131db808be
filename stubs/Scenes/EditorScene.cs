// Stand-in for the Unity editor's scene files: placeholder of the hidden-object level editor (a desktop
// tool scene outside the build list, started by name: LevelEditor). Its prefabs are in Prefabs.cs.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    static class EditorScene
    {
        public const string Name = "LevelEditor";

        public static void LevelEditor()
        {
            Build.Camera();
            GameObject canvas = Build.Canvas();
            EditorMain editor = canvas.AddComponent<EditorMain>();
            Build.Image("Scene_BG", canvas);
            editor.SpritePanel = Build.Node("SpritePanel", canvas).transform;
            editor.SpritePanel.localPosition = new Vector3(-850, 0, 0);

            GameObject top = Build.Node("Top_Panel", canvas);
            Build.Text("Text", Build.Node("InteractableCount", top), "0");
            Build.Button("Button_Import", top, editor, "LoadData");
            Button export = Build.Button("Button_Export", top, null, null);

            GameObject right = Build.Node("Right_Panel", canvas);
            right.transform.localPosition = new Vector3(850, 0, 0);
            Build.Text("txt_Name", Build.Node("Name", right));
            Build.Text("txt_Id", Build.Node("ID", right));
            Input(right, "Location", "LocInputX", editor, "OnLocChange");
            Input(right, "Location", "LocInputY", editor, "OnLocChange");
            Input(right, "Rotation", "RotInputZ", editor, "OnRotChange");
            Input(right, "Scale", "ScaleInputX", editor, "OnScaleChange");
            Input(right, "Scale", "ScaleInputY", editor, "OnScaleChange");
            Toggle(right, "Lock", editor, null, false);
            Toggle(right, "Interactable", editor, "OnInteractableChange", false);
            Toggle(right, "Mask", editor, "OnMaskChange", false);
            Build.Image("SelectedImage", right);
            Build.Button("Button_BringToFront", right, editor, "OnClickBringToFront");
            Build.Button("Button_Delete", right, editor, "OnClickDelete");
            Build.Button("Button_ClearInteractables", right, editor, "ClearInteractables");

            editor.InputPanel = Build.Image("InputPanel", canvas).gameObject;
            Build.Node("InputField", editor.InputPanel).AddComponent<InputField>();
            Build.Button("Button_OK", editor.InputPanel, editor, "SetRootFolder");
            Build.Button("Button_Close", editor.InputPanel, editor, "HideInputPanel");
            editor.InputPanel.SetActive(false);

            GameObject exportPanel = Build.Image("ExportPanel", canvas, null, false).gameObject;
            editor.ExportPanel = exportPanel.transform;
            // Unity adds persistent listeners only in the editor, through UnityEventTools with a
            // delegate, and uses AddBoolPersistentListener for a bool argument; here the target,
            // method name and argument are given directly.
            export.onClick.AddPersistentListener(exportPanel, "SetActive", true);
            Build.Node("InputField", exportPanel).AddComponent<InputField>();
            foreach (string type in new[] { "Story", "Easy", "Medium", "Hard" })
                Toggle(exportPanel, type, editor, "On" + type + "ToggleChange", type == "Story");
            Build.Button("Button_Export", exportPanel, editor, "OnClickExport");
            Build.Button("Button_Close", exportPanel, editor, "HideExportPanel");

            GameObject confirmation = Build.Image("ConfirmationPanel", canvas, null, false).gameObject;
            editor.ConfirmationPanel = confirmation.transform;
            Build.Text("Text", confirmation, "Exported");
            Build.Button("Button_OK", confirmation, editor, "ConfirmationClose");
        }

        /// <summary>An input field whose changes call the editor's handler, as wired in the inspector.</summary>
        static void Input(GameObject panel, string group, string name, EditorMain editor, string handler)
        {
            Transform parent = panel.transform.Find(group) ?? Build.Node(group, panel).transform;
            Build.Node(name, parent.gameObject).AddComponent<InputField>().onValueChanged.AddPersistentListener(editor, handler);
        }

        static void Toggle(GameObject panel, string name, EditorMain editor, string handler, bool on)
        {
            Toggle toggle = Build.Image(name, panel).gameObject.AddComponent<Toggle>();
            toggle.isOn = on;
            if (handler != null) toggle.onValueChanged.AddPersistentListener(editor, handler);
        }
    }
}
