/*
 * Xunit facts that open the tea party from its hub hotspot and play it through small helpers.
 * Page, Stage, Tea, EatTheCake and Photo combine into Story, the first run with a story page
 * before each stage. They also make up Challenge, which replays the stages with only page 0. The
 * facts check sprite names, tints, PlayerPrefs, the saved challenge JSON, TP_Manager.totalRewards
 * and logged native calls. The order matters: Challenge starts from the rewards pop-up, so a Photo
 * must come before it.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Ashlynn's tea party: the splash and its purchase gate, the story stages, the photo, challenges, the pause menu.</summary>
    public class TeaPartyTests
    {
        const string Game2 = "com.galvivan.welliewishers.game2", Party = "Canvas/ashlynn/", Items = Party + "Panel_Items/", Hud = Party + "Panel_HUD/";
        const string Custom = Party + "Panel_Customisation/", Menu = Custom + "Scroll_MainMenu/Content/";

        /// <summary>
        /// Returns the Image of layer i under the teapot's mask. The teapot test checks layer 3.
        /// </summary>
        static Image Layer(int i) { return Game.Find(Items + "TeaPot/Mask/Layer" + i).GetComponent<Image>(); }

        /// <summary>
        /// Sub-menu trays are instantiated for each type, so their content path carries "(Clone)".
        /// </summary>
        static string Tray(string type) { return Custom + "Scroll_SubMenu/Content_" + type + "(Clone)/"; }

        /// <summary>The tea party opened from its hub hotspot, with the game bought when asked.</summary>
        static void Open(bool bought = true)
        {
            // Owning Game2 is what the store shows as the Tea Party pack, which unlocks Play on
            // the splash.
            if (bought) Game.Hub(owned: Game2);
            else Game.Hub();
            Commands.Click("Canvas/Layer2/Content/2/HotspotTeaParty");
            Game.Wait(1.5f);
        }

        /// <summary>
        /// Asserts the page is showing before tapping it, so a stage that fails to advance is
        /// reported by page number.
        /// </summary>
        static void Page(int stage)
        {
            Assert.True(Game.Active(Party + "Panel_Story/Story" + stage), "story page " + stage);
            Commands.Click(Party + "Panel_Story/Story" + stage);
        }

        static void Approve()
        {
            Commands.Click(Hud + "Image_Next");
            Game.Wait(0.1f);
        }

        /// <summary>Through one customisable stage: its item, then Next.</summary>
        static void Stage(string item, bool story = true, int page = 0)
        {
            // Challenges pass story false because they show no story page between stages.
            if (story) Page(page);
            Commands.Click(Items + item);
            Game.Wait(0.1f);
            Approve();
        }

        /// <summary>Pours the tea: the pot dragged to the cup, then Next once the pot is back.</summary>
        static void Tea()
        {
            // Dropping the pot on the B cup starts animation A. The six second wait lets the pour
            // finish before Next.
            Commands.Drag(Items + "TeaPot", Items + "TeaPouringAnimationB");
            Assert.True(Game.Active(Items + "TeaPouringAnimationA"));
            Game.Wait(6);
            Approve();
        }

        static void EatTheCake()
        {
            // Eleven taps on the cupcake are enough for Story to find page 7 showing next.
            for (int i = 0; i < 11; i++) Commands.Click(Items + "ParentCake/CupCake");
        }

        static void Photo()
        {
            // The 1.5 second wait after the camera tap comes before Next is pressed.
            Commands.Click(Hud + "Image_Camera");
            Game.Wait(1.5f);
            Approve();
        }

        [Fact]
        public void UnpaidTheSplashGoesToTheStoreWithThePackSelectedAndPaidPlayStartsTheStory()
        {
            // Unpaid, the splash offers Store instead of Play. The store then opens with the Tea
            // Party pack animated as the selected one.
            Open(bought: false);
            Assert.True(Game.Active(Hud + "Image_Store"));
            Assert.False(Game.Active(Hud + "Image_Play"));
            Commands.Click(Hud + "Image_Store");
            Game.Wait(1);
            Assert.Equal("Store", Player.ActiveScene);
            Assert.True(Game.Find("Canvas/Packs/Pack_TeaParty").GetComponent<Animator>().enabled);

            // Paid, Play opens on the intro with the invite hidden.
            Open();
            Commands.Click(Hud + "Image_Play");
            Assert.True(Game.Active(Party + "Panel_Story/Story0/Intro"));
            Assert.False(Game.Active(Party + "Panel_Story/Story0/Invite"));
        }

        [Fact]
        public void TheTeapotStageTakesAShapeAColourAPatternAStickerAndTheTrash()
        {
            Open();
            Commands.Click(Hud + "Image_Play");
            Page(0);
            Page(1);
            // Tapping the teapot shows the trash. Shape 2 sets the mask sprite to "2" and layer
            // 3's sprite to "2_3".
            Commands.Click(Items + "TeaPot");
            Assert.True(Game.Active(Custom + "Image_Trash"));
            Game.Wait(0.1f);
            Commands.Click(Tray("teapot_shape") + "2");
            Assert.Equal("2", Game.Find(Items + "TeaPot/Mask").GetComponent<Image>().sprite.name);
            Assert.Equal("2_3", Layer(3).sprite.name);

            Commands.Click(Menu + "Image_Color");
            Game.Wait(0.1f);
            // Colour 1 tints layer 3 to (1, 0.5, 0.5, 1). Pattern 2 sets its Pattern child, and
            // sticker 3 adds exactly one child named "3".
            Commands.Drag(Tray("color") + "1/Thumb", Items + "TeaPot");
            Assert.Equal(new Color(1, 0.5f, 0.5f, 1), Layer(3).color);
            Commands.Click(Menu + "Image_Pattern");
            Game.Wait(0.1f);
            Commands.Drag(Tray("patterns") + "2", Items + "TeaPot");
            Assert.Equal("2", Layer(3).transform.Find("Pattern").GetComponent<Image>().sprite.name);
            Commands.Click(Menu + "Image_Sticker");
            Game.Wait(0.1f);
            Commands.Drag(Tray("stickers") + "3", Items + "TeaPot");
            Assert.Equal("3", Assert.Single(Game.Find(Items + "TeaPot/Stickers").transform.Cast<Transform>()).name);

            // Dragging layer 3 to the trash hides its pattern. Next then moves on to story page 2.
            Commands.Drag(Items + "TeaPot/Mask/Layer3", Custom + "Image_Trash");
            Assert.False(Layer(3).transform.Find("Pattern").gameObject.activeSelf);
            Approve();
            Assert.True(Game.Active(Party + "Panel_Story/Story2"));
        }

        [Fact]
        public void TheStoryGoesThroughEveryStageToThePhotoAndItsFiftyAcorns()
        {
            Open();
            Story();

            // The photo writes Screenshot.png to Persistent and logs the gallery save. Its fitter
            // ratio must be 2048/1536, about 1.333, to three decimals.
            string log = Game.Log(() => Photo());
            string shot = Path.Combine(Game.Persistent, "Screenshot.png");
            Assert.True(File.Exists(shot));
            Assert.Contains("EtceteraAndroid.saveImageToGallery: " + shot, log);
            Assert.Equal(2048f / 1536f, Game.Find(Party + "Panel_Screenshot/ScreenShot/Image_ScreenShot").GetComponent<AspectRatioFitter>().aspectRatio, 3);
            Assert.Equal(1, PlayerPrefs.GetInt("TP_Story"));
            // The pop-up shows 50, and the Acorns pref reads 350 only after the one second wait.
            Assert.Equal("50", Game.Text("Canvas/Panel_PopUp/Acorns"));
            Game.Wait(1);
            Assert.Equal(350, PlayerPrefs.GetInt("Acorns"));
        }

        /// <summary>The whole story, from the splash's Play to the photo and the rewards pop-up.</summary>
        static void Story()
        {
            // Pages 0 to 7 with a stage between most of them. Pages 4 and 6 come before the pour
            // and the eating, which need no Next of their own.
            Commands.Click(Hud + "Image_Play");
            Page(0);
            Stage("TeaPot", page: 1);
            Stage("FlowerVase", page: 2);
            Stage("PlaceSetting", page: 3);
            Page(4);
            Tea();
            Stage("ParentCake/CupCake", page: 5);
            Page(6);
            EatTheCake();
            Page(7);
            Assert.True(Game.Active(Hud + "Image_Camera"));
        }

        /// <summary>A whole challenge, from the rewards pop-up's Play and the menu's Play to the photo.</summary>
        static void Challenge()
        {
            // Starts from the rewards pop-up's Play, then the menu's Play. The photo at the end
            // reopens that pop-up, so challenges can be chained.
            Commands.Click("Canvas/Panel_PopUp/BG/Button_Play");
            Commands.Click(Party + "Panel_Menu/Button_Play");
            Page(0);
            Stage("TeaPot", false);
            Stage("FlowerVase", false);
            Stage("PlaceSetting", false);
            Tea();
            Stage("ParentCake/CupCake", false);
            EatTheCake();
            Photo();
        }

        [Fact]
        public void ChallengesFollowTheStoryInTurnAndRewardFourOrMoreMatchesOnly()
        {
            // After the story's photo, the first challenge's invite describes the next challenge,
            // and the JSON records currentChallenge 1. Its reward is at least 20 and matches the
            // pop-up.
            Open();
            Story();
            Photo();
            Challenge();
            Assert.Equal("Use the pattern on the teapot", Game.Text(Party + "Panel_Story/Story0/Invite/Letter/Text_Description1"));
            Assert.Contains("\"currentChallenge\":1", File.ReadAllText(Path.Combine(Game.Persistent, "TeaParty", "TP_ChallengeData.JSON")));
            Assert.True(TP_Manager.totalRewards >= 20);
            Assert.Equal(TP_Manager.totalRewards.ToString(), Game.Text("Canvas/Panel_PopUp/Acorns"));

            // The second challenge's criteria bubble shows the (1, 0.5, 0.5, 1) tint. With stages
            // only tapped and never customised, it awards 0.
            Challenge();
            Assert.Equal(new Color(1, 0.5f, 0.5f, 1), Game.Find(Custom + "CustomArea/Reminder/Image_Bubble/Image_Mask/Image_Criteria").GetComponent<Image>().color);
            Assert.Equal(0, TP_Manager.totalRewards);
            Assert.Equal("0", Game.Text("Canvas/Panel_PopUp/Acorns"));
        }

        [Fact]
        public void ThePauseMenuResumesPlaysTheVideoAndGoesHomeAfterAsking()
        {
            Open();
            Commands.Click(Hud + "Image_Play");
            Page(0);
            Page(1);
            // Escape opens the menu and Play closes it. The HUD back image reopens it so the video
            // button can be logged.
            Commands.Key("Escape");
            Assert.True(Game.Active(Party + "Panel_Menu"));
            Commands.Click(Party + "Panel_Menu/Button_Play");
            Assert.False(Game.Active(Party + "Panel_Menu"));
            Commands.Click(Hud + "Image_Back");
            Assert.Contains("AndroidNative.PlayVideo: " + Game.Persistent + "/Videos/Teaparty.mp4", Game.Log(() => Commands.Click(Party + "Panel_Menu/Button_Video")));
            // Escape from the open menu asks before leaving, and Yes loads the Hub.
            Commands.Key("Escape");
            Assert.Equal("Do you want to go back to garden home?", Game.Text("Canvas/Panel_PopUp/Bg/Text_Description"));
            Commands.Click("Canvas/Panel_PopUp/Bg/Button_Yes");
            Game.Wait(1);
            Assert.Equal("Hub", Player.ActiveScene);
        }
    }
}
