// Bookshelf, Gallery, Config, Ending, PlayAgain and CommingSoon.
using UnityEngine;
using UnityEngine.UI;
using static Example.Parts;

namespace Example
{
    public static partial class Scenes
    {
        static void Bookshelf()
        {
            var text = Engine.Prefab("Text");
            text.Txt();
            var book = Engine.Prefab("Book");
            ((RectTransform)book.transform).sizeDelta = new Vector2(90, 180);
            book.Img(Art("Texture/Bookshelf/book_closed"));
            book.Add<TapDetection>();
            book.Add<IgnoreTap>();
            var script = book.Add<Book>();
            script.text_origin = text;
            script.image_closed = book.GetComponent<Image>().sprite;
            script.end_image_closed = Art("Texture/Bookshelf/end_closed");
            script.image_open_list = new Sprite[7];
            for (int i = 0; i < 7; i++) script.image_open_list[i] = Art("Texture/Bookshelf/book_open_" + (SaveDataConstNumber.CharacterName)((i + 5) % 6));
            var escape = Engine.Prefab("Escape");
            escape.Img(Art("Texture/Bookshelf/escape"));
            var dream = Engine.Prefab("DayDream");
            dream.Img(Art("Texture/Bookshelf/day_dream"));

            var shelf = Obj("Shelf", null, 360, -640, 720, 2400);
            shelf.Img(Art("Texture/Bookshelf/shelf"));
            var mgr = shelf.Add<BookMgr>();
            mgr.book_origin = book;
            mgr.book_escape = escape;
            mgr.book_day_dream = dream;
            mgr.start_x = -560;
            mgr.book_stage_y = new[] { 500, 250, 0, -250, -500 };
            mgr.story_count_zero = 4;
            mgr.story_count_sub = 2;
            mgr.story_count_main = new[] { 3, 3, 3, 3, 2 };
            mgr.end_pos_main = new[] { new Vector2(3, 5), new Vector2(4, 5), new Vector2(5, 5), new Vector2(6, 5), new Vector2(7, 5) };
            string[] tabs = { "None", "Setsuna", "Karuma", "Tayuta", "Touya", "Kisaragi" };
            for (int i = 0; i < tabs.Length; i++)
            {
                var tab = Obj(tabs[i], null, -300 + 120 * i, 580, 110, 80);
                tab.Img(Art("Texture/Bookshelf/tab_" + tabs[i]));
                tab.Add<TapDetection>();
                tab.Add<IgnoreTap>();
                var tag = tab.Add<Tag>();
                tag.character = i == 0 ? SaveDataConstNumber.CharacterName.None : (SaveDataConstNumber.CharacterName)(i - 1);
                tag.image_nomal = tab.GetComponent<Image>().sprite;
                tag.image_hilight = Art("Texture/Bookshelf/tab_" + tabs[i] + "_on");
            }
            SceneButton("Home", "Home_B", -300, -580);
            LoadIcon();
            Audio();
        }

        static void Gallery()
        {
            var thumbnail = Engine.Prefab("Thumbnail");
            ((RectTransform)thumbnail.transform).sizeDelta = new Vector2(100, 100);
            thumbnail.Img(Art("Texture/StillGallery/locked"));
            thumbnail.Add<TapDetection>();
            thumbnail.Add<IgnoreTap>();
            thumbnail.Add<Thumbnail>();
            var mgr = Obj("ThumbnailMgr").Add<ThumbnailMgr>();
            mgr.obj_thumbnail = thumbnail;
            mgr.start_pos = new Vector2(-290, 400);
            mgr.dist = new Vector2(116, -200);
            var still = Obj("Still", null, 0, 0, 720, 1280);
            still.Img(null, 0);
            still.Add<TapDetection>();
            still.Add<IgnoreTap>();
            mgr.obj_still = still;
            Set(mgr, "return_button", SceneButton("ReturnButton", "Home_B", -300, -580).gameObject);
            Obj("GalleryTag", null, 0, -200, 600, 60).Img(Art("Texture/StillGallery/sub_tag")).gameObject.Add<GalleryTag>();
            LoadIcon();
            Audio();
        }

