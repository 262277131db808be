/*
 * Drives the hub's hidden-object minigame: the splash and store, the story pages between levels,
 * finding items, hints, the Easy, Medium and Hard tiers, the timer, the pause menu and the
 * tutorials. Open starts at the hub, with the game's product reported owned or not, and taps the
 * game's hotspot. OpenAfterTheStory edits the saved minigame info and the tutorial keys, then
 * reopens with the data kept, so a test can go straight to the level map. ReadStory and FindAll
 * click until their target is gone. FindAll takes the name of the first tray child as the scene
 * object to tap. Tests check the UI text, the JSON files under the persistent folder, PlayerPrefs
 * and the acorn totals.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Camille's hidden-object game: splash, story, levels and hints, challenge tiers, pause, tutorials.</summary>
    public class HiddenObjectTests
    {
        /// <summary>
        /// Game1 is the product id passed to Game.Hub as owned, so billing reports the game bought.
        /// Story is the path of the cloned story-page prefab under the game panel.
        /// </summary>
        const string Game1 = "com.galvivan.welliewishers.game1", Hog = "Canvas/camille/", GamePanel = Hog + "Panel_Game/", Story = GamePanel + "StoryItem_New(Clone)";

        /// <summary>
        /// The path is relative to the persistent folder; it throws if the game has not written the
        /// file.
        /// </summary>
        static string Saved(string file) { return File.ReadAllText(Path.Combine(Game.Persistent, file)); }

        /// <summary>The game opened from its hub hotspot, bought unless asked otherwise.</summary>
        static void Open(bool bought = true, bool keepData = false)
        {
            // When bought is false no product is owned, so the splash offers the store instead of
            // the game.
            if (bought) Game.Hub(keepData, Game1);
            else Game.Hub(keepData);
            Commands.Click("Canvas/Layer2/Content/8/HotspotHiddenObject");
            Game.Wait(1.5f);
        }

        /// <summary>The game opened after the story was finished and its tutorials seen.</summary>
        static void OpenAfterTheStory()
        {
            Open();
            string info = Path.Combine(Game.Persistent, "MiniGame", "CharactersMiniGameInfo.JSON");
            // The first Open has already written this file. The replace only matches the spaced
            // form "StoryCompleted": false; any other text is written back unchanged and the story
            // is not skipped.
            File.WriteAllText(info, Saved("MiniGame/CharactersMiniGameInfo.JSON").Replace("\"StoryCompleted\": false", "\"StoryCompleted\": true"));
            PlayerPrefs.SetInt("hogTutorialKey", 1);
            // Setting both tutorial keys to 1 means neither the first-level tutorial nor the story
            // tutorial runs on the reopened game.
            PlayerPrefs.SetInt("storyTotorialKey", 1);
            // keepData keeps the edited file and PlayerPrefs, so the story is already marked
            // completed when the game reopens.
            Open(keepData: true);
            Commands.Click(Hog + "HUD/Button_Play");
        }

        /// <summary>Turns the story pages until the level opens.</summary>
        static void ReadStory()
        {
            // Each page gets 1.5 seconds to show before it is tapped. The loop ends once no story
            // page exists, which is when the level has opened; a page that never goes away keeps
            // the loop running.
            while (Game.Exists(Story))
            {
                Game.Wait(1.5f);
                Commands.Click(Story);
            }
            // A short wait lets the opened level finish setting up.
            Game.Wait(0.1f);
        }

        /// <summary>
        /// The tray holds one child for each item still to find, and each child's name is also the
        /// name of the matching object under BgScroll/Bg.
        /// </summary>
        static Transform Tray(int level) { return Game.Find(GamePanel + "Level" + level + "/TrayScroll/Content").transform; }

        /// <summary>Finds every listed item of the level, as a player taps them in the scene.</summary>
        static void FindAll(int level)
        {
            // Stops when the tray is empty or the level panel has gone, since finishing or timing
            // out removes the level. Each pass taps the first remaining item and waits 0.8
            // seconds.
            while (Game.Exists(GamePanel + "Level" + level) && Tray(level).childCount > 0)
            {
                Commands.Click(GamePanel + "Level" + level + "/BgScroll/Bg/" + Tray(level).GetChild(0).name);
                Game.Wait(0.8f);
            }
        }

        /// <summary>Level 1's first run: its directional tutorial, answered as it asks, while the items are found.</summary>
        static void FirstLevel()
        {
            // The mask tap answers "Ready to play?", the first item answers "Find the hidden
            // objects.", and the hint with its 8-second wait ends the tutorial. FindAll then
            // collects the rest.
            Commands.Click(GamePanel + "MaskBg(Clone)");
            Commands.Click(GamePanel + "Level1/BgScroll/Bg/1");
            Game.Wait(0.8f);
            Commands.Click(GamePanel + "Level1/Hint");
            Game.Wait(8);
            FindAll(1);
        }

        [Fact]
        public void UnpaidTheSplashGoesToTheStoreAndPaidItOpensTheMapAndTheStory()
        {
            Open(bought: false);
            Commands.Click(Hog + "HUD/Button_Store");
            Game.Wait(1);
            Assert.Equal("Store", Player.ActiveScene);
            Assert.True(Game.Find("Canvas/Packs/Pack_HiddenObject").GetComponent<Animator>().enabled);

            Open();
            Commands.Click(Hog + "HUD/Button_Play");
            Assert.True(Game.Active(Hog + "Panel_Level"));
            Assert.Equal("Level1", Game.Text(Hog + "Panel_Level/Content/Image/1/Text"));
            Assert.Equal("Story page of level 1.", Game.Text(Story + "/Image_BG/Text_Description"));
        }

        [Fact]
        public void TheStoryTurnsItsPagesOpensEachLevelAndEndsWithItsRewardsAndTutorial()
        {
            Open();
            Commands.Click(Hog + "HUD/Button_Play");
            // One tap turns to the second page of level 1's story.
            Commands.Click(Story);
            Assert.Equal("Story page of level 1, part 2.", Game.Text(Story + "/Image_BG/Text_Description"));
            // The shared handler keeps the story it loaded.
            Assert.Equal(0, StoryHandler.sharedInstance.storyURLInfo.CompletedLevelNumber);
            ReadStory();
            Assert.True(Game.Exists(GamePanel + "Level1"));
            FirstLevel();
            // Finishing level 1 saves CompletedLevelNumber as 1 and records the level as Story.
            Assert.Contains("\"CompletedLevelNumber\":1", Saved("Story/HOG_Story.JSON"));
            Assert.Contains("\"CompletedLevel\":\"Story\"", Saved("HiddenObjectGame/HOG_URL.JSON"));
            // Levels 2 to 6 each begin with story pages. After level 6 a single closing page
            // remains, and tapping it completes the story.
            for (int level = 2; level <= 6; level++)
            {
                ReadStory();
                FindAll(level);
            }
            Game.Wait(1.5f);
            Commands.Click(Story);
            Assert.Contains("\"StoryCompleted\":true", Saved("MiniGame/CharactersMiniGameInfo.JSON"));
            // The story's ending pays 50 acorns, after which the total reads 350.
            Assert.Equal("50", Game.Text("Canvas/Panel_PopUp/Acorns"));
            Commands.Click("Canvas/Panel_PopUp/BG/Button_Map");
            Game.Wait(1.5f);
            Assert.Equal("Ready to play again? ", Game.Text("Canvas/Popup_Tutorial(Clone)/PopUpPanel/PopUp/Text"));
            // Three taps on the close button step through the tutorial pop-ups and set the story
            // tutorial key.
            for (int i = 0; i < 3; i++) Commands.Click("Canvas/Popup_Tutorial(Clone)/PopUpPanel/Button_Close");
            Assert.Equal(1, PlayerPrefs.GetInt("storyTotorialKey"));
            Assert.Equal(350, GameEconomyManager.availableAcorns);

            // ReplayStory starts again at page 1 and saves StoryCompleted as false.
            Commands.Click(Hog + "HUD/ReplayStory");
            Assert.Equal("Story page of level 1.", Game.Text(Story + "/Image_BG/Text_Description"));
            Assert.Contains("\"StoryCompleted\":false", Saved("MiniGame/CharactersMiniGameInfo.JSON"));
        }

        [Fact]
        public void TappedItemsLeaveTheTrayAndHintsAreCountedOnlyInMediumAndHard()
        {
            OpenAfterTheStory();
            Commands.Click(Hog + "Panel_Level/Content/Image/1");
            Game.Wait(1.5f);
            Commands.Click(Hog + "Panel_Challenge/Easy");
            Game.Wait(0.1f);
            // Easy shows no hint counter.
            Assert.False(Game.Active(GamePanel + "Level1/Hint/HintCount"));
            Commands.Click(GamePanel + "Level1/BgScroll/Bg/2");
            Game.Wait(0.8f);
            // Tapping item 2 removes only that item from the tray, leaving 1 and 3 in their order.
            Assert.Equal(new[] { "1", "3" }, Tray(1).Cast<Transform>().Select(t => t.name));
            FindAll(1);
            // An Easy level pays 10 acorns.
            Assert.Equal("10", Game.Text("Canvas/Panel_PopUp/Acorns"));
            Commands.Click("Canvas/Panel_PopUp/BG/Button_Map");

            Commands.Click(Hog + "Panel_Level/Content/Image/1");
            Game.Wait(1.5f);
            Commands.Click(Hog + "Panel_Challenge/Medium");
            Game.Wait(0.1f);
            // Medium starts with 5 hints. Using all five disables the hint button.
            Assert.Equal("5", Game.Text(GamePanel + "Level1/Hint/HintCount/Text"));
            for (int i = 0; i < 5; i++)
            {
                Commands.Click(GamePanel + "Level1/Hint");
                Game.Wait(0.6f);
            }
            Assert.False(Game.Find(GamePanel + "Level1/Hint").GetComponent<Button>().interactable);
        }

        [Fact]
        public void TiersUnlockInTurnTheTimerEndsALevelAndRewardsAreSaved()
        {
            OpenAfterTheStory();
            Commands.Click(Hog + "Panel_Level/Content/Image/1");
            Game.Wait(1.5f);
            // Medium stays locked until Easy has been completed on that level.
            Assert.False(Game.Find(Hog + "Panel_Challenge/Medium").GetComponent<Button>().enabled);
            Commands.Click(Hog + "Panel_Challenge/Easy");
            Game.Wait(0.1f);
            FindAll(1);
            Commands.Click("Canvas/Panel_PopUp/BG/Button_Map");
            Assert.Contains("\"CompletedLevel\":\"Easy\"", Saved("HiddenObjectGame/HOG_URL.JSON"));
            Game.Wait(1);
            // The 310 acorns are saved in PlayerPrefs under Acorns once the map is shown.
            Assert.Equal(310, PlayerPrefs.GetInt("Acorns"));

            Commands.Click(Hog + "Panel_Level/Content/Image/1");
            Game.Wait(1.5f);
            Assert.True(Game.Find(Hog + "Panel_Challenge/Medium").GetComponent<Button>().enabled);
            Assert.False(Game.Find(Hog + "Panel_Challenge/Hard").GetComponent<Button>().enabled);
            Commands.Click(Hog + "Panel_Challenge/Medium");
            Game.Wait(0.1f);
            // Medium's timer starts at 04 : 00, which is 240 seconds, so waiting 241 seconds runs
            // past it by one second.
            Assert.Equal("04 : 00", Game.Text(GamePanel + "Timer(Clone)/Text"));
            Game.Wait(241);
            Assert.Equal("Sorry! Time over. Please try again later.", Game.Text("Canvas/Panel_PopUp/Bg/Text_Description"));
            Commands.Click("Canvas/Panel_PopUp/Bg/Button_Ok");
            Assert.True(Game.Active(Hog + "Panel_Level"));
        }

        [Fact]
        public void PauseResumesRestartsGoesToTheMapOrHomeAndTheVideoPlays()
        {
            OpenAfterTheStory();
            // Game.Log captures the console, where the video button prints its play call with the
            // video's path in the persistent folder.
            Assert.Contains("AndroidNative.PlayVideo: " + Game.Persistent + "/Videos/HOG.mp4", Game.Log(() => Commands.Click(Hog + "HUD/Button_Video")));
            Commands.Click(Hog + "Panel_Level/Content/Image/3");
            Game.Wait(1.5f);
            Commands.Click(Hog + "Panel_Challenge/Easy");
            Game.Wait(0.1f);
            Commands.Click(GamePanel + "Level3/BgScroll/Bg/1");
            Game.Wait(0.8f);
            Commands.Key("Escape");
            Assert.True(Game.Active(Hog + "Panel_Pause"));
            // Level 3 has three items and one has been found, so the pause panel reports 2 left.
            Assert.Equal("2 Items need to collect", Game.Text(Hog + "Panel_Pause/Items"));
            Commands.Click(Hog + "Panel_Pause/Resume");
            Assert.True(Game.Active(GamePanel + "Level3"));

            Commands.Click(GamePanel + "Level3/Pause");
            Commands.Click(Hog + "Panel_Pause/Restart");
            Assert.Equal("Are you sure you want to lose your progress and restart the level?", Game.Text("Canvas/Panel_PopUp/Bg/Text_Description"));
            Commands.Click("Canvas/Panel_PopUp/Bg/Button_Yes");
            Game.Wait(0.1f);
            // Restart puts all three items back in the tray.
            Assert.Equal(3, Tray(3).childCount);

            Commands.Click(GamePanel + "Level3/Pause");
            // MainMenu removes the level and goes back to the level panel.
            Commands.Click(Hog + "Panel_Pause/MainMenu");
            Game.Wait(0.1f);
            Assert.True(Game.Active(Hog + "Panel_Level"));
            Assert.False(Game.Exists(GamePanel + "Level3"));
            // Escape on the level panel asks whether to return to the hub.
            Commands.Key("Escape");
            Assert.Equal("Do you want to go back to garden home?", Game.Text("Canvas/Panel_PopUp/Bg/Text_Description"));
            Commands.Click("Canvas/Panel_PopUp/Bg/Button_Yes");
            Game.Wait(1);
            Assert.Equal("Hub", Player.ActiveScene);
        }

        [Fact]
        public void TheFirstLevelRunsTheDirectionalTutorialOnceUntilTheHubResetsIt()
        {
            Open();
            Commands.Click(Hog + "HUD/Button_Play");
            ReadStory();
            // On a first run the tutorial overlay waits on "Ready to play?", and each expected
            // action moves it on to its next message.
            Assert.Equal("Ready to play?", Game.Text("Overlay(Clone)/PopUpPanel/PopUp/Text"));
            Commands.Click(GamePanel + "MaskBg(Clone)");
            Assert.Equal("Find the hidden objects.", Game.Text("Overlay(Clone)/PopUpPanel/PopUp/Text"));
            Commands.Click(GamePanel + "Level1/BgScroll/Bg/1");
            Game.Wait(0.8f);
            Assert.Equal("Tap on the hint button if you need help!", Game.Text("Overlay(Clone)/PopUpPanel/PopUp/Text"));
            Commands.Click(GamePanel + "Level1/Hint");
            Game.Wait(8);
            // After the hint step the tutorial is marked as seen and its overlay removed.
            Assert.Equal(1, PlayerPrefs.GetInt("hogTutorialKey"));
            Assert.False(Game.Exists("Overlay(Clone)"));

            // Restarts with the data kept, so the Reset tutorials button sets the key back to 0
            // from the 1 saved above.
            Game.Hub(keepData: true);
            Commands.Click("PopUpCanvas/HUD/Button_Settings");
            Commands.Click("PopUpCanvas/HUD/Panel_Settings/Bg/Menu_Settings/Button_Settings");
            Commands.Click("PopUpCanvas/HUD/Panel_Settings/Bg/SubMenu_Settings/Button_ResetTutorials");
            Commands.Click("PopUpCanvas/Panel_PopUp/Bg/Button_Yes");
            Game.Wait(1.5f);
            Assert.Equal(0, PlayerPrefs.GetInt("hogTutorialKey"));
        }
    }
}
