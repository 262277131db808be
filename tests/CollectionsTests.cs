/*
 * Drives the Collections scene through its own UI, addressing objects by hierarchy path, then
 * checks both the live objects and the JSON files the scene writes under the persistent folder.
 * Garden reaches a character's garden through the hub and the scene manager, and Items reads the
 * placed items from the content node. SavedGarden and Collectible read back the garden save and a
 * catalogue entry, so each test can compare what is shown with what was stored. Garden hands
 * keepData to Game.Hub, and tests set it when a second visit must see what the first one left.
 * Tests that need the tray call OpenTray after Garden.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>A character's garden (Collections): the saved garden, the tray, acorn unlocks, placing, arranging, hints, Home.</summary>
    public class CollectionsTests
    {
        /// <summary>
        /// Placed is the parent of the items in the garden. Tray is a prefix, hence its trailing
        /// slash, under which the tray clones appear. PopUp is the prefix of the acorn pop-up's
        /// controls.
        /// </summary>
        const string Placed = "Canvas/ScrollRect/CollectionContent", Tray = "Canvas/Collections/Collections/", PopUp = "Canvas/Panel_PopUp/Bg/";

        /// <summary>A garden opened from the hub as the game does, its first-visit tutorial closed when asked.</summary>
        internal static void Garden(ECHARACTER_TYPES character, bool closeTutorial = true, bool keepData = false, params string[] owned)
        {
            Game.Hub(keepData, owned);
            // The character is set once the hub is up and before the load, so the scene opens that
            // character's garden.
            SessionData.CURRENT_CHARACTER = character;
            MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.COLLECTIONS);
            // The scene loads asynchronously, so the wait lets it finish before any lookup.
            Game.Wait(1.5f);
            // The mask shows only when the tutorial runs, so it is clicked only if present. Pass
            // closeTutorial false to inspect it.
            if (closeTutorial && Game.Exists("Canvas/MaskBg(Clone)")) Commands.Click("Canvas/MaskBg(Clone)");
        }

        /// <summary>
        /// These are the direct children of the content node in sibling order, so index 0 is the
        /// first item and Last is the one placed most recently.
        /// </summary>
        internal static GameObject[] Items() { return Game.Find(Placed).transform.Cast<Transform>().Select(t => t.gameObject).ToArray(); }

        /// <summary>
        /// Reads the save as raw text, so tests can either search it for exact JSON fragments or
        /// parse it with JsonUtility. Callers pass the character name in lower case.
        /// </summary>
        internal static string SavedGarden(string character) { return File.ReadAllText(Path.Combine(Game.Persistent, "Collections", character + "Collections.JSON")); }

        static CollectibleData Collectible(string catalogue, string name)
        {
            // Catalogue files sit under a Collectibles folder beside the garden saves, one file
            // per category such as pets or characters.
            string json = File.ReadAllText(Path.Combine(Game.Persistent, "Collectibles", catalogue + "CollectibleData.JSON"));
            // Single throws if the name is missing or repeated, so the test fails instead of
            // checking the wrong entry.
            return JsonUtility.FromJson<CollectibleRetrieveData>(json).Collectibles.Single(c => c.name == name);
        }

        static void OpenTray()
        {
            Commands.Click("Canvas/HUD/Button_Collections");
            // The wait covers the tray's opening animation before anything in it is looked up.
            Game.Wait(0.5f);
        }

        [Fact]
        public void AGardenShowsItsSavedItemsAndAnEmptyGardenGetsItsOwner()
        {
            Game.Hub();
            // Goes in through the tea-party garden hotspot rather than Garden, to check that a
            // saved garden loads its background page 4 and its two items.
            Commands.Click("Canvas/Layer2/Content/2/HotspotTeaPartyGarden");
            Game.Wait(1.5f);
            Assert.Equal("CharacterSection", Player.ActiveScene);
            Assert.Equal("4", Game.Find("Canvas/ScrollRect/BgContent/BG/4").GetComponent<Image>().sprite.name);
            GameObject[] items = Items();
            Assert.Equal(2, items.Length);
            Assert.Equal(new Vector3(-300, -200, 0), items[0].transform.localPosition);
            Assert.Equal(COLLECTION_TYPE.CHARACTERS, items[0].GetComponent<CollectionItem>().collectionType);
            // The second item keeps its saved scale of 1.2. Loading selects nothing, so its
            // handles stay hidden.
            Assert.Equal(1.2f, items[1].transform.Find("Image").localScale.x, 3);
            Assert.False(items[1].transform.Find("Resiziers").gameObject.activeSelf);

            // Kendall's garden holds no saved items, so the scene adds character 4 as its owner.
            // It marks that catalogue entry placed for Kendall and writes it to the save.
            Garden(ECHARACTER_TYPES.KENDALL);
            Assert.Equal("4", Assert.Single(Items()).transform.Find("Image/Assets/body").GetComponent<Image>().sprite.name);
            Assert.True(Collectible("characters", "4").placedData.Single(p => p.sceneName == ECHARACTER_TYPES.KENDALL).isPlaced);
            Assert.Contains("\"imageName\":\"4\"", SavedGarden("kendall"));
        }

        [Fact]
        public void TheTrayOpensOnPetsShowsEachCategoryPagesWithTheArrowsAndCloses()
        {
            Garden(ECHARACTER_TYPES.ASHLYNN);
            OpenTray();
            // The tray opens on pets, and the pets button is disabled while its own category is
            // shown.
            Assert.True(Game.Exists(Tray + "PetsTray(Clone)"));
            Assert.False(Game.Find("Canvas/Collections/Buttons/Button_Pets").GetComponent<Button>().enabled);
            Commands.Click("Canvas/Collections/Buttons/Button_Plants");
            Game.Wait(0.1f);
            // Switching category destroys the previous tray clone.
            Assert.False(Game.Exists(Tray + "PetsTray(Clone)"));
            Assert.Equal("3", Game.Find(Tray + "PlantsTray(Clone)/Group2/Slot1/Thumb").GetComponent<Image>().sprite.name);
            // On the first page only the right arrow shows. One step right moves the tray to x
            // -2300, its last page here, so the arrows swap.
            Assert.False(Game.Active("Canvas/Collections/Button_Left"));
            Commands.Click("Canvas/Collections/Button_Right");
            Game.Wait(0.6f);
            Assert.Equal(-2300f, Game.Find(Tray + "PlantsTray(Clone)").transform.localPosition.x, 1);
            Assert.True(Game.Active("Canvas/Collections/Button_Left"));
            Assert.False(Game.Active("Canvas/Collections/Button_Right"));

            // Closing the tray removes its clone and brings the HUD button back. The characters
            // tray opened next lists five thumbnails.
            Commands.Click("Canvas/Collections/Button_Collections");
            Game.Wait(0.5f);
            Assert.False(Game.Exists(Tray + "PlantsTray(Clone)"));
            Assert.True(Game.Active("Canvas/HUD/Button_Collections"));
            Commands.Click("Canvas/Button_Characters");
            Game.Wait(0.5f);
            Assert.Equal(5, Game.Find(Tray + "ThumbnailsContent").transform.childCount);
            Assert.True(Game.Active("Canvas/Collections/Button_Right"));
        }

        [Fact]
        public void ALockedThumbnailIsBoughtWithAcornsOnlyWhenThereAreEnough()
        {
            Garden(ECHARACTER_TYPES.ASHLYNN);
            OpenTray();
            string slot = Tray + "PetsTray(Clone)/Group1/Slot2";
            // In a fresh garden the second slot of the first pets group starts locked.
            Assert.True(Game.Active(slot + "/Lock"));
            Commands.Click(slot + "/Lock");
            // The pop-up shows the price of 10 acorns.
            Assert.Equal("10 ?", Game.Text(PopUp + "Acorns/Text_Acorns"));
            Commands.Click(PopUp + "Button_Yes");
            Game.Wait(1);
            Assert.False(Game.Active(slot + "/Lock"));
            // Buying takes the price from the balance, 290 + 10 meaning a start of 300. It updates
            // the HUD text, PlayerPrefs and the catalogue entry, whose cost drops to 0 and whose
            // lock clears.
            Assert.Equal("290", Game.Text("Canvas/HUD/Acorns/Text1"));
            Assert.Equal(290, PlayerPrefs.GetInt("Acorns"));
            Assert.Equal((0, false), (Collectible("pets", "2").acornCost, Collectible("pets", "2").isLocked));

            // With 5 acorns, fewer than the 10 needed, the pop-up offers only OK and nothing
            // changes.
            GameEconomyManager.availableAcorns = 5;
            Commands.Click(Tray + "PetsTray(Clone)/Group2/Slot1/Lock");
            Assert.Equal("You need", Game.Text(PopUp + "Acorns/Text_Unlock"));
            Commands.Click(PopUp + "Button_Ok");
            Assert.True(Game.Active(Tray + "PetsTray(Clone)/Group2/Slot1/Lock"));
            Assert.Equal(10, Collectible("pets", "3").acornCost);
        }

        [Fact]
        public void ADraggedThumbnailIsPlacedAndSavedAndAPlacedCharacterCannotBeDraggedAgain()
        {
            Garden(ECHARACTER_TYPES.ASHLYNN);
            OpenTray();
            // This slot is still locked, so the drag adds nothing and the count stays at the two
            // saved items.
            Commands.Drag(Tray + "PetsTray(Clone)/Group1/Slot2", Placed);
            Assert.Equal(2, Items().Length);
            // Released over nothing, a thumbnail places nothing.
            CollectionThumbnail thumbnail = Game.Find(Tray + "PetsTray(Clone)/Group1/Slot1").GetComponent<CollectionThumbnail>();
            PointerEventData nothing = new PointerEventData();
            thumbnail.OnBeginDrag(nothing);
            thumbnail.OnEndDrag(nothing);
            Assert.Equal(2, Items().Length);
            Commands.Drag(Tray + "PetsTray(Clone)/Group1/Slot1", Placed);
            GameObject pet = Items().Last();
            Assert.Equal(3, Items().Length);
            // A newly placed item is selected, with its handles shown. The save gains a third
            // entry with the pets type at the item's anchored position.
            Assert.True(pet.transform.Find("Resiziers").gameObject.activeSelf);
            CollectionsJsonData saved = JsonUtility.FromJson<CollectionsJsonData>(SavedGarden("ashlynn"));
            Assert.Equal(("pets", (Vector3)pet.GetComponent<RectTransform>().anchoredPosition3D), (saved.Collections[2].collectionType, saved.Collections[2].position));

            Commands.Click("Canvas/Collections/Button_Collections");
            Game.Wait(0.5f);
            Commands.Click("Canvas/Button_Characters");
            Game.Wait(0.5f);
            Transform characters = Game.Find(Tray + "ThumbnailsContent").transform;
            // The first character thumbnail adds nothing, since its character is already in this
            // garden. The second adds character 2 and marks it placed for Ashlynn, and dragging it
            // again is refused.
            Commands.Drag(characters.GetChild(0).gameObject, Game.Find(Placed));
            Assert.Equal(3, Items().Length);
            Commands.Drag(characters.GetChild(1).gameObject, Game.Find(Placed));
            Assert.Equal(4, Items().Length);
            Assert.True(Collectible("characters", "2").placedData.Single(p => p.sceneName == ECHARACTER_TYPES.ASHLYNN).isPlaced);
            Commands.Drag(characters.GetChild(1).gameObject, Game.Find(Placed));
            Assert.Equal(4, Items().Length);
        }

        [Fact]
        public void ASelectedItemIsMovedResizedRotatedSavedOnDeselectAndDeleted()
        {
            Garden(ECHARACTER_TYPES.ASHLYNN);
            GameObject character = Items()[0], pet = Items()[1];
            // Selection is exclusive: clicking one item hides the other item's handles.
            Commands.Click(pet);
            Assert.True(pet.transform.Find("Resiziers").gameObject.activeSelf);
            Commands.Click(character);
            Assert.False(pet.transform.Find("Resiziers").gameObject.activeSelf);
            Commands.Click(pet);
            Assert.False(character.transform.Find("Resiziers").gameObject.activeSelf);
            // The zoom handle keeps its distance from the image's centre.
            Assert.Equal(282.8f, ((RectTransform)pet.transform.Find("Resiziers/Resize")).anchoredPosition.magnitude, 1);

            Game.Wait(1);
            float start = Game.Find("Canvas/ScrollRect/BgContent").transform.localPosition.x;
            // Dropping an item on the HUD acorns at the screen edge scrolls the pages and the
            // items together by 860 to the left.
            Commands.Drag(pet, Game.Find("Canvas/HUD/Acorns"));
            Game.Wait(1.1f);
            Assert.Equal(start - 860f, Game.Find("Canvas/ScrollRect/BgContent").transform.localPosition.x, 1);
            Assert.Equal(start - 860f, Game.Find(Placed).transform.localPosition.x, 1);

            // Holding the zoom handle's plus for a tenth of a second grows the image's scale into
            // the range 1.3 to 1.5.
            GameObject plus = pet.transform.Find("Resiziers/Resize/Plus").gameObject;
            ExecuteEvents.Execute<IPointerDownHandler>(plus, new PointerEventData(), (h, d) => h.OnPointerDown(d));
            Game.Wait(0.1f);
            ExecuteEvents.Execute<IPointerUpHandler>(plus, new PointerEventData(), (h, d) => h.OnPointerUp(d));
            Game.Wait(0.1f);
            float scale = pet.transform.Find("Image").localScale.x;
            Assert.InRange(scale, 1.3f, 1.5f);
            // Dragging the rotate handle turns the image and leaves the item selected.
            Commands.Drag(pet.transform.Find("Resiziers/Rotate").gameObject, Game.Find("Canvas/HUD/Button_Home"));
            Assert.NotEqual(0f, pet.transform.Find("Image").localEulerAngles.z);
            Assert.True(pet.transform.Find("Resiziers").gameObject.activeSelf);

            // Clicking the background deselects the item. Deselecting writes its scale and
            // position to the save, which the next two asserts read back.
            Commands.Click("Canvas/ScrollRect/BgContent/BG/1");
            Assert.False(pet.transform.Find("Resiziers").gameObject.activeSelf);
            CollectionsSaveData saved = JsonUtility.FromJson<CollectionsJsonData>(SavedGarden("ashlynn")).Collections.Last();
            Assert.Equal(("pets", scale), (saved.collectionType, saved.scale.x));
            Assert.Equal(pet.GetComponent<RectTransform>().anchoredPosition3D, saved.position);

            // Delete removes the character from the scene and from the save, and clears its
            // catalogue placed flag for Ashlynn.
            Commands.Click(character);
            Commands.Click(character.transform.Find("Resiziers/Delete").gameObject);
            Game.Wait(0.1f);
            Assert.Single(Items());
            Assert.DoesNotContain("characters", SavedGarden("ashlynn"));
            Assert.False(Collectible("characters", "1").placedData.Single(p => p.sceneName == ECHARACTER_TYPES.ASHLYNN).isPlaced);

            // A second drag to the edge scrolls one page further.
            Commands.Drag(pet, Game.Find("Canvas/HUD/Acorns"));
            Game.Wait(1.1f);
            // -1720 is two steps of 860 from the starting position.
            Assert.Equal(start - 1720f, Game.Find("Canvas/ScrollRect/BgContent").transform.localPosition.x, 1);
        }

        [Fact]
        public void TheFirstVisitRunsTheGardenTutorialAndEachHintShowsOnce()
        {
            // The tutorial is left open here so its pop-up text can be checked.
            Garden(ECHARACTER_TYPES.CAMILLE, closeTutorial: false);
            Assert.Equal("Camille loves hidden treasures! Tap her sign to play.", Game.Text("Overlay(Clone)/PopUpPanel/PopUp/Text"));
            // Closing the mask marks the camille step done in the tutorial file.
            Commands.Click("Canvas/MaskBg(Clone)");
            Game.Wait(0.1f);
            Assert.False(Game.Exists("Overlay(Clone)"));
            Assert.Contains("\"name\":\"camille\",\"text\":\"Camille loves hidden treasures! Tap her sign to play.\",\"tutorialStepInfo\":[{\"description\":\"Camille loves hidden treasures! Tap her sign to play.\",\"position\":\"center\"}],\"isDone\":true",
                File.ReadAllText(Path.Combine(Game.Persistent, "Tutorial", "hub.JSON")));
            // The hints then follow in turn: swipe, then collection after 1.5 s, the hand once the
            // tray opens, and dress-up once it closes. Each one replaces the one before.
            Assert.True(Game.Exists("Canvas/HandSwipe(Clone)"));
            Game.Wait(1.5f);
            Assert.True(Game.Exists("Canvas/HandCollection(Clone)"));
            OpenTray();
            Game.Wait(0.2f);
            Assert.False(Game.Exists("Canvas/HandCollection(Clone)"));
            Assert.True(Game.Exists("Canvas/Hand(Clone)"));
            Commands.Click("Canvas/Collections/Button_Collections");
            Game.Wait(0.5f);
            Assert.True(Game.Exists("Canvas/HandDressUp(Clone)"));
            Assert.False(Game.Exists("Canvas/Hand(Clone)"));

            // On a revisit with the saved data kept, none of the hints or the mask appear again.
            Garden(ECHARACTER_TYPES.CAMILLE, closeTutorial: false, keepData: true);
            OpenTray();
            Commands.Click("Canvas/Collections/Button_Collections");
            Game.Wait(0.5f);
            foreach (string hint in new[] { "MaskBg", "HandSwipe", "HandCollection", "Hand", "HandDressUp" })
                Assert.False(Game.Exists("Canvas/" + hint + "(Clone)"), hint);
        }

        [Fact]
        public void HomeAndEscapeGoBackToTheHubAtItsScrollPosition()
        {
            Game.Hub();
            // Scrolling the hub before entering Camille's garden lets the test check that Home
            // returns to that offset, -1700.
            Commands.Drag("Canvas/Layer2", "Canvas/Layer2/Content/7");
            Commands.Click("Canvas/Layer2/Content/8/HotspotCamilleGarden");
            Game.Wait(1.5f);
            Commands.Click("Canvas/MaskBg(Clone)");
            Commands.Click("Canvas/HUD/Button_Home");
            Game.Wait(1.5f);
            Assert.Equal("Hub", Player.ActiveScene);
            Assert.Equal(-1700f, Game.Find("Canvas/Layer2/Content").transform.localPosition.x, 1);

            // When the scene is loaded directly, Escape also returns to the hub.
            MySceneManager.sharedInstance.LoadsceneAsync(ESCENES.COLLECTIONS);
            Game.Wait(1.5f);
            Commands.Key("Escape");
            Game.Wait(1.5f);
            Assert.Equal("Hub", Player.ActiveScene);
        }
    }
}
