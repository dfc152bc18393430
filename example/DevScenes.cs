// The gradient title (Title) and the developers' scenes: FaceTest, FaceTestBoy, ChangePng,
// TextTest, Test and RandomTest.
using UnityEngine;
using UnityEngine.UI;
using static Example.Parts;

namespace Example
{
    public static partial class Scenes
    {
        static void Title()
        {
            var main = Obj("Title", null, 0, 0, 720, 1280);
            main.Img();
            main.Add<UiEffect.GradientAlpha>().gradientOffsetVertical = 1;
            var tapToStart = Obj("TapToStart", null, 0, -400, 400, 80);
            tapToStart.Img(Art("Texture/Title/tap_to_start"));
            var circle = Obj("Circle", null, 0, 0, 100, 100);
            circle.Img(Art("Texture/Title/circle"));
            var music = Obj("Title_BGM");
            var source = music.Add<AudioSource>();
            source.clip = Clip("BGM/title");
            source.loop = true;
            music.Add<Singleton_BGM>().stop_scene = new[] { "Ending", "PlayAgain", "Movie", "NameInput", "NovelPart", "SelectCharacter", "Title_B", "Salon", "Tutorial_Salon" };
            var manager = Obj("TitleManager").Add<UiEffect.TitleManager>();
            Set(manager, "main_object", main);
            Set(manager, "logo_sprite", Art("Texture/Title/logo"));
            Set(manager, "title_sprite", Art("Texture/Title/title"));
            Set(manager, "tap_to_start_object", tapToStart);
            Set(manager, "circle", circle);
            LoadIcon();
            Audio();
        }

        /// <summary>A row of the face composers: its number, and Minus and Plus buttons.</summary>
        static void FaceRow(string name, GameObject parent, float y, Component composer, int part, System.Type button)
        {
            var row = Obj(name, parent, 200, y, 300, 60);
            var text = Obj("Text", row, 0, 0, 100, 50).Txt();
            var script = (MonoBehaviour)row.AddComponent(button);
            Set(script, "m_FaceChange", composer);
            Set(script, "m_Parts", System.Enum.ToObject(button.GetField("m_Parts", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).FieldType, part));
            Set(script, "m_Text", text);
            foreach (var (label, x, call) in new[] { ("Minus", -100f, "OnMinusClick"), ("Plus", 100f, "OnPlusClick") })
            {
                var b = Obj(label, row, x, 0, 60, 60);
                b.Img(Art("Texture/Dev/" + label.ToLowerInvariant()));
                var method = button.GetMethod(call);
                b.Add<Button>().onClick.AddListener(() => method.Invoke(script, null));
            }
        }

        static void FaceTest()
        {
            var face = Obj("FaceTest", null, -150, 0, 400, 400);
            var test = face.Add<FaceTest>();
            string[] parts = { "eye", "mouth", "brow", "effect_a", "effect_b" };
            foreach (var part in parts)
            {
                var image = Obj(part, face, 0, 0, 400, 400).Img();
                Set(test, part + "_obj", image);
            }
            for (int i = 0; i < parts.Length; i++)
                FaceRow(parts[i], null, 400 - 120 * i, test, i, typeof(FaceChangeButton));
        }

        static void FaceTestBoy()
        {
            var boy = Obj("FaceTestBoy", null, -150, 0, 400, 800);
            var test = boy.Add<FaceTestBoy>();
            Set(test, "boy_obj", boy.Img());
            foreach (var part in new[] { "eye", "mouth", "brow", "effect_a", "effect_b", "arm" })
                Set(test, part + "_obj", Obj(part, boy, 0, 0, 400, 400).Img());
            string[] rows = { "eye", "mouth", "brow", "effect_a", "effect_b", "arm", "fashion", "fashion_difference", "position", "pattern", "boy" };
            var list = Obj("Buttons");
            Set(test, "button_list", list);
            for (int i = 0; i < rows.Length; i++)
                FaceRow(rows[i], list, 560 - 100 * i, test, i, typeof(FaceChangeButtonBoy));
            var close = Obj("Close", null, 300, -600, 120, 60);
            close.Img(Art("Texture/Dev/close"));
            close.Add<Button>().onClick.AddListener(test.CloseButtonClick);
        }

        static void ChangePng()
        {
            var go = Obj("ChangePng", null, 0, 0, 720, 1280);
            go.Add<SpriteRenderer>();
            go.Add<ChangePng>();
        }

        static void TextTest()
        {
            var go = Obj("TextTest", null, 0, 0, 700, 300);
            go.Txt();
            go.Add<TextTest>().str = new[] { "文字は十八文字ごとに改行して三行まで表示するテストです。", "次の文章に進みました。" };
        }

        static void Test()
        {
            var go = Obj("Test", null, 0, 0, 300, 300);
            go.Img();
            go.Add<TapDetection>();
            go.Add<BoxCollider2D>();
            go.Add<Test>();
        }

        static void RandomTest() => Obj("RandomTest").Add<RandomTest>();
    }
}
