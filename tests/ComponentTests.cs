/*
 * Checks small scene behaviours by reaching into live objects. After waits it reads transforms,
 * textures and components, and in places it sets a position or calls a component's methods
 * directly to see how the component responds. Each test boots through Game.Start, Game.Hub or
 * CollectionsTests.Garden, so it depends on the scene state those helpers leave.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The components the scenes carry: scrollers, tweens, the tutorial mask, long press, auto destroy, counters, labels.</summary>
    public class ComponentTests
    {

        [Fact]
        public void OnTheLaunchScreenOneCharacterWaves()
        {
            Game.Start();
            Game.Wait(0.1f);
            // Exactly one child of the characters group is active.
            Assert.Single(Game.Find("Canvas/Characters").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
        }

        [Fact]
        public void OnTheHubTheDecorationTurnsTheGateBouncesInTheMaskCutsItsHoleAndTheVersionShows()
        {
            Game.Start();
            Game.Wait(3);
            Commands.Click("Canvas/Panel_Board/Image_Play");
            Game.Wait(2);
            // The tutorial overlay's mask texture is fully transparent at (100,100), inside the
            // cut-out, and 0.7 alpha at (10,10).
            Texture2D overlay = Game.Find("PopUpCanvas/Popup_Tutorial(Clone)/Overlay").GetComponent<SpriteMask>().baseTexture;
            Assert.Equal(0f, overlay.GetPixel(100, 100).a);
            Assert.Equal(0.7f, overlay.GetPixel(10, 10).a, 3);
            // Escape closes the tutorial so the hub behind it can be inspected.
            Commands.Key("Escape");

            float turned = Game.Find("Canvas/Layer2/Content/1/Windmill").transform.localEulerAngles.z;
            Game.Wait(1);
            // Two readings one second apart differ because the windmill keeps turning.
            Assert.NotEqual(turned, Game.Find("Canvas/Layer2/Content/1/Windmill").transform.localEulerAngles.z);
            // The first line of Show gives the path, a position with z 0 and the rotation.
            Assert.Matches(@"^Canvas/Layer2/Content/1/Windmill  pos=\(-?[\d.]+, -?[\d.]+, 0\)  rot=[\d.]+\r?$", Commands.Show("Canvas/Layer2/Content/1/Windmill").Split('\n')[0]);
            Commands.Click("PopUpCanvas/HUD/Button_Settings");
            Assert.Equal("v " + Application.version, Game.Find("PopUpCanvas/HUD/Panel_Settings/Bg/Text_Version").GetComponent<Text>().text);
            Commands.Click("PopUpCanvas/HUD/Panel_Settings/Bg/Button_Close");

            // A gate created directly starts above its resting place and settles at y 0 within 1.3
            // s.
            Utility.sharedInstance.CreateParentGate(new ParentGateInfo(), Game.Find("PopUpCanvas").transform);
            Game.Wait(0.1f);
            Transform gate = Game.Find("PopUpCanvas/ParentGate(Clone)").transform;
            Assert.True(gate.position.y > 1f);
            Game.Wait(1.2f);
            Assert.Equal(0f, gate.position.y, 2);
        }

        [Fact]
        public void TheBiosRowRecentresOnACharacterAndWrapsRound()
        {
            Game.Hub();
            Commands.Click("Canvas/Layer2/Content/5/HotspotBios");
            Game.Wait(0.1f);
            Transform row = Game.Find("PopUpCanvas/Panel_Bios/Characters/Content").transform;
            // Moving the row off centre makes the scroller recentre it at -400 and reorder the
            // children round the loop, leaving child 3 centred.
            row.localPosition = new Vector3(-520, 0, 0);
            Game.Wait(1);
            Assert.Equal(-400f, row.localPosition.x, 1);
            Assert.Equal(new[] { "Camille", "Emerson", "Kendall", "Willa", "Ashlynn" },
                row.Cast<Transform>().OrderBy(t => t.localPosition.x).Select(t => t.name));
            Assert.Equal(3, row.parent.GetComponent<ScrollCentering>().CenteredChild);
        }

        [Fact]
        public void TheGardensPagesStartAtTheFirstAndSnapAndItsItemsTakeALongPressAndEffectsGo()
        {
            CollectionsTests.Garden(ECHARACTER_TYPES.ASHLYNN);
            // The garden is opened twice, the second time on kept data, and the checks apply to
            // that later opening. Its pages start at 0, and -2150 snaps to -2048.
            CollectionsTests.Garden(ECHARACTER_TYPES.ASHLYNN, keepData: true);
            Transform pages = Game.Find("Canvas/ScrollRect/BgContent").transform;
            Assert.Equal(0f, pages.localPosition.x, 1);
            pages.localPosition = new Vector3(-2150, 0, 0);
            Game.Wait(0.2f);
            Assert.Equal(-2048f, pages.localPosition.x, 1);

            GameObject pet = CollectionsTests.Items()[1];
            // A 0.3 s hold is too short, and a drag begun after pointer down cancels the press. So
            // only the 0.6 s hold plays the check-mark sound.
            Commands.Hold(pet, 0.3f);
            Assert.False(Game.HasRoot("Audio: CheckMark"));
            ExecuteEvents.Execute<IPointerDownHandler>(pet, new PointerEventData(), (h, d) => h.OnPointerDown(d));
            ExecuteEvents.Execute<IBeginDragHandler>(pet, new PointerEventData(), (h, d) => h.OnBeginDrag(d));
            Game.Wait(0.6f);
            Assert.False(Game.HasRoot("Audio: CheckMark"));
            Commands.Hold(pet, 0.6f);
            Assert.True(Game.HasRoot("Audio: CheckMark"));

            Commands.Click("Canvas/HUD/Button_Collections");
            Game.Wait(0.5f);
            Commands.Drag("Canvas/Collections/Collections/PetsTray(Clone)/Group1/Slot1", "Canvas/ScrollRect/CollectionContent");
            Transform placed = CollectionsTests.Items().Last().transform;
            // A newly placed item carries its effect only for a while. After 2.1 s the effect is
            // gone.
            Assert.NotNull(placed.Find("PlacedEffect(Clone)"));
            Game.Wait(2.1f);
            Assert.Null(placed.Find("PlacedEffect(Clone)"));
        }

        [Fact]
        public void TheTeaPartysStickerCountCountsEachNewStickerAndResets()
        {
            Game.Hub(owned: "com.galvivan.welliewishers.game2");
            Commands.Click("Canvas/Layer2/Content/2/HotspotTeaParty");
            Game.Wait(1.5f);
            StickersMultiTouchCount count = Game.Find("Canvas/ashlynn/Panel_Items/TeaPot/Stickers").GetComponent<StickersMultiTouchCount>();
            // Names are counted once each: 1 twice and then 2 gives a count of 2, with the last
            // name kept. Passing 0 resets both the count and the name.
            count.SetStickerValues("1", 1);
            count.SetStickerValues("1", 1);
            count.SetStickerValues("2", 1);
            Assert.Equal((2, "2"), (count.GetStickersCount(), count.GetStickerName()));
            count.SetStickerValues("2", 0);
            Assert.Equal((0, ""), (count.GetStickersCount(), count.GetStickerName()));
        }
    }
}
