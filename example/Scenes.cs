// One builder per scene: what the scene file would hold, with the inspector values the scripts
// read and no code sets.
using UnityEngine;
using UnityEngine.UI;
using static Example.Parts;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Maps each scene name to its builder in Engine.Builders; a repeated name would keep only
        /// the later builder, and the names must match those other code opens, such as Title_B from
        /// the loader and NovelPart from NameInput.
        /// </summary>
        public static void Register()
        {
            foreach (var (name, build) in new (string, System.Action)[] {
                ("Loader", Loader), ("Title_B", Title_B), ("Title", Title), ("Movie", Movie), ("NameInput", NameInput),
                ("NovelPart", NovelPart), ("Tutorial_Map", Tutorial_Map), ("StoryMap", StoryMap), ("Home_B", Home_B),
                ("Tutorial_Home_B", Tutorial_Home_B), ("SelectCharacter", SelectCharacter), ("Karute", Karute),
                ("Salon", Salon), ("Tutorial_Salon", Tutorial_Salon), ("Shop", Shop), ("ItemDescription", ItemDescription),
                ("Item", Item), ("Bookshelf", Bookshelf), ("Gallery", Gallery), ("Config", Config), ("Ending", Ending),
                ("PlayAgain", PlayAgain), ("CommingSoon", CommingSoon), ("FaceTest", FaceTest), ("FaceTestBoy", FaceTestBoy),
                ("ChangePng", ChangePng), ("TextTest", TextTest), ("Test", Test), ("RandomTest", RandomTest) })
                Engine.Builders[name] = build;
        }

        static void Loader()
        {
            var go = Obj("ObbLoader");
            // The loader is given Title_B as the scene that follows it.
            go.Add<ObbLoader>().nextSceneName = "Title_B";
        }

        static void Title_B()
        {
            var canvas = Obj("Canvas", null, 0, 0, 720, 1280);
            // The circle comes from a prefab and is only set up here; TitleMgr gets it as
            // orijin_circle below.
            var circle = Engine.Prefab("Circle");
            circle.Img(Art("Texture/Title/circle"));
            circle.Add<Circle>();

            var mgr = Obj("TitleMgr", null, 0, 0, 720, 1280);
            mgr.Img(Art("Texture/Title/title"));
            mgr.Add<TapDetection>();
            mgr.Add<Timer>();
            var audio = mgr.Add<AudioSource>();
            audio.clip = Clip("BGM/title");
            var title = mgr.Add<TitleMgr>();

            var logo = Obj("Logo", null, 0, 0, 720, 1280);
            var logoImage = logo.Img(Art("Texture/Title/logo"));

            // A full-screen blackout carrying IgnoreTap and TapDetection, handed to TitleMgr as
            // blackout.
            var black = Obj("Blackout", null, 0, 0, 720, 1280);
            black.Img(null, 1, 0);
            black.Add<IgnoreTap>();
            black.Add<TapDetection>();
            var blackout = black.Add<Blackout>();

            // TitleMgr's references are set once every object they point to exists.
            title.orijin_circle = circle;
            title.logo = logoImage;
            title.blackout = blackout;
            title.audio = audio;

            var cam = Obj("Main Camera");
            cam.Add<Camera>();
            // The camera's SetCamera is given the Canvas object.
            cam.Add<SetCamera>().UI = canvas;
            LoadIcon();
            Audio();
        }
    
        static void Movie()
        {
            var player = Obj("MediaPlayer", null, 0, 0, 720, 1280);
            // The player is told to open opening.mp4; MovieMgr's video_manager is then set through
            // Set, naming the field as a string instead of assigning it directly.
            player.Add<MediaPlayerCtrl>().m_strFileName = "opening.mp4";
            var mgr = Obj("MovieMgr", null, 0, 0, 720, 1280);
            mgr.Add<TapDetection>();
            var movie = mgr.Add<MovieMgr>();
            movie.obj_dialog = Dialog("Dialog", new[] { Art("Texture/Dialog/skip") }).gameObject;
            Set(movie, "video_manager", player);
            LoadIcon();
            Audio();
        }

        static void NameInput()
        {
            var dialog = Dialog("NameInput", new[] { Art("Texture/Dialog/name") }, false);
            var go = dialog.gameObject;
            var fieldObject = Obj("InputField", go, 0, 60, 400, 60);
            fieldObject.Img(Art("Texture/Dialog/field"));
            var field = fieldObject.Add<InputField>();
            field.textComponent = Obj("Text", fieldObject, 0, 0, 380, 50).Txt();
            var toggle = Obj("HideMe", go, 0, -20, 300, 50);
            toggle.Img(Art("Texture/Dialog/show_me"));
            var tap = toggle.Add<TapDetection>();
            tap.each_tap_to_change = true;
            // image_A copies the sprite that Img set just above, so it must come after that call;
            // image_B is the hide_me picture.
            tap.image_A = toggle.GetComponent<Image>().sprite;
            tap.image_B = Art("Texture/Dialog/hide_me");
            var mgr = go.Add<NameInputMgr>();
            mgr.obj_input_field = fieldObject;
            mgr.obj_button = toggle;
            mgr.scene = "NovelPart";
            // Ending an edit calls ChangeName; the string the event passes is ignored.
            field.onEndEdit.AddListener(_ => mgr.ChangeName());
            LoadIcon();
            Audio();
        }
    }
}
