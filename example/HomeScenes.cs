// Home_B, Tutorial_Home_B, SelectCharacter and Karute.
using UnityEngine;
using UnityEngine.UI;
using static Example.Parts;

namespace Example
{
    public static partial class Scenes
    {
        static GameObject TouchButton(string name)
        {
            var go = Engine.Prefab(name);
            ((RectTransform)go.transform).sizeDelta = new Vector2(200, 120);
            go.Img(Art("Texture/Home/salon_" + name));
            go.Add<PolygonCollider2D>();
            return go;
        }

        static void Home_B()
        {
            var boyTap = Obj("BoyTap", null, 0, 0, 500, 800);
            boyTap.Img(null, 0);
            boyTap.Add<TapDetection>();

            var serif = Obj("Serif", null, 0, -450, 700, 250);
            serif.Img(Art("Texture/Home/serif"));
            var text = Obj("Text", serif, 0, 0, 660, 220);
            text.Txt();
            var scroll = text.Add<TextScroll>();
            scroll.obj_collider = boyTap;
            var boy = Obj("Boy", null, 0, 0, 600, 1200);
            Changeable(boy, "Texture/Boy/");
            foreach (var part in new[] { "arm", "brow", "eye", "mouth", "effect_A", "effect_B" })
                Changeable(Obj(part, boy), "Texture/Boy/");
            boy.Add<Boy>();
            var home = boy.Add<HomeMgr>();

            home.scroll = scroll;

            var tap = Obj("CharacterTap").Add<CharacterTap>();
            Set(tap, "character", boy);
            Gauge();
            HeartNum();
            HeartTime();
            SceneButton("StoryMap", "StoryMap", -280, -200);
            SceneButton("Bookshelf", "Bookshelf", -280, -320);
            SceneButton("Gallery", "Gallery", 280, -200).gameObject.Add<CollectionMgr>();
            SceneButton("Config", "Config", 280, -320);
            SceneButton("Karute", "Karute", 280, -80);

            var salon = Obj("SalonButton", null, -280, -80, 200, 120);
            var touch = salon.Add<ButtonTouch>();
            touch.before_button = TouchButton("before");
            touch.after_button = TouchButton("after");
            touch.scene = "Salon";

            var shop = Obj("GoShop", null, -280, 450, 120, 120);
            shop.Img(Art("Texture/Home/shop"));
            shop.Add<TapDetection>();
            shop.Add<GoShop>();
            var item = Obj("GoItem", null, -140, 450, 120, 120);
            var itemTap = item.Add<TapDetection>();
            itemTap.image_A = Art("Texture/Home/item_A");
            itemTap.image_B = Art("Texture/Home/item_B");
            item.Img(itemTap.image_A);
            item.Add<GoItem>();

            var heartDialog = HeartDialog();
            var share = Obj("Share", null, 140, 450, 120, 120);
            share.Img(Art("Texture/Home/share"));
            share.Add<TapDetection>();
            share.Add<IgnoreTap>();
            var sharer = share.Add<ShareController>();
            sharer.text = Obj("ShareText", share, 0, 0, 10, 10).Txt("#romance_novel", 0);
            sharer.dialog = heartDialog;
            sharer.URL = "https://example.com/romance-novel";
            var twitter = Obj("Twitter", null, 280, 450, 120, 120);
            twitter.Img(Art("Texture/Home/twitter"));
            twitter.Add<TapDetection>();
            twitter.Add<GoTwitter>().twitter_url = "https://twitter.com/";
            LoadIcon();
            Audio();
        }

        static void Tutorial_Home_B()
        {
            Home_B();
            var tutorial = Obj("TutorialHome", null, 0, 0, 720, 1280);
            tutorial.Img(Art("Texture/Tutorial/home"));
            tutorial.Add<TapDetection>();
            tutorial.Add<Tutorial_Home>();
        }

        static void SelectCharacter()
        {
            var select = Obj("Select", null, 0, 0, 720, 1280);
            select.Img(Art("Texture/Select/background"));
            select.Add<TapDetection>();
            select.Add<IgnoreTap>();
            var selector = select.Add<SelectCharacter>();
            var scroll = Obj("Scroll", select, 0, 0, 720, 1000);
            var infinite = scroll.Add<ScrollInfinite>();
            selector.obj_scroll_infite = scroll;
            infinite.ITEM_NUM = 3;
            infinite.item_width = 720;
            infinite.speed = 7200;
            for (int i = 0; i < 3; i++)
                Obj(i.ToString(), scroll, 0, 0, 600, 1000).Img(Art("Texture/Select/" + (SaveDataConstNumber.CharacterName)i));
            var dialog = Dialog("Dialog", new[] { Art("Texture/Dialog/select") });
            selector.obj_dialog_charaname = Words(Obj("Name", dialog.gameObject, 0, 60, 500, 60), dialog.gameObject);
            selector.scene = "Home_B";
            selector.BGM = Clip("BGM/home");
            LoadIcon();
            Audio();
        }

        static void Karute()
        {
            var buttons = new System.Collections.Generic.List<CharaChangeButton>();
            for (int i = 1; i <= 5; i++)
            {
                var parent = Obj(i.ToString(), null, -300 + 150 * (i - 1), 200, 140, 300);
                var button = Obj("Button", parent, 0, 0, 140, 300);
                button.Img(Art("Texture/Karute/" + (SaveDataConstNumber.CharacterName)(i - 1)));
                button.Add<TapDetection>();
                button.Add<IgnoreTap>();
                buttons.Add(button.Add<CharaChangeButton>());
            }
            var dialog = Dialog("Dialog", new[] { Art("Texture/Dialog/route") });
            var text = Words(Obj("Text", dialog.gameObject, 0, 40, 520, 240), dialog.gameObject);
            foreach (var b in buttons) b.obj_dialog_text = text;
            SceneButton("Home", "Home_B", -300, -580);
            LoadIcon();
            Audio();
        }
    }
}
