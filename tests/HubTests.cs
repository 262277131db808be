/*
 * Exercises the hub's HUD and the shared pop-up code through scene paths. It covers the settings
 * panel and sub-menu, the sound toggle, the credits, EULA and privacy pages, the parent gate,
 * Utility's pop-up types, tutorial reset, store navigation, Escape, interstitial ads and the bios
 * panel. Answer reads the gate's worded prompt and turns it into digits, and Type taps those
 * digits and then Submit. Together they let any test that reaches a parent gate pass it, or fail
 * it on purpose.
 */
using System;
using System.IO;
using System.Linq;
using ChartboostSDK;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The hub and its HUD: settings, sound, panels, parent gate, pop-ups, resets, store, Escape, ads, bios.</summary>
    public class HubTests
    {
        /// <summary>
        /// Settings points at the panel background, which holds Menu_Settings, SubMenu_Settings and
        /// the Back and Close buttons.
        /// </summary>
        const string Hud = "PopUpCanvas/HUD", Settings = Hud + "/Panel_Settings/Bg";


        /// <summary>The digits the parent gate asks for in words ("Enter the numbers four, seven and two").</summary>
        internal static string Answer(string gate)
        {
            // Index 0 is "one", so IndexOf + 1 gives the digit. A word missing from the list gives
            // -1 + 1 = 0.
            string[] words = { "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };
            // Strips the fixed English prefix, so this works only with the English prompt.
            string asked = Game.Text(gate + "/PG/BG/NumbersText").Substring("Enter the numbers ".Length);
            // For "four, seven and two", replacing " and " gives "four, seven, two". That splits
            // into three words, which map to "472".
            return string.Concat(asked.Replace(" and ", ", ").Split(", ").Select(w => (Array.IndexOf(words, w) + 1).ToString()));
        }

        internal static void Type(string gate, string digits)
        {
            // Each digit taps its own keypad button named Button_ plus the digit, and Submit then
            // checks the whole entry.
            foreach (char digit in digits) Commands.Click(gate + "/PG/BG/Button_" + digit);
            Commands.Click(gate + "/PG/BG/Button_Submit");
        }

        [Fact]
        public void PlayShowsTheHubWithItsHudAndTheSettingsPanelMovesBetweenItsMenus()
        {
            // The hub opens with Settings shown, Home hidden and the starting balance of 300
            // acorns.
            Game.Hub();
            Assert.True(Game.Active(Hud + "/Button_Settings"));
            Assert.False(Game.Active(Hud + "/Button_Home"));
            Assert.Equal("300", Game.Text(Hud + "/Acorns/Text1"));

            Commands.Click(Hud + "/Button_Settings");
            Assert.True(Game.Active(Settings + "/Menu_Settings"));
            Assert.False(Game.Active(Settings + "/Button_Back"));
            // The sub-menu replaces the main menu and brings up Back. Restore purchases stays
            // hidden inside it.
            Commands.Click(Settings + "/Menu_Settings/Button_Settings");
            Assert.True(Game.Active(Settings + "/SubMenu_Settings"));
            Assert.False(Game.Active(Settings + "/Menu_Settings"));
            Assert.False(Game.Active(Settings + "/SubMenu_Settings/Button_RestorePurchases"));
            Commands.Click(Settings + "/Button_Back");
            Assert.True(Game.Active(Settings + "/Menu_Settings"));
            // Close animates the panel away, so it stays active until about 1.2 s later.
            Commands.Click(Settings + "/Button_Close");
            Game.Wait(1.2f);
            Assert.False(Game.Active(Hud + "/Panel_Settings"));

            // The acorn counter toggles its tip: the first tap shows it and the second hides it.
            Commands.Click(Hud + "/Acorns");
            Assert.True(Game.Active(Hud + "/AcornTutorial_Hub"));
            Commands.Click(Hud + "/Acorns");
            Assert.False(Game.Active(Hud + "/AcornTutorial_Hub"));
        }

        [Fact]
        public void TheSoundToggleMutesSoundAndMusicTogetherAndHoldsAtTheNextStart()
        {
            Game.Hub();
            string toggle = Settings + "/Menu_Settings/Image_Sound";
            Commands.Click(Hud + "/Button_Settings");
            // One toggle writes both prefs as 0 and mutes clips and music together. The icon child
            // marks the muted state.
            Commands.Click(toggle);
            Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
            Assert.Equal(0, PlayerPrefs.GetInt("Music"));
            Assert.True(SoundManager.Instance.m_bIsClipMute && SoundManager.Instance.m_bIsMusicMute);
            Assert.True(Game.Active(toggle + "/Image_Sound/Image_Icon"));

            // A reload with data kept reads the saved zero back, so music starts muted and the
            // toggle shows muted. Toggling again writes 1 and unmutes.
            Game.Hub(keepData: true);
            Assert.True(SoundManager.Instance.m_bIsMusicMute);
            Commands.Click(Hud + "/Button_Settings");
            Assert.True(Game.Active(toggle + "/Image_Sound/Image_Icon"));
            Commands.Click(toggle);
            Assert.Equal(1, PlayerPrefs.GetInt("Music"));
            Assert.False(SoundManager.Instance.m_bIsMusicMute);
        }

        [Fact]
        public void CreditsEulaAndPrivacyOpenAndCloseAndTheirLinksNeedTheInternet()
        {
            Game.Hub();
            Commands.Click(Hud + "/Button_Settings");
            Commands.Click(Settings + "/Menu_Settings/Button_Credits");
            Assert.True(Game.Active(Hud + "/Credits(Clone)"));
            Commands.Click(Hud + "/Credits(Clone)/Button_Close");
            Assert.False(Game.Active(Hud + "/Credits(Clone)"));

            Commands.Click(Settings + "/Menu_Settings/Button_Settings");
            Commands.Click(Settings + "/SubMenu_Settings/Button_Privacy");
            Assert.True(Game.Active(Hud + "/PRIVACYPOLICY"));
            // Escape closes only the privacy page and leaves the settings panel open beneath it.
            Commands.Key("Escape");
            Assert.False(Game.Active(Hud + "/PRIVACYPOLICY"));
            Assert.True(Game.Active(Hud + "/Panel_Settings"));

            Commands.Click(Settings + "/SubMenu_Settings/Button_Eula");
            // Offline, the EULA link raises an information pop-up instead of the parent gate, and
            // Ok destroys that pop-up.
            Commands.Click(Hud + "/EULA/Viewport/Content/Button_Link");
            Assert.Equal("You need an Internet connection", Game.Text("PopUpCanvas/Panel_PopUp/Bg/Text_Description"));
            Commands.Click("PopUpCanvas/Panel_PopUp/Bg/Button_Ok");
            Assert.False(Game.Exists("PopUpCanvas/Panel_PopUp"));

            string log;
            // Inside the Online scope the link first raises the parent gate. Only a correct answer
            // leads to the Application.OpenURL log line, so the log is captured while the gate is
            // answered.
            using (new Online())
            {
                Commands.Click(Hud + "/EULA/Viewport/Content/Button_Link");
                string gate = "PopUpCanvas/ParentGate(Clone)";
                log = Game.Log(() => Type(gate, Answer(gate)));
            }
            Assert.Contains("Application.OpenURL: https://www.example.com/eula", log);
            Commands.Click(Hud + "/EULA/CloseButton");
            Assert.False(Game.Active(Hud + "/EULA"));
        }

        [Fact]
        public void TheParentGateRunsSuccessOnlyForTheRightAnswerAndCloseRunsNeither()
        {
            Game.Hub();
            int successes = 0, failures = 0;
            ParentGateInfo info = new ParentGateInfo { SuccessDelegate = () => successes++, FailureDelegate = () => failures++ };
            string gate = "PopUpCanvas/ParentGate(Clone)";
            // A second CreateParentGate while one is open adds nothing, so exactly one clone sits
            // under the canvas.
            Utility.sharedInstance.CreateParentGate(info, Game.Find("PopUpCanvas").transform);
            Utility.sharedInstance.CreateParentGate(info, Game.Find("PopUpCanvas").transform);
            Assert.Single(Game.Find("PopUpCanvas").transform.Cast<Transform>(), t => t.name == "ParentGate(Clone)");
            Assert.Matches("^Enter the numbers [a-z]+, [a-z]+ and [a-z]+$", Game.Text(gate + "/PG/BG/NumbersText"));

            string answer = Answer(gate);
            // The entry is 111, or 222 when the answer is 111, so it is always wrong. It runs
            // FailureDelegate once and clears the entry field.
            Type(gate, answer == "111" ? "222" : "111");
            Assert.Equal((0, 1), (successes, failures));
            Assert.Equal("", Game.Text(gate + "/PG/BG/UserText/Text"));
            // A digit followed by Delete leaves the field empty, so the correct digits typed next
            // make up the whole entry. Success runs SuccessDelegate, destroys the gate and clears
            // isParentGateOpen.
            Commands.Click(gate + "/PG/BG/Button_1");
            Commands.Click(gate + "/PG/BG/Button_Delete");
            Type(gate, answer);
            Assert.Equal((1, 1), (successes, failures));
            Assert.False(Game.Exists(gate));
            Assert.False(Utility.sharedInstance.isParentGateOpen);

            Utility.sharedInstance.CreateParentGate(info, Game.Find("PopUpCanvas").transform);
            // Escape closes the gate without running either delegate. Once its 1.2 s close has
            // run, the flag is clear and a new gate can be created.
            Commands.Key("Escape");
            Game.Wait(1.2f);
            Assert.False(Game.Exists(gate));
            Assert.Equal((1, 1), (successes, failures));
            Utility.sharedInstance.CreateParentGate(info, Game.Find("PopUpCanvas").transform);
            Assert.True(Game.Exists(gate));
        }

        [Fact]
        public void PopUpsRunTheDelegatesOfTheirButtons()
        {
            Game.Hub();
            Transform canvas = Game.Find("PopUpCanvas").transform;
            string called = "";
            string popUp = "PopUpCanvas/Panel_PopUp/Bg/";

            // A CONFIRMATION pop-up hides Ok, and No runs noDelegate. The second one leaves
            // noDelegate out, and Yes runs yesDelegate. The accumulated string records the order:
            // no, yes, ok.
            Utility.sharedInstance.CreatePopUp(new PopUpInfo { type = PopUpType.CONFIRMATION, description = "Sure?", yesDelegate = () => called += "yes", noDelegate = () => called += "no" }, canvas);
            Assert.False(Game.Active(popUp + "Button_Ok"));
            Commands.Click(popUp + "Button_No");
            Utility.sharedInstance.CreatePopUp(new PopUpInfo { type = PopUpType.CONFIRMATION, description = "Sure?", yesDelegate = () => called += "yes" }, canvas);
            Commands.Click(popUp + "Button_Yes");
            // INFORMATION hides Yes. After Ok the pop-up object is destroyed and isPopUpOpen is
            // false.
            Utility.sharedInstance.CreatePopUp(new PopUpInfo { type = PopUpType.INFORMATION, description = "Done", okDelegate = () => called += "ok" }, canvas);
            Assert.False(Game.Active(popUp + "Button_Yes"));
            Assert.Equal("Done", Game.Text(popUp + "Text_Description"));
            Commands.Click(popUp + "Button_Ok");
            Assert.Equal("noyesok", called);
            Assert.False(Game.Exists("PopUpCanvas/Panel_PopUp"));
            Assert.False(Utility.sharedInstance.isPopUpOpen);

            // PURCHASE_CONFIRMATION shows acornsText, loads the thumbnail from imagePath and hides
            // the header. PURCHASE_INFORMATION shows the header and has no Yes.
            Utility.sharedInstance.CreatePopUp(new PopUpInfo { type = PopUpType.PURCHASE_CONFIRMATION, isAcornCurrency = true, description = "Unlock for", acornsText = "50?", imagePath = "Sprites/Hub/willa", yesDelegate = () => called = "bought" }, canvas);
            Assert.Equal("50?", Game.Text(popUp + "Acorns/Text_Acorns"));
            Assert.Equal("willa", Game.Find(popUp + "Image_Thumbnail").GetComponent<Image>().sprite.name);
            Assert.False(Game.Active(popUp + "Text_Header"));
            Commands.Click(popUp + "Button_Yes");
            Assert.Equal("bought", called);
            Utility.sharedInstance.CreatePopUp(new PopUpInfo { type = PopUpType.PURCHASE_INFORMATION, isAcornCurrency = true, description = "You need", acornsText = "500", imagePath = "Sprites/Hub/willa" }, canvas);
            Assert.True(Game.Active(popUp + "Text_Header"));
            Assert.False(Game.Active(popUp + "Button_Yes"));
            Commands.Click(popUp + "Button_Ok");
            Assert.False(Game.Exists("PopUpCanvas/Panel_PopUp"));

            // With HARD set, REWARDS shows 20 acorns and the hard trophy. Creating it already
            // credits them, 300 + 20 = 320, and Button_Map runs yesDelegate.
            SessionData.CURRENT_HOG_LEVEL_TYPE = HOG_LEVEL_TYPE.HARD;
            Utility.sharedInstance.CreatePopUp(new PopUpInfo { type = PopUpType.REWARDS, yesDelegate = () => called = "map" }, canvas);
            Assert.Equal("20", Game.Text("PopUpCanvas/Panel_PopUp/Acorns"));
            Assert.True(Game.Active("PopUpCanvas/Panel_PopUp/BG/Trophy_hard"));
            Assert.Equal(320, GameEconomyManager.availableAcorns);
            Commands.Click("PopUpCanvas/Panel_PopUp/BG/Button_Map");
            Assert.Equal("map", called);
        }

        [Fact]
        public void ResetTutorialsClearsTheirKeysCopiesTheFilesAgainAndTheHubTutorialStartsAgain()
        {
            Game.Hub();
            string hubTutorial = Path.Combine(Game.Persistent, "Tutorial", "hub.JSON");
            // Game.Hub() leaves the hub tutorial finished. The two keys are set so the reset can
            // be seen clearing them.
            Assert.Contains("\"isDone\":true", File.ReadAllText(hubTutorial));
            PlayerPrefs.SetInt("hogTutorialKey", 1);
            PlayerPrefs.SetString("collectionDrag", "1");
            Commands.Click(Hud + "/Button_Settings");
            Commands.Click(Settings + "/Menu_Settings/Button_Settings");
            Commands.Click(Settings + "/SubMenu_Settings/Button_ResetTutorials");
            Assert.Equal("Are you sure you want to reset the tutorials?", Game.Text("PopUpCanvas/Panel_PopUp/Bg/Text_Description"));
            Commands.Click("PopUpCanvas/Panel_PopUp/Bg/Button_Yes");
            // After Yes, hogTutorialKey reads 0, collectionDrag is deleted and hub.JSON matches
            // the bundled copy again. That is why the entry tutorial restarts at Step1.
            Game.Wait(1.5f);

            Assert.Equal(0, PlayerPrefs.GetInt("hogTutorialKey"));
            Assert.False(PlayerPrefs.HasKey("collectionDrag"));
            Assert.Equal(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Tutorial", "hub.JSON")), File.ReadAllText(hubTutorial));
            Assert.Equal("Welcome to\nWellieWishers Garden Fun!\nSwipe and tap to explore.", Game.Text("PopUpCanvas/Popup_Tutorial(Clone)/PopupPanel_Entry/Step1/PopUp/Text"));
        }

        [Fact]
        public void TheStoreButtonGoesThroughLoadingToTheStore()
        {
            Game.Hub();
            Commands.Click(Hud + "/Button_Store");
            // Loading is the active scene right after the click, and the store follows within a
            // second.
            Assert.Equal("Loading", Player.ActiveScene);
            Game.Wait(1);
            Assert.Equal("Store", Player.ActiveScene);
        }

        [Fact]
        public void EscapeClosesAnOpenPanelElseAsksToQuit()
        {
            Game.Hub();
            Commands.Click(Hud + "/Button_Settings");
            // With a panel open, Escape only closes the panel and shows no quit pop-up.
            Commands.Key("Escape");
            Game.Wait(1.2f);
            Assert.False(Game.Active(Hud + "/Panel_Settings"));
            Assert.False(Game.Exists("PopUpCanvas/Panel_PopUp"));

            // With nothing open, Escape asks to quit. No closes the pop-up without quitting, and
            // Yes requests quit.
            Commands.Key("Escape");
            Assert.Equal("Do you want to quit the game?", Game.Text("PopUpCanvas/Panel_PopUp/Bg/Text_Description"));
            Commands.Click("PopUpCanvas/Panel_PopUp/Bg/Button_No");
            Assert.False(Game.Exists("PopUpCanvas/Panel_PopUp"));
            Assert.False(Player.QuitRequested);
            Commands.Key("Escape");
            Commands.Click("PopUpCanvas/Panel_PopUp/Bg/Button_Yes");
            Assert.True(Player.QuitRequested);
        }

        [Fact]
        public void FromTheSecondHudSceneAnAdShowsItsClickAsksTheParentGateAndAVideoPausesTheSound()
        {
            // The first hub load shows no interstitial. The second HUD scene load logs
            // showInterstitial at exit_hub.
            Assert.DoesNotContain("showInterstitial", Game.Log(() => Game.Hub()));
            string log = Game.Log(() =>
            {
                MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.HUB);
                Game.Wait(1);
            });
            Assert.Contains("Chartboost.showInterstitial: exit_hub", log);

            // A simulated ad click opens the parent gate. Each answer is reported through
            // didPassAgeGate: False for the forced wrong entry, True for the right one.
            Chartboost.SimulateClick(CBLocation.Default);
            string gate = "PopUpCanvas/ParentGate(Clone)";
            Assert.Contains("Chartboost.didPassAgeGate: False", Game.Log(() => Type(gate, Answer(gate) == "111" ? "222" : "111")));
            Assert.Contains("Chartboost.didPassAgeGate: True", Game.Log(() => Type(gate, Answer(gate))));

            // A video ad pauses AudioListener until the ad closes.
            Chartboost.SimulateVideo(CBLocation.Default);
            Assert.True(AudioListener.pause);
            Chartboost.SimulateClose(CBLocation.Default);
            Assert.False(AudioListener.pause);
        }

        [Fact]
        public void TheBiosHotspotOpensTheBiosWithItsMusicAndClosingBringsTheHubMusicBack()
        {
            Game.Hub();
            Assert.True(Game.HasRoot("Audio: HubMusic"));
            // Opening the bios swaps root audio objects: bios_music replaces HubMusic.
            Commands.Click("Canvas/Layer2/Content/5/HotspotBios");
            Assert.True(Game.Active("PopUpCanvas/Panel_Bios"));
            Assert.True(Game.HasRoot("Audio: bios_music"));
            Assert.False(Game.HasRoot("Audio: HubMusic"));

            // Escape closes the panel, clears HUDManager.isBiosOpen and brings HubMusic back.
            // Button_Close also closes it and stops bios_music.
            Commands.Key("Escape");
            Assert.False(Game.Active("PopUpCanvas/Panel_Bios"));
            Assert.False(HUDManager.isBiosOpen);
            Assert.True(Game.HasRoot("Audio: HubMusic"));
            Assert.False(Game.HasRoot("Audio: bios_music"));

            Commands.Click("Canvas/Layer2/Content/5/HotspotBios");
            Commands.Click("PopUpCanvas/Panel_Bios/Button_Close");
            Assert.False(Game.Active("PopUpCanvas/Panel_Bios"));
            Assert.False(Game.HasRoot("Audio: bios_music"));
        }
    }
}
