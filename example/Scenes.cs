// One builder per scene: what the scene file would hold, with the inspector values the scripts
// read and no code sets.
using UnityEngine;
using UnityEngine.UI;
using static Example.Parts;

namespace Example
{
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.Builders["Loader"] = Loader;
            Engine.Builders["Title_B"] = Title_B;
        }

        static void Loader()
        {
            var go = Obj("ObbLoader");
            go.Add<ObbLoader>().nextSceneName = "Title_B";
        }

        static void Title_B()
        {
            var canvas = Obj("Canvas", null, 0, 0, 720, 1280);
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

            var black = Obj("Blackout", null, 0, 0, 720, 1280);
            black.Img(null, 1, 0);
            black.Add<IgnoreTap>();
            black.Add<TapDetection>();
            var blackout = black.Add<Blackout>();

            title.orijin_circle = circle;
            title.logo = logoImage;
            title.blackout = blackout;
            title.audio = audio;

            var cam = Obj("Main Camera");
            cam.Add<Camera>();
            cam.Add<SetCamera>().UI = canvas;
            LoadIcon();
            Audio();
        }
    }
}
