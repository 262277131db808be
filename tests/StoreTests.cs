/*
 * Xunit facts that drive the store scene through the host helpers, then check the UI, the saved
 * store data and the session values. Each test starts the game with a chosen list of owned product
 * ids and opens the store. Packs are bought by clicking them and answering the parent gate. A
 * purchase completes only inside an Online scope, and only after Prime31.GoogleIAB.MarkOwned has
 * marked that product. Passing the gate without that mark leaves the pack unbought.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The store: packs from billing, buying behind the internet check and the parent gate, the all-packs rule, Home.</summary>
    public class StoreTests
    {
        /// <summary>
        /// Packs prefixes every pack button path. Gate is the instantiated parent gate, and Unity's
        /// Instantiate gives it the "(Clone)" suffix.
        /// </summary>
        const string Packs = "Canvas/Packs/", Gate = "Canvas/ParentGate(Clone)";
        const string Game1 = "com.galvivan.welliewishers.game1", Game2 = "com.galvivan.welliewishers.game2";
        /// <summary>
        /// With Game1 and Game2, these three ids make up the five owned ids the all-packs test
        /// expects to tick the All Packs item.
        /// </summary>
        static readonly string[] Fashion = { "com.galvivan.welliewishers.fashion1", "com.galvivan.welliewishers.fashion2", "com.galvivan.welliewishers.fashion3" };

        /// <summary>
        /// Starts the game owning exactly the given ids, then opens the store from its image
        /// button, with waits before and after the click.
        /// </summary>
        static void Store(params string[] owned)
        {
            Game.Start(owned: owned);
            Game.Wait(3);
            Commands.Click("Canvas/Image_Store");
            Game.Wait(2);
        }

        /// <summary>
        /// Rereads the store data before asking, so the answer reflects what was saved after the
        /// last purchase.
        /// </summary>
        static bool Bought(ProductID id)
        {
            StoreDataHandler.sharedInstance.ReadJSONData();
            return StoreDataHandler.sharedInstance.IsproductPurchased(id);
        }

        static void Buy(string pack, bool rightAnswer = true)
        {
            Commands.Click(Packs + pack);
            string answer = HubTests.Answer(Gate);
            // A wrong answer is "111", or "222" when the right answer is itself "111", so it never
            // matches. For example, "345" gets "111" and "111" gets "222".
            HubTests.Type(Gate, rightAnswer ? answer : answer == "111" ? "222" : "111");
        }

        [Fact]
        public void PacksShowBillingsNamesAndPricesAndOwnedOnesTheirTick()
        {
            // Owning only Game2 ticks the Tea Party pack and hides its price, while Hidden Object
            // shows its price and no tick.
            Store(Game2);
            Assert.Equal("Hidden Object Game", Game.Text(Packs + "Pack_HiddenObject/Text_Name"));
            Assert.Equal("$1.99", Game.Text(Packs + "Pack_HiddenObject/Text_Price"));
            Assert.Equal("$7.99", Game.Text(Packs + "AllPack/Text_Price"));
            Assert.Equal("All Packs", Game.Text(Packs + "AllPack/Text_Shadow"));
            Assert.False(Game.Active(Packs + "Pack_HiddenObject/Image_Tick"));
            Assert.True(Game.Active(Packs + "Pack_TeaParty/Image_Tick"));
            Assert.False(Game.Active(Packs + "Pack_TeaParty/Text_Price"));
            Assert.True(Game.Active("Canvas/Button_Home/Image_Home"));
            Assert.True(Bought(ProductID.com_galvivan_welliewishers_game2));
            // The saved StoreItems.JSON under Persistent/Store must contain a pack cost of $0.99.
            Assert.Contains("\"packCost\":\"$0.99\"", File.ReadAllText(Path.Combine(Game.Persistent, "Store", "StoreItems.JSON")));
        }

        [Fact]
        public void BuyingNeedsTheInternetTheParentGateAndBillingsSale()
        {
            // Offline, clicking a pack shows the internet pop-up, and the gate never opens.
            Store();
            Commands.Click(Packs + "Pack_HiddenObject");
            Assert.Equal("You need an Internet connection", Game.Text("Canvas/Panel_PopUp/Bg/Text_Description"));
            Commands.Click("Canvas/Panel_PopUp/Bg/Button_Ok");
            Assert.False(Game.Exists(Gate));

            using (new Online())
            {
                // A wrong answer leaves the gate open. After Close, the 1.2 second wait must pass
                // before the gate is gone.
                Buy("Pack_HiddenObject", rightAnswer: false);
                Commands.Click(Gate + "/PG/BG/Button_Close");
                Game.Wait(1.2f);
                Assert.False(Game.Exists(Gate));
                // A right answer without a billing mark neither ticks nor records the pack.
                Buy("Pack_HiddenObject");
                Assert.False(Game.Active(Packs + "Pack_HiddenObject/Image_Tick"));
                Assert.False(Bought(ProductID.com_galvivan_welliewishers_game1));

                // With the product marked owned, the same gate pass buys it. The tick and saved
                // state remain after the Online scope ends.
                Prime31.GoogleIAB.MarkOwned(Game1);
                Buy("Pack_HiddenObject");
            }
            Assert.True(Game.Active(Packs + "Pack_HiddenObject/Image_Tick"));
            Assert.True(Bought(ProductID.com_galvivan_welliewishers_game1));
            Assert.Equal("Hidden Object Game purchased.\nLet's play!", Game.Text("Canvas/Panel_PopUp/Bg/Text_Description"));
            // Owning one game pack alone does not tick All Packs.
            Assert.False(Game.Active(Packs + "AllPack/Image_Tick"));
        }

        [Fact]
        public void TheAllPacksItemUnlocksEveryPackAndOwningEveryPackMarksIt()
        {
            // Owning all five separate ids ticks All Packs and records it as bought, without any
            // purchase.
            Store(new[] { Game1, Game2 }.Concat(Fashion).ToArray());
            Assert.True(Game.Active(Packs + "AllPack/Image_Tick"));
            Assert.True(Bought(ProductID.com_galvivan_welliewishers_allpacks));

            // A fresh store owning nothing: buying only the all-packs product ticks all six items
            // and records fashion3. Owned packs have their Button disabled.
            Store();
            Prime31.GoogleIAB.MarkOwned("com.galvivan.welliewishers.allpacks");
            using (new Online()) Buy("AllPack");
            foreach (string pack in new[] { "AllPack", "Pack_HiddenObject", "Pack_TeaParty", "Pack_Costumes", "Pack_Sleepwear", "Pack_SunnyWear" })
                Assert.True(Game.Active(Packs + pack + "/Image_Tick"), pack);
            Assert.True(Bought(ProductID.com_galvivan_welliewishers_fashion3));
            Assert.False(Game.Find(Packs + "Pack_Costumes").GetComponent<Button>().enabled);
        }

        [Fact]
        public void ABoughtGamesPackPlaysItAndItsVideoButtonAsksForItsVideo()
        {
            Store(Game1);
            // Game.Log captures the log written during the click. The video path is built from
            // Persistent/Videos.
            Assert.Contains("AndroidNative.PlayVideo: " + Game.Persistent + "/Videos/HOG.mp4", Game.Log(() => Commands.Click(Packs + "Pack_HiddenObject/Button_Video")));
            // Clicking an owned game pack while online sets the level to load and the character
            // for the mini game.
            using (new Online()) Commands.Click(Packs + "Pack_HiddenObject");
            Assert.Equal((ESCENES.MINIGAME, ECHARACTER_TYPES.CAMILLE), (SessionData.LEVEL_TO_LOAD, SessionData.CURRENT_CHARACTER));
        }

        [Fact]
        public void FromAMiniGameTheBackImageShowsTheSelectedPackBouncesAndHomeGoesBack()
        {
            // The mini game is loaded first and a pack is selected before the store loads. This
            // makes the store show the back image and animate only that pack.
            Game.Hub();
            MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.MINIGAME);
            Game.Wait(1);
            SessionData.CURRENT_SELECTED_PACK = EPACK_TYPE.TEA_PARTY;
            MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.STORE);
            Game.Wait(1);
            Assert.True(Game.Active("Canvas/Button_Home/Image_Back"));
            Assert.False(Game.Active("Canvas/Button_Home/Image_Home"));
            Assert.True(Game.Find(Packs + "Pack_TeaParty").GetComponent<Animator>().enabled);
            Assert.False(Game.Find(Packs + "Pack_HiddenObject").GetComponent<Animator>().enabled);
            // Home then returns to the mini game instead of the hub.
            Commands.Click("Canvas/Button_Home");
            Assert.Equal(ESCENES.MINIGAME, SessionData.LEVEL_TO_LOAD);
        }

        [Fact]
        public void EscapeGoesHomeOnlyWhenNoPopUpIsOpen()
        {
            Store();
            // With nothing owned and offline, the click opens the internet pop-up. The first
            // Escape only closes it, and the second goes to the Hub.
            Commands.Click(Packs + "Pack_TeaParty");
            Commands.Key("Escape");
            Assert.Equal("Store", Player.ActiveScene);
            Commands.Key("Escape");
            Game.Wait(1);
            Assert.Equal("Hub", Player.ActiveScene);

            // Entered from Collections, Escape sets Collections as the level to load.
            MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.COLLECTIONS);
            Game.Wait(1);
            MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.STORE);
            Game.Wait(1);
            Commands.Key("Escape");
            Assert.Equal(ESCENES.COLLECTIONS, SessionData.LEVEL_TO_LOAD);
        }
    }
}
