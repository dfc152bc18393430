/*
 * Drives the home, shop and item scenes with scripted commands sent to Do, whose returned text is
 * checked, and then reads the saved item counts and gauge directly. Every test starts from Home,
 * which seeds heart, candy and capsule counts before Home_B loads, so each asserted count follows
 * from that seed. The shop tests spend hearts to buy candies and capsules, and the item tests
 * spend candies and capsules on the captured character's gauge.
 */
using UnityEngine;
using Xunit;
using static SaveDataConstNumber;

namespace Tests
{
    public class ShopItemTests : Game
    {
        /// <summary>
        /// Reads the stored count of one item, so assertions see the saved data rather than what is
        /// on screen.
        /// </summary>
        static int Have(Itemname item) => DataManager.ItemData.GetItemData(item);

        /// <summary>
        /// Boot runs first so that the character change and item additions apply to fresh data, and
        /// the scene loads last so that it reads the seeded counts.
        /// </summary>
        void Home(int hearts, int candies = 0, int capsules = 0)
        {
            Boot();
            DataManager.CharacterData.ChangeCaptureCharacter(CharacterName.Setsuna);
            var items = DataManager.ItemData;
            items.PlusItem(Itemname.heart, hearts);
            items.PlusItem(Itemname.candy, candies);
            items.PlusItem(Itemname.capsule, capsules);
            Do("scene Home_B", "wait 1");
        }

        [Fact]
        public void FirstVisitShowsTheDescriptionThenBuysAndReturns()
        {
            Home(20);
            var seen = Do("tap GoShop", "wait 2", "look");
            Assert.Contains("scene: ItemDescription", seen);
            Assert.Contains("image ItemDescriptionDialog item_description tap", seen);
            // The first Plus tap, made while the description dialog is open, still counts, which
            // is why a single later tap makes the counter read 02.
            Do("tap Candy/Plus", "wait 0.2", "tap ItemDescriptionDialog", "wait 0.5");
            Assert.DoesNotContain("ItemDescriptionDialog", Do("look"));
            Assert.True(DataManager.IsShowItemDescriptionDialog());
            Do("tap Candy/Plus", "wait 0.2");
            Assert.Contains("text Candy/Buy: 02", Do("look"));
            Do("tap ShopMgr", "wait 0.2");
            Assert.Equal(2, Have(Itemname.candy));
            // Starting from 20 hearts, two candies leave 10, so each candy costs 5 hearts, and the
            // buy counter goes back to 00.
            Assert.Equal(10, Have(Itemname.heart));
            Assert.Contains("text Candy/Buy: 00", Do("look"));
            Assert.Contains("scene: Home_B", Do("tap ReturnButton", "wait 2"));
            // The shown flag is now set, so a second visit skips the description dialog.
            Assert.DoesNotContain("ItemDescription", Do("tap GoShop", "wait 2"));
        }

        [Fact]
        public void PurchaseNeverPassesTheHeartsLeft()
        {
            Home(7);
            // Marks the description as already seen, so the shop opens without the dialog.
            DataManager.ShowEndItemDescriptionDialog();
            // Minus at zero stays at zero. Seven hearts pay for one candy but not two, and the 2
            // hearts left are not enough for a capsule.
            Do("tap GoShop", "wait 2", "tap Candy/Minus", "tap Candy/Plus", "tap Candy/Plus", "tap Capsule/Plus", "wait 0.2");
            var seen = Do("look");
            Assert.Contains("text Candy/Buy: 01", seen);
            Assert.Contains("text Capsule/Buy: 00", seen);
            Do("tap ShopMgr", "wait 0.2");
            Assert.Equal(1, Have(Itemname.candy));
            Assert.Equal(0, Have(Itemname.capsule));
            Assert.Equal(2, Have(Itemname.heart));
        }

        [Fact]
        public void CandiesRaiseTheGaugeAndTheOtherRowFades()
        {
            // With two candies held, three Plus taps stop at 02, and once candies are chosen the
            // capsule row refuses taps.
            Home(0, 2, 1);
            var seen = Do("tap GoItem", "wait 1", "look");
            Assert.Contains("scene Item", seen);
            Assert.Contains("image GoItem item_B", seen);
            Assert.DoesNotContain("NoItem", seen);
            Do("tap Candy/Plus", "tap Candy/Plus", "tap Candy/Plus", "wait 0.2");
            seen = Do("look");
            Assert.Contains("text ItemDialog/Candy/Use: 02", seen);
            Assert.Contains("blocked Capsule/Plus", Do("tap Capsule/Plus"));
            Do("tap ItemDialog/Ok", "wait 0.5");
            // The gauge starts at 50 after Home, as ExitUsesNothing shows, so using two candies
            // raises it to 60.
            Assert.Equal(60, DataManager.CharacterData.Getgauge(CharacterName.Setsuna));
            Assert.Equal(0, Have(Itemname.candy));
            // The item scene closes by itself within 4 seconds, after which the GoItem icon
            // switches to item_A.
            seen = Do("wait 4", "look");
            Assert.DoesNotContain("scene Item", seen);
            Assert.Contains("image GoItem item_A", seen);
            Assert.Contains("text Gauge/Dark: 60%", seen);
        }

        [Fact]
        public void WithNoItemsOnlyTheNoItemTextShows()
        {
            Home(0);
            var seen = Do("tap GoItem", "wait 1", "look");
            Assert.Contains("text ItemDialog/NoItem", seen);
            Assert.DoesNotContain("ItemDialog/Candy", seen);
        }

        [Fact]
        public void ExitUsesNothing()
        {
            // Exit discards the chosen capsule, so both the stored count and the gauge stay as
            // seeded.
            Home(0, 0, 2);
            Do("tap GoItem", "wait 1", "tap Capsule/Plus", "wait 0.2", "tap ItemDialog/Exit", "wait 0.5");
            Assert.Equal(2, Have(Itemname.capsule));
            Assert.Equal(50, DataManager.CharacterData.Getgauge(CharacterName.Setsuna));
            Assert.DoesNotContain("scene Item", Do("look"));
        }
    }
}
