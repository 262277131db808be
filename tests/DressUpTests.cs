/*
 * Drives the dress-up panel of Ashlynn's garden. DressUp opens the garden through
 * CollectionsTests.Garden with the given purchases and taps the dress-up button. Layer reads one
 * clothing layer of the character at index 2 of the panel's row, and Costume opens the costumes
 * tray and taps a slot. The checks compare layer images, the saved garden JSON and the garden's
 * items, so these tests read the same save CollectionsTests reads.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Dress-up in a character's garden: dressing, switching, resetting, saving, and the fashion packs.</summary>
    public class DressUpTests
    {
        /// <summary>
        /// Costumes is the product id passed as owned to unlock the costume pack.
        /// </summary>
        const string Panel = "Canvas/DressUpPanel/", Tray = Panel + "TrayBg/Scroll/CostumesTray(Clone)/", Costumes = "com.galvivan.welliewishers.fashion1";

        static void DressUp(params string[] owned)
        {
            CollectionsTests.Garden(ECHARACTER_TYPES.ASHLYNN, owned: owned);
            Commands.Click("Canvas/Button_DressUp");
            Game.Wait(0.5f);
        }

        /// <summary>
        /// Child 2 of the row is the character being dressed; the tests read its name after each
        /// switch.
        /// </summary>
        static Image Layer(string layer) { return Game.Find(Panel + "Characters").transform.GetChild(2).Find("Image/Assets/" + layer).GetComponent<Image>(); }

        /// <summary>Opens the costumes and taps a slot of the tray shown (each opening makes a new tray and hides the last).</summary>
        static void Costume(int slot)
        {
            Commands.Click(Panel + "Categories/Button_Costumes");
            // Each opening adds a new tray and hides the older ones, so the last active child is
            // the tray just opened.
            Commands.Click(Game.Find(Panel + "TrayBg/Scroll").transform.Cast<Transform>().Last(t => t.gameObject.activeSelf).Find("Slot" + slot).gameObject);
        }

        [Fact]
        public void ThePanelOpensOnTheGardensCharacterWithThePackNamesAndItsTraysOpenAndClose()
        {
            DressUp();
            // The panel opens on character 1. The Sunnywear button's label reads Sunny Wear.
            Assert.Equal("1", Game.Find(Panel + "Characters").transform.GetChild(2).name);
            Assert.Equal(new[] { "Costumes", "Sleepwear", "Sunny Wear" }, new[] { "Costumes", "Sleepwear", "Sunnywear" }.Select(p => Game.Text(Panel + "Categories/Button_" + p + "/Text")));
            Commands.Click(Panel + "Categories/Button_Sleepwear");
            Assert.Equal("Sleepwear", Game.Text(Panel + "TrayBg/Image_Header/Text"));
            Assert.Equal(4, Game.Find(Panel + "TrayBg/Scroll/SleepwearTray(Clone)").transform.childCount);
            Commands.Click(Panel + "Categories/Button_Costumes");
            // The scroll's content follows the tray opened last.
            Assert.Equal("CostumesTray(Clone)", Game.Find(Panel + "TrayBg/Scroll").GetComponent<ScrollRect>().content.name);
            Commands.Click(Panel + "Button_CloseTrayBG");
            Assert.False(Game.Active(Panel + "TrayBg"));
            // Escape closes the whole panel and stays in the garden scene.
            Commands.Key("Escape");
            Assert.False(Game.Active("Canvas/DressUpPanel"));
            Game.Wait(1);
            Assert.Equal("CharacterSection", Player.ActiveScene);

            GameObject ashlynn = CollectionsTests.Items()[0];
            // A selected character's DRessup handle reopens the panel.
            Commands.Click(ashlynn);
            Commands.Click(ashlynn.transform.Find("Resiziers/DRessup").gameObject);
            Assert.True(Game.Active("Canvas/DressUpPanel"));
        }

        [Fact]
        public void ATappedItemIsPutOnAndTappedAgainTakenOff()
        {
            DressUp(Costumes);
            // With the pack owned, the tray shows no lock.
            Assert.False(Game.Active(Panel + "TrayBg/Image_Lock"));
            Costume(1);
            // Slot 1 is a dress: it fills the dress layer and hides the top. Tapping it again
            // takes it off and brings the default top back.
            Assert.True(Layer("dress").enabled);
            Assert.Equal("dress1", Layer("dress").sprite.name);
            Assert.False(Layer("top").enabled);
            Assert.True(Game.Active(Tray + "Slot1/Image_Checkmark"));
            Assert.Equal("dress1", Game.Find(Tray + "Slot1/Image").GetComponent<Image>().sprite.name);
            Commands.Click(Tray + "Slot1");
            Assert.False(Layer("dress").enabled);
            Assert.Equal("1", Layer("top").sprite.name);

            Commands.Click(Tray + "Slot3");
            // Slot 3 toggles its own stick layer the same way.
            Assert.True(Layer("stick").enabled);
            Commands.Click(Tray + "Slot3");
            Assert.False(Layer("stick").enabled);
        }

        [Fact]
        public void SwitchingAsksToSaveYesSavesNoDoesNotAndEachCharacterComesWithItsOutfit()
        {
            DressUp(Costumes);
            Costume(1);
            // Picking another character while the outfit is unsaved asks first. Yes saves dress1
            // to the garden and loads character 3 in its default outfit.
            Commands.Click(Panel + "Characters/3");
            Assert.Equal("Place your character in the garden before selecting a new friend.", Game.Text("Canvas/Panel_PopUp/Bg/Text_Description"));
            Commands.Click("Canvas/Panel_PopUp/Bg/Button_Yes");
            Assert.Equal("3", Game.Find(Panel + "Characters").transform.GetChild(2).name);
            Assert.True(Layer("top").enabled);
            Assert.Contains("\"dressName\":\"dress1\"", CollectionsTests.SavedGarden("ashlynn"));

            Costume(1);
            Assert.True(Layer("dress").enabled);
            // No saves nothing: the garden keeps its two items, and character 1 comes back still
            // wearing the dress.
            Commands.Click(Panel + "Characters/1");
            Commands.Click("Canvas/Panel_PopUp/Bg/Button_No");
            Assert.Equal(2, CollectionsTests.Items().Length);
            Assert.Equal("1", Game.Find(Panel + "Characters").transform.GetChild(2).name);
            Assert.True(Layer("dress").enabled);
        }

        [Fact]
        public void ResetPutsTheDefaultOutfitBack()
        {
            DressUp(Costumes);
            Costume(1);
            // Reset clears the dress name and brings the default skirt back.
            Commands.Click(Panel + "Button_Reset");
            Assert.False(Layer("dress").enabled);
            Assert.True(Layer("skirt").enabled);
            Assert.Equal("", Game.Find(Panel + "Characters").transform.GetChild(2).GetComponent<FashionManager>().itemData.dressName);
        }

        [Fact]
        public void SavingWritesTheOutfitAndPlacesACharacterNotYetPlaced()
        {
            DressUp(Costumes);
            Costume(1);
            // Saving closes the panel and also updates the layers of the character already placed.
            Commands.Click(Panel + "Button_Yes");
            Assert.False(Game.Active("Canvas/DressUpPanel"));
            Assert.Contains("\"dressName\":\"dress1\"", CollectionsTests.SavedGarden("ashlynn"));
            Assert.True(CollectionsTests.Items()[0].transform.Find("Image/Assets/dress").GetComponent<Image>().enabled);

            Commands.Click("Canvas/Button_DressUp");
            // Character 3 is not yet in the garden, so saving it adds a third item and writes a
            // characters entry for it.
            Commands.Click(Panel + "Characters/3");
            Commands.Click("Canvas/Panel_PopUp/Bg/Button_No");
            Commands.Click(Panel + "Button_Yes");
            Assert.Equal(3, CollectionsTests.Items().Length);
            Assert.Contains("\"imageName\":\"3\",\"collectionType\":\"characters\"", CollectionsTests.SavedGarden("ashlynn"));
        }

        [Fact]
        public void ALockedPackIsBoughtThroughTheInternetCheckTheParentGateAndBilling()
        {
            DressUp();
            // Without the pack, costume slot 2 is locked and the tap offline is refused with an
            // internet notice.
            Costume(2);
            Assert.True(Game.Active(Panel + "TrayBg/Image_Lock"));
            Assert.Equal("You need an Internet connection", Game.Text("Canvas/Panel_PopUp/Bg/Text_Description"));
            Commands.Click("Canvas/Panel_PopUp/Bg/Button_Ok");
            // Online, the parent gate is passed but the lock stays until the pack is marked owned.
            // Only the second attempt unlocks it and hides the category's icon.
            using (new Online())
            {
                Commands.Click(Tray + "Slot2");
                HubTests.Type("Canvas/ParentGate(Clone)", HubTests.Answer("Canvas/ParentGate(Clone)"));
                Assert.True(Game.Active(Panel + "TrayBg/Image_Lock"));
                Prime31.GoogleIAB.MarkOwned(Costumes);
                Commands.Click(Tray + "Slot2");
                HubTests.Type("Canvas/ParentGate(Clone)", HubTests.Answer("Canvas/ParentGate(Clone)"));
            }
            Assert.False(Game.Active(Panel + "TrayBg/Image_Lock"));
            Assert.False(Game.Active(Panel + "Categories/Button_Costumes/Image_Icon"));
            // Re-reading the store data confirms that the purchase was stored.
            StoreDataHandler.sharedInstance.ReadJSONData();
            Assert.True(StoreDataHandler.sharedInstance.IsproductPurchased(ProductID.com_galvivan_welliewishers_fashion1));

            // The Store button leaves for the store scene, and its home button returns to the
            // garden.
            Commands.Click(Panel + "Button_Store");
            Game.Wait(1);
            Assert.Equal("Store", Player.ActiveScene);
            Commands.Click("Canvas/Button_Home");
            Game.Wait(1);
            Assert.Equal("CharacterSection", Player.ActiveScene);
        }
    }
}
