/*
 * Drives the hub's daily garden through the test host and checks its UI, PlayerPrefs and the
 * activities file in the persistent folder. Named gives each test a fresh first visit, and DayOne
 * plays the first three stages. Saved reads the activities file back. Later edits that file and
 * restarts with the data kept, so a test can jump to a later stage or an unlocked day without
 * playing or waiting through the ones before. Steps and waits must keep their order, because each
 * input waits for the previous activity to finish.
 */
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The daily garden on the hub: naming, the stages, the day lock, the harvest, and Reset game.</summary>
    public class GardenTests
    {
        /// <summary>
        /// Both are prefixes that child names are appended to, so each trailing slash is required.
        /// </summary>
        const string Part = "Canvas/Layer2/Content/9/", Names = "Canvas/GardenTutorial/NamePanel/";
        /// <summary>
        /// The same relative path is used under the persistent folder and under streaming assets,
        /// which is how the reset test compares the saved file with the shipped one.
        /// </summary>
        static readonly string Activities = Path.Combine("DailyActivities", "DailyActivities.JSON");

        /// <summary>
        /// Reads the file as the game last wrote it, so call it only after a stage has been saved;
        /// it throws if the file does not exist yet.
        /// </summary>
        static ActivityInfo Saved() { return JsonUtility.FromJson<ActivityInfo>(File.ReadAllText(Path.Combine(Game.Persistent, Activities))); }

        /// <summary>
        /// A 500-pixel leftward drag at height 800, from x 1200 to x 700; it performs both the dig
        /// and plant stages and the final harvest.
        /// </summary>
        static void Swipe() { Commands.Swipe(new Vector2(1200, 800), new Vector2(700, 800)); }

        /// <summary>A first visit's garden: the board, the welcome, the name, then the garden opens.</summary>
        static void Named(string name)
        {
            // Game.Hub wipes the persistent folder, so every caller begins at a first visit with
            // no garden name.
            Game.Hub();
            Commands.Click(Part + "GardenBoard");
            Game.Wait(1.5f);
            // Tapping the welcome panel brings up the name panel that the next two steps fill in.
            Commands.Click("Canvas/GardenTutorial/Big");
            Commands.Type(Names + "InputField_Name", name);
            Commands.Click(Names + "Button_OK");
            // The wait lets the garden finish opening before any swipe is sent.
            Game.Wait(3);
        }

        /// <summary>Day one: dig (swipe), sow (the seed packet) and plant (swipe), each activity and result playing out.</summary>
        static void DayOne()
        {
            // Each 3-second wait lets that activity and its result play out, because input given
            // during the animation would not count. After all three stages the saved
            // latestActivity is 4.
            Swipe();
            Game.Wait(3);
            Commands.Click(Part + "SeedPacket");
            Game.Wait(3);
            Swipe();
            Game.Wait(3);
        }

        /// <summary>
        /// The garden's file edited as a later start finds it, then the game started again and the garden
        /// opened; tapped runs as the board is tapped.
        /// </summary>
        static void Later(System.Action<ActivityInfo> edit, System.Action tapped = null)
        {
            // The file is rewritten from the object, so an edit only reaches the game through the
            // fields JsonUtility serializes.
            ActivityInfo info = Saved();
            edit(info);
            File.WriteAllText(Path.Combine(Game.Persistent, Activities), JsonUtility.ToJson(info));
            // keepData stops the folder from being wiped, so the restarted game loads the edited
            // file as a later launch would.
            Game.Hub(keepData: true);
            Commands.Click(Part + "GardenBoard");
            // Runs straight after the board tap and before any wait, so it can change the state
            // the tap has just loaded before the garden acts on it.
            tapped?.Invoke();
            Game.Wait(3);
        }

        [Fact]
        public void TheFirstVisitAsksAGardenNameIgnoresAnEmptyOneAndTheEditButtonRenames()
        {
            Game.Hub();
            // Before naming, the board shows the default "My". After naming, it shows the
            // possessive form, so "Ana" is displayed as "Ana's".
            Assert.Equal("My", Game.Text(Part + "GardenBoard/Text_Name"));
            Commands.Click(Part + "GardenBoard");
            Game.Wait(1.5f);
            Assert.True(Game.Active("Canvas/GardenTutorial/Big"));
            Commands.Click("Canvas/GardenTutorial/Big");
            Commands.Click(Names + "Button_OK");
            // OK with an empty field leaves the name panel open.
            Assert.True(Game.Active(Names + "Button_OK"));
            Commands.Type(Names + "InputField_Name", "Ana");
            Commands.Click(Names + "Button_OK");
            // The stored name has no possessive; only the board text adds "'s".
            Assert.Equal("Ana", PlayerPrefs.GetString("GardenName"));
            Game.Wait(3);
            Assert.True(DailyActivityManager.isGardenOpen);
            Commands.Click(Part + "Vine/Button_Close");
            Assert.Equal("Ana's", Game.Text(Part + "GardenBoard/Text_Name"));
            Assert.True(Game.Active("PopUpCanvas/HUD"));

            Commands.Click(Part + "GardenBoard/Button_Edit");
            // The Edit button reopens the name panel with the current name already in the field.
            Assert.Equal("Ana", Game.Find(Names + "InputField_Name").GetComponent<InputField>().text);
            Commands.Type(Names + "InputField_Name", "Bea");
            Commands.Click(Names + "Button_OK");
            Assert.Equal("Bea's", Game.Text(Part + "GardenBoard/Text_Name"));
        }

        [Fact]
        public void EachStagePlaysItsActivityAndResultAndIsSavedAndTheTipCloses()
        {
            Named("Ana");
            // The tip shows at the first stage, and the first swipe both hides it and starts the
            // digging animation act1.
            Assert.Equal("Let's get growing", Game.Text("Canvas/TutorialInfo/aleart/info"));
            Swipe();
            Assert.False(Game.Active("Canvas/TutorialInfo"));
            Assert.True(Game.Exists(Part + "Garden/act1"));
            Game.Wait(3);
            Assert.Equal(2, Saved().latestActivity);
            Assert.True(Game.Active(Part + "SeedPacket"));
            Commands.Click(Part + "SeedPacket");
            Game.Wait(3);
            // DailyActivities is zero-based, so index 1 is the second stage, the sowing.
            Assert.True(Saved().DailyActivities[1].activityCompleted);

            // Escape closes the garden and gives back the HUD and the hub's scrolling.
            Commands.Key("Escape");
            Assert.False(DailyActivityManager.isGardenOpen);
            Assert.False(Game.Exists("PopUpCanvas/Panel_PopUp"));
            Assert.True(Game.Active("PopUpCanvas/HUD"));
            Assert.True(Game.Find("Canvas/Layer2").GetComponent<ScrollRect>().enabled);
        }

        [Fact]
        public void TheNextDayIsLockedWithItsRewardAndOpensOnceItsTimeHasCome()
        {
            Named("Ana");
            DayOne();
            ActivityInfo info = Saved();
            Assert.Equal(4, info.latestActivity);
            double now = Utility.sharedInstance.GetTimeStampFromDate(System.DateTime.UtcNow);
            // Timestamps are in seconds, so the next day unlocks 23 to 24 hours from now, that is
            // 82800 to 86400 seconds.
            Assert.InRange(info.nextTimeStamp - now, 23 * 3600, 24 * 3600);
            Assert.Equal("1", Game.Text("PopUpCanvas/reward/BG/Trophy_Easy/Image_Board/Image_Calender/Text_day"));
            Commands.Click("PopUpCanvas/reward/close");
            // Closing the reward drops acorns on the hub, and tapping one of them brings the total
            // to 301.
            Assert.True(Game.Exists("Canvas/LayerAcorns/Content/6/AcornsDrop5(Clone)"));
            Game.Wait(1.2f);
            Commands.Click("Canvas/LayerAcorns/Content/6/AcornsDrop5(Clone)/Acorn1");
            Game.Wait(1);
            Assert.Equal(301, GameEconomyManager.availableAcorns);
            Commands.Click(Part + "GardenBoard");
            // Before nextTimeStamp has passed, tapping the board only shows the lock message.
            Assert.Equal("Come back tomorrow for more!", Game.Text("PopUpCanvas/Panel_PopUp/Bg/Text_Description"));

            // Opened as the day unlocks, with the clock put back five seconds before its play starts,
            // the garden waits for the unlock and then goes on.
            ActivityInfo current = null;
            // The file says the day is already unlocked, but the callback reads the manager's
            // private currentActivity and moves its stamp five seconds ahead, so the garden opens
            // into a wait.
            Later(i => i.nextTimeStamp = now - 1, () =>
            {
                current = (ActivityInfo)typeof(DailyActivityManager).GetField("currentActivity", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(DailyActivityManager.instance);
                current.nextTimeStamp = Utility.sharedInstance.GetTimeStampFromDate(System.DateTime.UtcNow) + 5;
            });
            Assert.True(DailyActivityManager.isGardenOpen);
            Assert.False(Game.Active(Part + "WaterCan"));
            Game.Wait(4);
            // Four seconds is less than the five the stamp was moved ahead, so putting it back in
            // the past makes the unlock happen on the next check.
            current.nextTimeStamp = now - 1;
            Assert.True(Game.Exists(Part + "Garden/Dirt"));
            Assert.True(Game.Exists(Part + "Garden/idle3"));
            Assert.True(Game.Active(Part + "WaterCan"));
            Commands.Click(Part + "WaterCan");
            Game.Wait(3);
            // Watering is the stage after day one's three, and completing it saves latestActivity
            // as 5.
            Assert.Equal(5, Saved().latestActivity);
        }

        [Fact]
        public void APestDraggedIntoTheBowlEndsItsStage()
        {
            Named("Ana");
            Later(i =>
            {
                // Marks stages 0 to 4 done and points at stage 6, the snail pest. Dragging bug6
                // into the bowl completes it and saves 7.
                for (int s = 0; s < 5; s++) i.DailyActivities[s].activityCompleted = true;
                i.latestActivity = 6;
            });
            Assert.Equal("Uh, oh! Time to move our snail friend.", Game.Text("Canvas/TutorialInfo/aleart/info"));
            Game.Wait(1.5f);
            Commands.Drag(Part + "Garden/bug6", Part + "Bowl");
            Game.Wait(1);
            Assert.False(Game.Exists(Part + "Garden/bug6"));
            Assert.Equal(7, Saved().latestActivity);
        }

        [Fact]
        public void TheLastStageHarvestsTheVegetableWithItsRewardAndTheNextOneFollows()
        {
            Named("Ana");
            Later(i =>
            {
                // Marks stages 0 to 12 done and points at 14, the harvest. Afterwards the carrot
                // is saved as completed, the day-7 reward shows, the seed becomes Tomato and
                // latestActivity starts again at 1.
                for (int s = 0; s < 13; s++) i.DailyActivities[s].activityCompleted = true;
                i.latestActivity = 14;
            });
            Swipe();
            Game.Wait(5);
            Assert.Contains("{\"vegetableName\":\"Carrot\",\"isCompleted\":true}", File.ReadAllText(Path.Combine(Game.Persistent, "DailyActivities", "Vegetable.JSON")));
            Assert.True(Game.Exists(Part + "Garden/Great Job(Clone)"));
            Assert.Equal("7", Game.Text("PopUpCanvas/reward/BG/Trophy_Easy/Image_Board/Image_Calender/Text_day"));
            Commands.Click("PopUpCanvas/reward/close");
            Assert.Equal("Tomato", Game.Find(Part + "SeedPacket/Image_Seed/sign").GetComponent<Image>().sprite.name);
            Assert.Equal(1, Saved().latestActivity);
        }

        [Fact]
        public void ResetGameStartsTheGardenItsNameAndTheFilesOver()
        {
            Named("Ana");
            DayOne();
            // Closes the reward from day one before the settings menu is opened.
            Commands.Click("PopUpCanvas/reward/close");
            Commands.Click("PopUpCanvas/HUD/Button_Settings");
            Commands.Click("PopUpCanvas/HUD/Panel_Settings/Bg/Menu_Settings/Button_Settings");
            Commands.Click("PopUpCanvas/HUD/Panel_Settings/Bg/SubMenu_Settings/Button_ResetGame");
            Assert.Equal("Are you sure you want to reset the game?", Game.Text("PopUpCanvas/Panel_PopUp/Bg/Text_Description"));
            Commands.Click("PopUpCanvas/Panel_PopUp/Bg/Button_Yes");
            Game.Wait(1.5f);
            Assert.False(PlayerPrefs.HasKey("GardenName"));
            Assert.Equal("My", Game.Text(Part + "GardenBoard/Text_Name"));
            // After the reset the saved activities file is identical to the shipped copy.
            Assert.Equal(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, Activities)), File.ReadAllText(Path.Combine(Game.Persistent, Activities)));
            // The reset also clears every stage object from the garden.
            Assert.Equal(0, Game.Find(Part + "Garden").transform.childCount);
        }
    }
}
