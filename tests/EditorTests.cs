/*
 * Runs the level editor scene against a throwaway HOME folder. The constructor makes a unique temp
 * folder, points HOME at it and writes three white PNGs into the level's import folder. Dispose
 * restores HOME and deletes that folder, and since xUnit builds a new instance per test, each test
 * gets its own folder. Import starts the editor and, on a fresh start, enters level 1, while Place
 * taps a menu picture by sprite name and Placed lists the items on the background. Tests then edit
 * through the right panel, export to the Desktop export folder and read back the JSON and the
 * copied pictures.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The hidden-object level editor: import, place and edit, export, re-import; HOME is a folder of the test's.</summary>
    public class EditorTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each test's folder apart from any other run.
        /// </summary>
        readonly string home = Path.Combine(Path.GetTempPath(), "editor-home-" + Guid.NewGuid());
        /// <summary>
        /// The previous HOME is kept so Dispose can restore it.
        /// </summary>
        readonly string was = Environment.GetEnvironmentVariable("HOME");
        readonly string import, export;

        public EditorTests()
        {
            import = Path.Combine(home, "Desktop", "HOG_Levels_Import", "Level_1");
            export = Path.Combine(home, "Desktop", "HOG_Levels_Export", "Level_1");
            Directory.CreateDirectory(import);
            // HOME is set before any test starts the editor.
            Environment.SetEnvironmentVariable("HOME", home);
            // scene_bg becomes the background; apple and pear become the menu pictures.
            Picture("scene_bg", 64, 48);
            Picture("apple", 8, 8);
            Picture("pear", 6, 6);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", was);
            Directory.Delete(home, true);
        }

        void Picture(string name, int width, int height)
        {
            Texture2D texture = new Texture2D(width, height);
            // SetPixels needs width × height colours, for example 64 × 48 = 3072 for the
            // background.
            texture.SetPixels(Enumerable.Repeat(Color.white, width * height).ToArray());
            File.WriteAllBytes(Path.Combine(import, name + ".png"), texture.EncodeToPNG());
        }

        static InputField Input(string name) { return Game.Find("Canvas/Right_Panel/" + name).GetComponent<InputField>(); }

        static GameObject[] Placed() { return Game.Find("Canvas/Scene_BG").transform.Cast<Transform>().Select(t => t.gameObject).ToArray(); }

        static void Import(bool keepData = false)
        {
            // With kept data the editor reopens on the remembered folder, so nothing is typed.
            Game.Start("LevelEditor", keepData);
            Game.Wait(0.1f);
            if (!keepData)
            {
                Commands.Type("Canvas/InputPanel/InputField", "1");
                Commands.Click("Canvas/InputPanel/Button_OK");
            }
            Game.Wait(0.5f);
        }

        /// <summary>The menu picture of the named file, tapped to place it.</summary>
        static void Place(string file)
        {
            // First throws if no menu picture has that sprite name.
            Commands.Click(Game.Find("Canvas/SpritePanel").transform.Cast<Transform>().First(t => t.GetComponent<Image>().sprite.name == file).gameObject);
        }

        [Fact]
        public void ImportLoadsTheLevelsPicturesAndTheBackgroundAndIsRememberedAtTheNextStart()
        {
            Import();
            Assert.Equal("scene_bg.png", Game.Find("Canvas/Scene_BG").GetComponent<Image>().sprite.name);
            Assert.Equal(new[] { "apple.png", "pear.png" }, Game.Find("Canvas/SpritePanel").transform.Cast<Transform>().Select(t => t.GetComponent<Image>().sprite.name).OrderBy(n => n));
            Assert.False(Game.Active("Canvas/InputPanel"));
            // Typed input reaches the second of the same-named menu pictures.
            Assert.Contains("Canvas/SpritePanel/Image(Clone)[2]  sprite=", Commands.Show("Canvas/SpritePanel"));
            Commands.Execute("click Canvas/SpritePanel/Image(Clone)[2]");
            // The [2] path reaches child index 1, and clicking it shows that picture's name in the
            // right panel.
            Assert.Equal(Game.Find("Canvas/SpritePanel").transform.GetChild(1).GetComponent<Image>().sprite.name, Game.Text("Canvas/Right_Panel/Name/txt_Name"));

            // Restarting with kept data shows the same two pictures and fills the import folder
            // into the input.
            Import(keepData: true);
            Assert.Equal(2, Game.Find("Canvas/SpritePanel").transform.childCount);
            Assert.Equal(import, Game.Find("Canvas/InputPanel/InputField").GetComponent<InputField>().text);
        }

        [Fact]
        public void PlacedItemsAreSelectedEditedCountedBroughtToFrontDraggedAndDeleted()
        {
            Import();
            Place("apple.png");
            Place("pear.png");
            GameObject apple = Placed()[0], pear = Placed()[1];
            Assert.Equal("pear.png", Game.Text("Canvas/Right_Panel/Name/txt_Name"));
            Commands.Click(apple);
            Assert.Equal("apple.png", Game.Text("Canvas/Right_Panel/Name/txt_Name"));
            // Setting the text alone is enough: the item moves, turns and scales without any
            // confirm.
            Input("Location/LocInputX").text = "120";
            Input("Location/LocInputY").text = "-40";
            Input("Rotation/RotInputZ").text = "30";
            Input("Scale/ScaleInputX").text = "2";
            Assert.Equal(new Vector2(120, -40), (Vector2)((RectTransform)apple.transform).anchoredPosition);
            Assert.Equal(30f, apple.transform.localEulerAngles.z, 2);
            Assert.Equal(2f, apple.transform.localScale.x);
            // Selected again, the item shows what was typed for it.
            Commands.Click(pear);
            Commands.Click(apple);
            Assert.Equal(("120", "30", "2"), (Input("Location/LocInputX").text, Input("Rotation/RotInputZ").text, Input("Scale/ScaleInputX").text));
            Assert.Equal(30f, apple.transform.localEulerAngles.z, 2);
            // Marking the item interactable raises the count to 1. Bring-to-front makes apple the
            // last child, drawn on top.
            Commands.Click("Canvas/Right_Panel/Interactable");
            Assert.Equal("1", Game.Text("Canvas/Top_Panel/InteractableCount/Text"));
            Commands.Click("Canvas/Right_Panel/Button_BringToFront");
            Assert.Equal(apple, Placed().Last());

            // Dropping pear on the delete button only selects and moves it. The delete needs a
            // click, after which apple is selected.
            Commands.Drag(pear, Game.Find("Canvas/Right_Panel/Button_Delete"));
            Assert.Equal("pear.png", Game.Text("Canvas/Right_Panel/Name/txt_Name"));
            Assert.NotEqual("0", Input("Location/LocInputX").text);
            Commands.Click("Canvas/Right_Panel/Button_Delete");
            Game.Wait(0.1f);
            Assert.Single(Placed());
            Assert.Equal("apple.png", Game.Text("Canvas/Right_Panel/Name/txt_Name"));
        }

        [Fact]
        public void ExportWritesTheLevelOfTheChosenTypeCopiesItsPicturesAndConfirms()
        {
            Import();
            Place("apple.png");
            Commands.Click("Canvas/Right_Panel/Interactable");
            Commands.Click("Canvas/Top_Panel/Button_Export");
            // Medium is the type that names the file HOG_Medium_1.JSON.
            Commands.Click("Canvas/ExportPanel/Medium");
            Commands.Click("Canvas/ExportPanel/Button_Export");
            Assert.True(Game.Active("Canvas/ConfirmationPanel"));
            Assert.False(Game.Active("Canvas/ExportPanel"));
            string json = File.ReadAllText(Path.Combine(export, "HOG_Medium_1.JSON"));
            Assert.Contains("\"SceneName\":\"Level_1\",\"ObjectCount\":1,\"SceneBg\":\"scene_bg\"", json);
            Assert.Contains("\"Sprite\":\"apple\"", json);
            Assert.Contains("\"isInteractable\":true", json);
            // Export copies the used picture and the background beside the JSON.
            Assert.True(File.Exists(Path.Combine(export, "apple.png")) && File.Exists(Path.Combine(export, "scene_bg.png")));
            Commands.Click("Canvas/ConfirmationPanel/Button_OK");
            Assert.False(Game.Active("Canvas/ConfirmationPanel"));
        }

        [Fact]
        public void AnExportedLevelInTheImportFolderComesBackWithItsItems()
        {
            // An Export/MetaData.Json inside the import folder is loaded back as placed items in
            // file order, with the last item selected.
            Directory.CreateDirectory(Path.Combine(import, "Export"));
            File.WriteAllText(Path.Combine(import, "Export", "MetaData.Json"),
                "{\"SceneName\":\"Level_1\",\"ObjectCount\":2,\"SceneBg\":\"scene_bg\",\"HiddenItems\":[" +
                "{\"ID\":7,\"Sprite\":\"pear\",\"Location\":{\"x\":50,\"y\":60,\"z\":0},\"Rotation\":{\"x\":0,\"y\":0,\"z\":30},\"Scale\":{\"x\":2,\"y\":2,\"z\":1},\"isInteractable\":true,\"isMask\":true}," +
                "{\"ID\":8,\"Sprite\":\"apple\",\"Location\":{\"x\":-10,\"y\":0,\"z\":0},\"Rotation\":{\"x\":0,\"y\":0,\"z\":30},\"Scale\":{\"x\":2,\"y\":2,\"z\":1},\"isInteractable\":false,\"isMask\":false}]," +
                "\"isCompleted\":false,\"isLocked\":false,\"BestTime\":\"00 : 00\"}");
            Import();
            Assert.Equal(new[] { "pear.png", "apple.png" }, Placed().Select(p => p.GetComponent<Image>().sprite.name));
            Assert.Equal(new Vector2(50, 60), (Vector2)((RectTransform)Placed()[0].transform).anchoredPosition);
            Assert.Equal(("apple.png", "8"), (Game.Text("Canvas/Right_Panel/Name/txt_Name"), Game.Text("Canvas/Right_Panel/ID/txt_Id")));
            // Each item keeps its rotation, scale and flags, and exports them again.
            Assert.All(Placed(), p => Assert.Equal((30f, 2f), ((float)Math.Round(p.transform.localEulerAngles.z, 2), p.transform.localScale.x)));
            // Exporting again keeps pear's flags and apple's location.
            Commands.Click("Canvas/Top_Panel/Button_Export");
            Commands.Click("Canvas/ExportPanel/Medium");
            Commands.Click("Canvas/ExportPanel/Button_Export");
            string json = File.ReadAllText(Path.Combine(export, "HOG_Medium_1.JSON"));
            Assert.Contains("\"Rotation\":{\"x\":0,\"y\":0,\"z\":30},\"Scale\":{\"x\":2,\"y\":2,\"z\":1},\"isInteractable\":true,\"isMask\":true}", json);
            Assert.Contains("\"Location\":{\"x\":-10,\"y\":0,\"z\":0},\"Rotation\":{\"x\":0,\"y\":0,\"z\":30},\"Scale\":{\"x\":2,\"y\":2,\"z\":1}", json);
        }
    }
}
