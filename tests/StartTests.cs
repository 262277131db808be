/*
 * Covers startup: the permission scene for each grant state, and Launch's copying of bundled data
 * and its sound prefs. It also covers Launch's name-plate buttons, privacy page and Escape, and
 * scene changes through Loading with the navigation events they send. Game.Start(permission: ...)
 * picks the permission outcome, and NoodlePermissionGranter.NextGrant sets the result of the next
 * request. TreasureData.Events collects the sent events, which the navigation tests read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The start: permission screen, Launch, and navigation through Loading.</summary>
    public class StartTests
    {
        [Fact]
        public void GrantedPermissionLoadsLaunch()
        {
            Game.Start();
            Assert.Equal("Launch", Player.ActiveScene);
        }

        [Fact]
        public void NotGrantedShowsTheRequestAndOkAsksAgain()
        {
            // With 0 the request text never mentions Settings, and Ok requests again. A refused
            // request keeps the scene, and a granted one moves on to Launch.
            Game.Start(permission: 0);
            Assert.Equal(Scenes.ScenePlaceholders.PermissionScene, Player.ActiveScene);
            Assert.True(Game.Active("Canvas/PopUp"));
            Assert.DoesNotContain("Settings", Game.Find("Canvas/PopUp/Text").GetComponent<Text>().text);

            NoodlePermissionGranter.NextGrant = false;
            Commands.Click("Canvas/PopUp/Button_Ok");
            Assert.True(Game.Active("Canvas/PopUp"));
            Assert.Equal(Scenes.ScenePlaceholders.PermissionScene, Player.ActiveScene);

            NoodlePermissionGranter.NextGrant = true;
            Commands.Click("Canvas/PopUp/Button_Ok");
            Assert.Equal("Launch", Player.ActiveScene);
        }

        [Fact]
        public void DeniedForGoodShowsSettingsAndOkQuits()
        {
            // With 1 the text mentions Settings, and Ok quits instead of asking again.
            Game.Start(permission: 1);
            Assert.Contains("Settings", Game.Find("Canvas/PopUp/Text").GetComponent<Text>().text);
            Commands.Click("Canvas/PopUp/Button_Ok");
            Assert.True(Player.QuitRequested);
        }

        /// <summary>
        /// The copied store file, used to see whether a second start overwrites a copy that already
        /// exists.
        /// </summary>
        static readonly string Copied = Path.Combine(Game.Persistent, "Store", "StoreItems.JSON");

        [Fact]
        public void LaunchCopiesEveryDataFileOnceAndKeepsChangedOnes()
        {
            Game.Start();
            Game.Wait(1);
            // The bundle holds 46 files across its folders. Each must exist at the same relative
            // path under persistent data after one second.
            string[] bundled = Directory.GetFiles(Application.streamingAssetsPath, "*", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath(Application.streamingAssetsPath, f)).ToArray();
            Assert.Equal(46, bundled.Length);
            foreach (string file in bundled) Assert.True(File.Exists(Path.Combine(Game.Persistent, file)), file);

            // A changed copy survives the next start with data kept, so an existing file is not
            // overwritten.
            File.WriteAllText(Copied, "{\"PurchaseData\":[]}");
            Game.Start(keepData: true);
            Game.Wait(1);
            Assert.Equal("{\"PurchaseData\":[]}", File.ReadAllText(Copied));
        }

        [Fact]
        public void SoundAndMusicDefaultOnAndASavedZeroMutes()
        {
            // A first start writes both prefs as 1 and leaves clips unmuted. Saved zeros mute both
            // at the next start.
            Game.Start();
            Game.Wait(0.1f);
            Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
            Assert.Equal(1, PlayerPrefs.GetInt("Music"));
            Assert.False(SoundManager.Instance.m_bIsClipMute);

            PlayerPrefs.SetInt("Sound", 0);
            PlayerPrefs.SetInt("Music", 0);
            Game.Start(keepData: true);
            Game.Wait(0.1f);
            Assert.True(SoundManager.Instance.m_bIsClipMute);
            Assert.True(SoundManager.Instance.m_bIsMusicMute);
        }

        [Fact]
        public void TheNamePlateTweenShowsPlayAndStoreAndThePrivacyScreenOpensAndCloses()
        {
            Game.Start();
            Game.Wait(0.1f);
            // Play and Store stay hidden until the name-plate tween finishes, which the 3 s wait
            // covers.
            Assert.False(Game.Active("Canvas/Panel_Board/Image_Play"));
            Assert.False(Game.Active("Canvas/Image_Store"));
            Game.Wait(3);
            Assert.True(Game.Active("Canvas/Panel_Board/Image_Play"));
            Assert.True(Game.Active("Canvas/Image_Store"));

            // Opening the privacy page hides the Store button, and Escape brings it back.
            Commands.Click("Canvas/Button_Privacy");
            Assert.True(Game.Active("Canvas/PrivacyPolicy"));
            Assert.False(Game.Active("Canvas/Image_Store"));
            Commands.Key("Escape");
            Assert.False(Game.Active("Canvas/PrivacyPolicy"));
            Assert.True(Game.Active("Canvas/Image_Store"));
        }

        [Fact]
        public void EscapeAsksToQuitOnlyOnceTheButtonsShowAndYesQuits()
        {
            Game.Start();
            Game.Wait(0.1f);
            // Before the buttons show, Escape creates no quit pop-up under the canvas.
            Commands.Key("Escape");
            Assert.Null(Game.Find("Canvas").transform.Find("Panel_PopUp"));

            Game.Wait(3);
            Commands.Key("Escape");
            Assert.Equal("Do you want to quit the game?", Game.Find("Canvas/Panel_PopUp/Bg/Text_Description").GetComponent<Text>().text);
            Commands.Click("Canvas/Panel_PopUp/Bg/Button_Yes");
            Assert.True(Player.QuitRequested);
        }

        [Fact]
        public void PlayGoesThroughLoadingToTheHubAndSendsTheNavigationEvent()
        {
            Game.Start();
            Game.Wait(3);
            Commands.Click("Canvas/Panel_Board/Image_Play");
            Assert.Equal("Loading", Player.ActiveScene);
            Game.Wait(1);
            Assert.Equal("Hub", Player.ActiveScene);

            // Single requires exactly one navigation event, from launch to hub.
            var navigation = TreasureData.Events.Select(e => e.Value).Single(e => (string)e["eventname"] == "navigation");
            Assert.Equal("launch", navigation["location_from"]);
            Assert.Equal("hub", navigation["location_to"]);
        }

        [Fact]
        public void StoreGoesThroughLoadingToTheStore()
        {
            Game.Start();
            Game.Wait(3);
            Commands.Click("Canvas/Image_Store");
            Game.Wait(1);
            Assert.Equal("Store", Player.ActiveScene);
            Assert.Contains(TreasureData.Events, e => e.Value.TryGetValue("location_to", out object to) && (string)to == "store");
        }
    
        static Dictionary<string, object> LastNavigation()
        {
            // Last picks the most recent navigation event, so each assertion sees the scene change
            // just made.
            return TreasureData.Events.Select(e => e.Value).Last(e => (string)e["eventname"] == "navigation");
        }

        [Fact]
        public void NavigationEventsNameTheScreenLeftAndTheMiniGame()
        {
            Game.Start();
            MySceneManager scenes = MySceneManager.sharedInstance;
            // SetLaunchScene sets the starting screen. Each LoadsceneAsync then sends an event
            // naming the screen left and the screen entered, with a time_spend value.
            scenes.SetLaunchScene();
            scenes.LoadsceneAsync(ESCENES.HUB);
            scenes.LoadsceneAsync(ESCENES.STORE);
            Assert.Equal("hub", LastNavigation()["location_from"]);
            Assert.Equal("store", LastNavigation()["location_to"]);
            Assert.True(LastNavigation().ContainsKey("time_spend"));

            scenes.LoadsceneAsync(ESCENES.HUB);
            Assert.Equal("store", LastNavigation()["location_from"]);

            // The mini-game name comes from the character: ASHLYNN gives minigame_teaparty, which
            // becomes the from-name of the next change. COLLECTIONS with KENDALL is later reported
            // as minigame_dressup.
            SessionData.CURRENT_CHARACTER = ECHARACTER_TYPES.ASHLYNN;
            scenes.LoadsceneAsync(ESCENES.MINIGAME);
            Assert.Equal("minigame_teaparty", LastNavigation()["location_to"]);
            Assert.Equal("ashlynn", LastNavigation()["character_name"]);
            scenes.LoadsceneAsync(ESCENES.STORE);
            Assert.Equal("minigame_teaparty", LastNavigation()["location_from"]);

            SessionData.CURRENT_CHARACTER = ECHARACTER_TYPES.KENDALL;
            scenes.LoadsceneAsync(ESCENES.COLLECTIONS);
            scenes.LoadsceneAsync(ESCENES.STORE);
            Assert.Equal("minigame_dressup", LastNavigation()["location_from"]);
        }
    }
}
