// The shop (Shop), its first-visit description (ItemDescription) and the items dialog (Item).
using UnityEngine;
using UnityEngine.UI;
using static Example.Parts;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Adds Plus at x 200 and Minus at x 80 as children of the row, each with a lower-cased
        /// picture such as Texture/Item/plus and a TapDetection; with synchro each also follows the
        /// row through AlphaSynchroImage. The row itself is returned.
        /// </summary>
        static GameObject PlusMinus(GameObject row, bool synchro)
        {
            foreach (var (name, x) in new[] { ("Plus", 200f), ("Minus", 80f) })
            {
                var b = Obj(name, row, x, 0, 80, 80);
                b.Img(Art("Texture/Item/" + name.ToLowerInvariant()));
                b.Add<TapDetection>();
                if (synchro) b.Add<AlphaSynchroImage>().synchro_obj = row;
            }
            return row;
        }

        static void Shop()
        {
            var items = new ShopItem[2];
            var kinds = new[] { SaveDataConstNumber.Itemname.candy, SaveDataConstNumber.Itemname.capsule };
            for (int i = 0; i < 2; i++)
            {
                // Rows step down by 250, Candy at y 200 and Capsule at y -50; the name follows
                // kinds[i], and the picture path uses the enum name, as in Texture/Shop/candy.
                var row = Obj(i == 0 ? "Candy" : "Capsule", null, 0, 200 - 250 * i, 640, 200);
                row.Img(Art("Texture/Shop/" + kinds[i]));
                PlusMinus(row, false);
                var heart = Obj("Heart", row, -100, -60, 80, 40);
                heart.Img(Art("Texture/Shop/heart"));
                Obj("Need", heart, 50, 0, 80, 40).Txt();
                var item = row.Add<ShopItem>();
                item.item = kinds[i];
                // Both counts start as the text 00.
                item.obj_have_num = Obj("Have", row, -200, 0, 80, 40).Txt("00").gameObject;
                item.obj_item_num = Obj("Buy", row, 140, 0, 80, 40).Txt("00").gameObject;
                items[i] = item;
            }
            var decide = Obj("ShopMgr", null, 150, -400, 200, 100);
            decide.Img(Art("Texture/Shop/decide"));
            decide.Add<TapDetection>();
            // ShopMgr gets the rows in the order candy, capsule.
            decide.Add<ShopMgr>().shop_item = items;
            var back = Obj("ReturnButton", null, -150, -400, 200, 100);
            back.Img(Art("Texture/Shop/return"));
            back.Add<TapDetection>();
            HeartNum();
            LoadIcon();
            Audio();
        }

        static void ItemDescription()
        {
            var dialog = Obj("ItemDescriptionDialog", null, 0, 0, 600, 800);
            dialog.Img(Art("Texture/Shop/item_description"));
            // The collider gives the dialog an area to be hit, sized from the object's 600 by 800
            // rectangle.
            dialog.Add<BoxCollider2D>();
            dialog.Add<DialogClose>();
        }

        static void Item()
        {
            var dialog = Dialog("ItemDialog", new[] { Art("Texture/Item/dialog") });
            var items = new ItemItem[2];
            var kinds = new[] { SaveDataConstNumber.Itemname.candy, SaveDataConstNumber.Itemname.capsule };
            for (int i = 0; i < 2; i++)
            {
                // Rows sit inside the dialog 150 apart: Candy at y 100, Capsule at y -50.
                var row = Obj(i == 0 ? "Candy" : "Capsule", dialog.gameObject, 0, 100 - 150 * i, 520, 120);
                row.Img(Art("Texture/Item/" + kinds[i]));
                PlusMinus(row, true);
                var item = row.Add<ItemItem>();
                item.item = kinds[i];
                item.obj_have_num = Words(Obj("Have", row, -200, 0, 80, 40), row, "00");
                item.obj_item_num = Words(Obj("Use", row, 140, 0, 80, 40), row, "00");
                items[i] = item;
            }
            // ItemMgr sits on its own object and reaches the dialog, the two rows and the
            // empty-state text through its fields.
            var mgr = Obj("ItemMgr").Add<ItemMgr>();
            mgr.dialog = dialog;
            mgr.have_item = items;
            mgr.no_item = Obj("NoItem", dialog.gameObject, 0, 0, 400, 60).Txt("アイテムを持っていません", 0);
        }
    }
}
