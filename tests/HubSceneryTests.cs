/*
 * Drives the hub through the Game, Commands and Player helpers and checks its scenery: layer
 * offsets after a drag, lock icons tied to owned products, garden and mini-game hotspots, acorn
 * piles and the hub tutorial sequence. Game.Hub() starts clean unless keepData: true is passed.
 * Reloading that way keeps saved prefs and files, which is how these tests show that offsets,
 * unlocks, acorn totals and tutorial flags persist. Assertions find scene objects by hierarchy
 * path, so renaming an object in the scene breaks them.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The hub's scenery: parallax, locked games, garden and mini-game hotspots, acorns, hub tutorials.</summary>
    public class HubSceneryTests
    {
        /// <summary>
        /// PopUp ends with a slash so control names can be appended directly.
        /// </summary>
        const string Content = "Canvas/Layer2/Content", PopUp = "PopUpCanvas/Panel_PopUp/Bg/", Tutorial = "PopUpCanvas/Popup_Tutorial(Clone)";

        /// <summary>
        /// Reads localPosition so the value compares directly with the offsets that drags and
        /// tutorial scrolls set.
        /// </summary>
        static float X(string path) { return Game.Find(path).transform.localPosition.x; }

        [Fact]
        public void DraggingTheHubMovesTheLayersAtTheirSpeedsAndThePositionIsKeptUntilTheReturn()
        {
            Game.Hub();
            // Dragging until child 7 is in view puts the middle content at -1700. The other layers
            // follow at fixed ratios, so Layer1 sits at -850 (0.5×) and Layer3 at -2550 (1.5×).
            Commands.Drag("Canvas/Layer2", Content + "/7");
            float content = X(Content);
            Assert.Equal(-1700f, content, 1);
            Assert.Equal(content * 0.5f, X("Canvas/Layer1/Content"), 2);
            Assert.Equal(content * 1.5f, X("Canvas/Layer3/Content"), 2);

            // After a trip to the store and a fresh hub load, the same offset and the Layer3 ratio
            // must come back rather than a reset position.
            Commands.Click("PopUpCanvas/HUD/Button_Store");
            Game.Wait(1);
            MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.HUB);
            Game.Wait(1);
            Assert.Equal(content, X(Content), 2);
            Assert.Equal(content * 1.5f, X("Canvas/Layer3/Content"), 2);
        }

        [Fact]
        public void APaidGamesLockHidesOnceBillingReportsItOwned()
        {
            // Only game1 is reported owned, so the hidden-object lock hides while the tea-party
            // lock stays, and the store data read afterwards agrees.
            Game.Hub(owned: "com.galvivan.welliewishers.game1");
            Assert.False(Game.Active(Content + "/8/HotspotHiddenObject/Image_Lock"));
            Assert.True(Game.Active(Content + "/2/HotspotTeaParty/Image_Lock"));
            StoreDataHandler.sharedInstance.ReadJSONData();
            Assert.True(StoreDataHandler.sharedInstance.IsproductPurchased(ProductID.com_galvivan_welliewishers_game1));
        }

        [Fact]
        public void OpenGardensGoToCollectionsAndALockedOneIsBoughtWithAcorns()
        {
            Game.Hub();
            Commands.Click(Content + "/2/HotspotTeaPartyGarden");
            Assert.Equal((ESCENES.COLLECTIONS, ECHARACTER_TYPES.ASHLYNN), (SessionData.LEVEL_TO_LOAD, SessionData.CURRENT_CHARACTER));

            Game.Hub();
            Commands.Click(Content + "/3/HotspotStageGarden");
            // The hub starts with 300 acorns, so the stage garden offers Yes. Paying 100 leaves
            // 200, saves Garden_Emerson as 1, hides the lock and lights the sign.
            Assert.Equal("Unlock for", Game.Text(PopUp + "Acorns/Text_Unlock"));
            Assert.Equal("100?", Game.Text(PopUp + "Acorns/Text_Acorns"));
            Commands.Click(PopUp + "Button_Yes");
            Game.Wait(1);
            Assert.Equal("200", Game.Text("PopUpCanvas/HUD/Acorns/Text1"));
            Assert.Equal(1, PlayerPrefs.GetInt("Garden_Emerson"));
            Assert.False(Game.Active(Content + "/3/HotspotStageGarden/Button_Lock"));
            Assert.True(Game.Active(Content + "/3/SignStage/hub_sign_glow_board"));
            Commands.Click(Content + "/3/HotspotStageGarden");
            Assert.Equal((ESCENES.COLLECTIONS, ECHARACTER_TYPES.EMERSON), (SessionData.LEVEL_TO_LOAD, SessionData.CURRENT_CHARACTER));

            // With data kept the stage stays unlocked. Buying the hutch spends the remaining 200,
            // so the shed then gets the variant without Yes. Ok leaves 0 acorns, the shed locked
            // and the scene on the hub.
            Game.Hub(keepData: true);
            Assert.False(Game.Active(Content + "/3/HotspotStageGarden/Button_Lock"));
            Commands.Click(Content + "/7/HotspotHutchGarden/Button_Lock");
            Commands.Click(PopUp + "Button_Yes");
            Game.Wait(1);
            Commands.Click(Content + "/4/HotspotShedGarden");
            Assert.Equal("You need", Game.Text(PopUp + "Acorns/Text_Unlock"));
            Assert.False(Game.Active(PopUp + "Button_Yes"));
            Commands.Click(PopUp + "Button_Ok");
            Assert.Equal("0", Game.Text("PopUpCanvas/HUD/Acorns/Text1"));
            Assert.True(Game.Active(Content + "/4/HotspotShedGarden/Button_Lock"));
            Assert.Equal("Hub", Player.ActiveScene);
        }

        [Fact]
        public void TeaPartyAndHiddenObjectHotspotsOpenTheMiniGameAndTheOthersAreComingSoon()
        {
            Game.Hub();
            Commands.Click(Content + "/7/HotspotHutch");
            // This pop-up lives on Canvas, not on PopUpCanvas like the garden pop-ups.
            Assert.Equal("Coming Soon!", Game.Text("Canvas/Panel_PopUp/Bg/Text_Description"));
            Commands.Click("Canvas/Panel_PopUp/Bg/Button_Ok");
            Commands.Click(Content + "/8/HotspotHiddenObject");
            Assert.Equal((ESCENES.MINIGAME, ECHARACTER_TYPES.CAMILLE), (SessionData.LEVEL_TO_LOAD, SessionData.CURRENT_CHARACTER));
            Game.Hub();
            Commands.Click(Content + "/2/HotspotTeaParty");
            Assert.Equal((ESCENES.MINIGAME, ECHARACTER_TYPES.ASHLYNN), (SessionData.LEVEL_TO_LOAD, SessionData.CURRENT_CHARACTER));
        }

        [Fact]
        public void ATappedPropDropsAPileWhoseAcornsAddUpAndAreSaved()
        {
            Game.Hub();
            string prop = Content + "/1/Prop_Flowers", pile = "Canvas/LayerAcorns/Content/1/AcornsDrop3(Clone)";
            // The prop's button is disabled while it drops its pile and enabled again by 1.2 s.
            // The pile spawns under the acorn layer's child 1 at the prop's x.
            Commands.Click(prop);
            Assert.False(Game.Find(prop).GetComponent<Button>().enabled);
            Game.Wait(1.2f);
            Assert.True(Game.Find(prop).GetComponent<Button>().enabled);
            Assert.Equal(Game.Find(prop).transform.position.x, Game.Find(pile).transform.position.x, 3);
            foreach (string acorn in new[] { "Acorn1", "Acorn2", "Acorn3" }) Commands.Click(pile + "/" + acorn);
            // A click on an acorn object directly under Canvas, after the pile's three were
            // tapped, must not log an exception.
            Assert.DoesNotContain("Exception", Game.Log(() => Commands.Click("Canvas/Acorn1")));
            Game.Wait(1);
            // A second later the pile is gone and the three taps have added 3: 300 + 3 = 303.
            Assert.False(Game.Exists(pile));
            Assert.Equal("303", Game.Text("PopUpCanvas/HUD/Acorns/Text2"));

            // Ten acorns split three ways at location 6 give 3, 3 and 4, with the extra one on the
            // last acorn. The total becomes 303 + 10 = 313, and a reload with data kept still
            // shows 313.
            GameEconomyManager.ShowAcornEffect(10, 3, 6, 0f);
            Game.Wait(0.1f);
            pile = "Canvas/LayerAcorns/Content/6/AcornsDrop3(Clone)";
            Assert.Equal(new[] { 3, 3, 4 }, Game.Find(pile).transform.Cast<Transform>().Select(a => a.GetComponent<AcornTap>().acornsToAdd));
            foreach (string acorn in new[] { "Acorn1", "Acorn2", "Acorn3" }) Commands.Click(pile + "/" + acorn);
            Game.Wait(1);
            Assert.Equal("313", Game.Text("PopUpCanvas/HUD/Acorns/Text2"));
            Game.Hub(keepData: true);
            Assert.Equal("313", Game.Text("PopUpCanvas/HUD/Acorns/Text2"));
        }

        [Fact]
        public void HubTutorialsStartFromTheGlowsAndTheScrollRangesAndAreShownOnce()
        {
            // Game.Hub() leaves the hub tutorial already finished, so this test plays in from
            // Launch. The wait after Step1 lets Step2 appear, and closing Step3 removes the clone.
            Game.Start();
            Game.Wait(3);
            Commands.Click("Canvas/Panel_Board/Image_Play");
            Game.Wait(2);
            Assert.True(Game.Active(Tutorial + "/PopupPanel_Entry/Step1"));
            Commands.Click(Tutorial + "/PopupPanel_Entry/Step1/Button_Close");
            Game.Wait(1.1f);
            Assert.True(Game.Active(Tutorial + "/PopupPanel_Entry/Step2"));
            Commands.Click(Tutorial + "/PopupPanel_Entry/Step2/Button_Close");
            Commands.Click(Tutorial + "/PopupPanel_Entry/Step3/Button_Close");
            Game.Wait(0.1f);
            Assert.False(Game.Exists(Tutorial));

            // A glow's tip is shown once: after Escape closes it, the same glow opens nothing.
            Commands.Click(Content + "/2/Button_AshlynnGlow");
            Assert.Equal("Ashlynn loves tea parties! Tap her sign to play.", Game.Text(Tutorial + "/PopUpPanel/PopUp/Text"));
            Commands.Key("Escape");
            Game.Wait(0.1f);
            Commands.Click(Content + "/2/Button_AshlynnGlow");
            Assert.False(Game.Exists(Tutorial));

            // Closing this tip scrolls the content to -1450 within about half a second and swaps
            // the tip for the bios pop-up inside the same clone.
            Commands.Click(Content + "/8/Button_CamilleGlow");
            Commands.Click(Tutorial + "/PopUpPanel/Button_Close");
            Game.Wait(0.6f);
            Assert.Equal(-1450f, X(Content), 1);
            Assert.True(Game.Active(Tutorial + "/PopUp_Bios"));
            Assert.False(Game.Active(Tutorial + "/PopUpPanel"));
            Commands.Click(Tutorial + "/PopUp_Bios");
            Game.Wait(0.1f);
            Assert.False(Game.Exists(Tutorial));

            // Moving the offset directly to -3000 starts the garden tip, so reaching a scroll
            // range is enough without a tap.
            Game.Find(Content).transform.localPosition = new Vector3(-3000, 0, 0);
            Game.Wait(0.1f);
            Assert.Equal("Grow vegetables in your own garden every day.", Game.Text(Tutorial + "/PopUpPanel/PopUp/Text"));
            string saved = File.ReadAllText(Path.Combine(Game.Persistent, "Tutorial", "hub.JSON"));
            // Counts matches by splitting: four finished tutorials (entry, two glows, garden) cut
            // the text into five parts.
            Assert.Equal(4, saved.Split("\"isDone\":true").Length - 1);
        }
    }
}
