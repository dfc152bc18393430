// The NovelPart scene: the story reader's objects, as the scene file would hold them.
using UnityEngine;
using UnityEngine.UI;
using static Example.Parts;

namespace Example
{
    public static partial class Scenes
    {
        static ChangeImage Changeable(GameObject go, string path, float alpha = 0, GameObject synchro = null)
        {
            go.Img(null, alpha);
            var change = go.Add<ChangeImage>();
            change.file_path = path;
            if (synchro != null) go.Add<AlphaSynchroImage>().synchro_obj = synchro;
            return change;
        }

        static NameText NameBox(string box, string name, float y)
        {
            var boxObject = Obj(box, null, -200, y, 240, 60);
            boxObject.Img(Art("Texture/Novel/name_player"), 0);
            var nameObject = Obj(name, boxObject, 0, 0, 220, 50);
            Words(nameObject, boxObject);
            var text = nameObject.Add<NameText>();
            text.background = new[] { Art("Texture/Novel/name_player"), Art("Texture/Novel/name_heroine") };
            text.name_color = new[] { new Color(0.2f, 0.2f, 0.6f, 1), new Color(0.6f, 0.2f, 0.3f, 1) };
            return text;
        }

        static Flash Arrow(string name, float y)
        {
            var go = Obj(name, null, 300, y, 40, 40);
            go.Img(Art("Texture/Novel/arrow"), 0);
            return go.Add<Flash>();
        }

        static TextScroll TextBox(string box, string text, float y, GameObject collider, Flash flash, float alpha)
        {
            var boxObject = Obj(box, null, 0, y, 700, 300);
            boxObject.Img(Art("Texture/Novel/textbox"), alpha);
            var textObject = Obj(text, boxObject, 0, 0, 660, 260);
            Words(textObject, boxObject);
            var scroll = textObject.Add<TextScroll>();
            scroll.obj_collider = collider;
            scroll.flash = flash;
            return scroll;
        }

        static void NovelPart()
        {
            var background = Obj("Background", null, 0, 0, 720, 1280);
            Changeable(background, "Texture/Background/", 1);

            var heroine = Obj("HeroineBack", null, -250, -250, 300, 300);
            heroine.Img(Art("Texture/Novel/heroine_back"), 0);
            var body = Obj("body", heroine, 0, 0, 300, 300);
            Changeable(body, "Texture/Heroine/", 0, heroine);
            foreach (var part in new[] { "mouth", "eye", "brow", "effect_A", "effect_B" })
                Changeable(Obj(part, body), "Texture/Heroine/", 0, heroine);

            var boy = Obj("Boy", null, 0, 0, 600, 1200);
            Changeable(boy, "Texture/Boy/");
            foreach (var part in new[] { "arm", "eye", "mouth", "brow", "effect_A", "effect_B" })
                Changeable(Obj(part, boy), "Texture/Boy/", 0, boy);
            boy.Add<Boy>();

            var tapArea = Obj("TapArea", null, 0, 0, 720, 1280);
            tapArea.Img(null, 0);
            tapArea.Add<TapDetection>();

            var arrow = Arrow("Arrow", -560);
            var normal = TextBox("TextBox", "Text", -450, tapArea, arrow, 1);
            var name = NameBox("NameBox", "Name", -280);

            var still = Obj("Still", null, 0, 0, 720, 1280);
            still.Img(null, 0);
            still.Add<IgnoreTap>();
            still.Add<TapDetection>();
            var stillScript = still.Add<Still>();
            var stillArrow = Arrow("StillArrow", -560);
            var stillText = TextBox("StillTextBox", "StillText", -450, still, stillArrow, 0);
            var textbox = stillText.transform.parent.gameObject.Add<Textbox>();
            textbox.up_pos = new Vector3(0, 450, 0);
            textbox.down_pos = new Vector3(0, -450, 0);
            var stillName = NameBox("StillNameBox", "StillName", -280);

            var choices = Obj("Choices");
            var choicesMgr = choices.Add<ChoicesMgr>();
            for (int i = 1; i <= 2; i++)
            {
                var c = Obj("Choices_" + i, choices, -800, 150 - 200 * i, 600, 120);
                c.Img(Art("Texture/Novel/choice"));
                c.Add<TapDetection>();
                var choice = c.Add<Choices>();
                choice.text_color_A = new Color(0, 0, 0, 1);
                choice.text_color_B = new Color(0.5f, 0.5f, 0.5f, 1);
                choice.count = 10;
                choice.second = 0.3f;
                choice.start_pos = new Vector3(-800, 150 - 200 * i, 0);
                choice.end_pos = new Vector3(0, 150 - 200 * i, 0);
                Words(Obj("Text", c, 0, 0, 560, 100), c);
            }

            var menu = Obj("Menu", null, 300, 580, 400, 100);
            menu.Img(Art("Texture/Novel/menu"));
            var logField = Obj("LogField", null, 0, 0, 700, 1100);
            logField.Img(null, 0, 0);
            logField.Add<IgnoreTap>();
            var logText = Obj("LogText", logField, 0, 0, 660, 1000);
            logText.Txt().color = new Color(1, 1, 1, 1);
            logText.Add<IgnoreTap>();
            logText.Add<LogText>();
            var logExit = Obj("LogExit", null, 300, 580, 80, 80);
            logExit.Img(Art("Texture/Novel/log_exit"), 0);
            logExit.Add<IgnoreTap>();
            logExit.Add<TapDetection>();

            var triangle = Obj("triangle", menu, -170, 0, 60, 60);
            triangle.Img(Art("Texture/Novel/triangle"));
            triangle.Add<IgnoreTap>();
            triangle.Add<TapDetection>();
            triangle.Add<Timer>();
            var menuScript = triangle.Add<Menu>();
            menuScript.second = 0.3f;
            menuScript.start_pos = 300;
            menuScript.end_pos = 100;
            menuScript.obj_log_text = logText;
            menuScript.obj_log_exit = logExit;
            foreach (var (item, x) in new[] { ("rireki", -60f), ("skip", 40f), ("hide", 140f) })
            {
                var b = Obj(item, menu, x, 0, 90, 60);
                b.Img(Art("Texture/Novel/" + item));
                b.Add<IgnoreTap>();
                b.Add<TapDetection>();
            }

            var black = Obj("Blackout", null, 0, 0, 720, 1280);
            black.Img(null, 0, 0);
            black.Add<IgnoreTap>();
            black.Add<TapDetection>();
            var blackout = black.Add<Blackout>();

            var mgrObject = Obj("NovelPartMgr");
            mgrObject.Add<Timer>();
            var mgr = mgrObject.Add<NovelPartMgr>();
            mgr.obj_background = background;
            mgr.obj_blackout = black;
            mgr.obj_nomal_text = normal.gameObject;
            mgr.obj_nomal_name = name.gameObject;
            mgr.obj_normal_arrow = arrow;
            mgr.still_back = stillScript;
            mgr.obj_still_text = stillText.gameObject;
            mgr.obj_still_name = stillName.gameObject;
            mgr.obj_still_arrow = stillArrow;
            mgr.obj_boy = boy;
            mgr.obj_heroine_back = heroine;
            mgr.obj_choices_mgr = choices;
            mgr.obj_menu = menu;
            LoadIcon();
            Audio();
        }
    }
}
