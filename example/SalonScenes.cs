// The salon (Salon) and its tutorial (Tutorial_Salon).
using UnityEngine;
using UnityEngine.UI;
using static Example.Parts;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the boy picture SD with two heart children above it and one animation script,
        /// tutorial or normal, both given the same dialog and hearts; IgnoreTap is always added,
        /// which Tutorial_Salon looks up.
        /// </summary>
        static GameObject SalonBoy(GetHeartDialog dialog, bool tutorial)
        {
            var sd = Obj("SD", null, 0, -100, 400, 400);
            sd.Img(Art("Texture/Salon/sd"));
            sd.Add<TextureAnimation>();
            sd.Add<TapDetection>();
            sd.Add<IgnoreTap>();
            sd.Add<Timer>();
            var heart1 = Obj("heart_1", sd, -100, 220, 60, 60).Img(Art("Texture/Salon/heart"), 0);
            var heart2 = Obj("heart_2", sd, 100, 220, 60, 60).Img(Art("Texture/Salon/heart"), 0);
            if (tutorial)
            {
                var anim = sd.Add<Tutorial_BoyAnim>();
                anim.obj_dialog = dialog.gameObject; anim.heart_1 = heart1; anim.heart_2 = heart2;
            }
            else
            {
                var anim = sd.Add<BoyAnim>();
                anim.obj_dialog = dialog.gameObject; anim.heart_1 = heart1; anim.heart_2 = heart2;
            }
            return sd;
        }

        /// <summary>
        /// Builds the TV with an ad dialog of two pictures and a message text; IgnoreTap is added
        /// only for the tutorial, and give_up_second is 3.
        /// </summary>
        static GameObject SalonTV(GetHeartDialog dialog, bool tutorial)
        {
            var tv = Obj("TV", null, 200, 300, 240, 180);
            tv.Img(Art("Texture/Salon/tv"));
            tv.Add<TapDetection>();
            if (tutorial) tv.Add<IgnoreTap>();
            var ads = tv.Add<ShowAds>();
            ads.obj_dialog_tv = Dialog("TVDialog", new[] { Art("Texture/Salon/Dialog/ad_failed"), Art("Texture/Salon/Dialog/CM") }).gameObject;
            ads.obj_dialog_sd = dialog.gameObject;
            ads.obj_text_1 = Obj("AdText", ads.obj_dialog_tv, 0, 40, 500, 80).Txt("広告を読み込めませんでした", 0).gameObject;
            ads.give_up_second = 3;
            return tv;
        }

        /// <summary>
        /// The normal salon: manager with its background music, boy, TV, heart count and timer, and
        /// a Home button leading to Home_B.
        /// </summary>
        static void Salon()
        {
            Obj("SalonMgr").Add<SalonMgr>().BGM = Clip("BGM/salon");
            var dialog = HeartDialog();
            SalonBoy(dialog, false);
            SalonTV(dialog, false);
            HeartNum();
            HeartTime();
            SceneButton("Home", "Home_B", -300, -580);
            LoadIcon();
            Audio();
        }

        static void Tutorial_Salon()
        {
            var dialog = HeartDialog();
            // Boy and TV are built in tutorial mode so both carry IgnoreTap; the
            // GetComponent<IgnoreTap> calls below would give null otherwise.
            var sd = SalonBoy(dialog, true);
            var tv = SalonTV(dialog, true);
            // Arrow 1 sits above the boy (x 0) and arrow 2 above the TV (x 200).
            Obj("Tutorial_Arrow_1", null, 0, 150, 60, 60).Img(Art("Texture/Tutorial/arrow"), 0);
            Obj("Tutorial_Arrow_2", null, 200, 450, 60, 60).Img(Art("Texture/Tutorial/arrow"), 0);
            var text = Obj("TutorialText", null, 0, -450, 700, 200).Txt();
            var mgr = Obj("Tutorial_Salon");
            mgr.Add<Timer>();
            var tutorial = mgr.Add<Tutorial_Salon>();
            tutorial.SD = sd.GetComponent<IgnoreTap>();
            tutorial.TV = tv.GetComponent<IgnoreTap>();
            tutorial.heart_dialog = dialog;
            // The TV dialog is reached through the ShowAds field that SalonTV filled.
            tutorial.tv_dialog = tv.GetComponent<ShowAds>().obj_dialog_tv.GetComponent<Dialog>();
            tutorial.obj_text = text;
            tutorial.text_1 = "ここはサロン。ハートが貯まる場所だよ。";
            tutorial.text_2 = "ハートはストーリーを読むのに使うよ。";
            tutorial.text_3 = "テレビで広告を見ると、ハートがもらえるよ。";
            // text_4 holds two lines where the other texts hold one.
            tutorial.text_4 = new[] { "ハートは一時間ごとに貯まるよ。", "さあ、物語の続きへ行こう。" };
            HeartNum();
            HeartTime();
            LoadIcon();
            Audio();
        }
    }
}
