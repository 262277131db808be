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
    }
}