        static void Config()
        {
            var bgm = Obj("BgmVolume", null, 0, 300, 500, 60);
            var bgmSlider = bgm.Add<Slider>();
            bgmSlider.maxValue = 10;
            var bgmVolume = bgm.Add<BgmVolume>();
            bgmSlider.onValueChanged.AddListener(_ => bgmVolume.Change());
            var se = Obj("SeVolume", null, 0, 150, 500, 60);
            var seSlider = se.Add<Slider>();
            seSlider.maxValue = 10;
            var seVolume = se.Add<SeVolume>();
            seSlider.onValueChanged.AddListener(_ => seVolume.Change());

            var name = Obj("Name", null, 0, 0, 400, 60);
            name.Img(Art("Texture/Config/name_field"));
            var field = name.Add<InputField>();
            field.textComponent = Obj("Text", name, 0, 0, 380, 50).Txt();
            name.Add<BoxCollider2D>();
            var nameInput = name.Add<NameInput>();
            field.onEndEdit.AddListener(_ => nameInput.SaveName());

            var show = Obj("ShowPlayer", null, 0, -150, 300, 60);
            show.Img(Art("Texture/Config/show_player"));
            var tap = show.Add<TapDetection>();
            tap.each_tap_to_change = true;
            tap.image_A = show.GetComponent<Image>().sprite;
            tap.image_B = Art("Texture/Config/hide_player");
            show.Add<ShowPlayerName>();

            var reset = Obj("Reset", null, -150, -300, 200, 80);
            reset.Img(Art("Texture/Config/reset"));
            var button = reset.Add<Button>();
            var resetButton = reset.Add<ResetButton>();
            button.onClick.AddListener(resetButton.OnClick);
            var delete = Obj("DeletePrefs", null, 150, -300, 200, 80);
            delete.Img(Art("Texture/Config/delete"));
            delete.Add<TapDetection>();
            delete.Add<DeletePrefs>();
            SceneButton("Home", "Home_B", -300, -580);
            LoadIcon();
            Audio();
        }

        static void Ending()
        {
            var player = Obj("MediaPlayer", null, 0, 0, 720, 1280);
            var media = player.Add<MediaPlayerCtrl>();
            var thanks = Obj("Thanks", null, 0, 0, 720, 1280);
            thanks.Img(Art("Texture/Ending/thanks"), 0);
            thanks.Add<TapDetection>();
            thanks.Add<IgnoreTap>();
            var go = Obj("Ending");
            go.Add<Timer>();
            var audio = go.Add<AudioSource>();
            audio.clip = Clip("BGM/ending");
            audio.volume = 0.5f;
            var ending = go.Add<Ending>();
            ending.thanks_image = thanks;
            ending.audio = audio;
            ending.MediaControl = media;
            Audio();
        }

        static void PlayAgain()
        {
            var go = Obj("PlayAgain");
            go.Add<Timer>();
            var again = go.Add<PlayAgain>();
            again.text = Obj("Text", null, 0, 200, 600, 100).Txt("もう一度遊びますか？", 0);
            again.obj_charaselect = Obj("CharaSelect", null, -150, -100, 250, 100);
            again.obj_charaselect.Img(Art("Texture/PlayAgain/chara_select"), 0);
            again.obj_charaselect.Add<TapDetection>();
            again.obj_playagain = Obj("Again", null, 150, -100, 250, 100);
            again.obj_playagain.Img(Art("Texture/PlayAgain/play_again"), 0);
            again.obj_playagain.Add<TapDetection>();
            LoadIcon();
            Audio();
        }

        static void CommingSoon()
        {
            var go = Obj("CommingSoon", null, 0, 0, 720, 1280);
            go.Img(null, 1, 0);
            go.Add<Timer>();
            go.Add<TapDetection>();
            var soon = go.Add<CommingSoon>();
            var flash = Obj("TapToTitle", null, 0, -500, 400, 80);
            flash.Img(Art("Texture/CommingSoon/tap"), 0);
            soon.flash = flash.Add<Flash>();
            soon.BGM = Clip("BGM/home");
            Audio();
        }
    }
}
