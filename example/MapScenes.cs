// The prologue map (Tutorial_Map) and the story map (StoryMap).
using UnityEngine;
using UnityEngine.UI;
using static Example.Parts;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The read / use-hearts dialog the maps share, named as StoryMapMgr finds it.</summary>
        static void StoryDialog()
        {
            var dialog = Dialog("Dialog", new[] { Art("Texture/Dialog/story_read"), Art("Texture/Dialog/story_heart") });
            var go = dialog.gameObject;
            Obj("ChapterText", go, 0, 120, 500, 60).Txt("", 0);
            Obj("HeartText", go, 0, 40, 300, 50).Txt("", 0);
            Obj("SubText", go, 0, -20, 500, 80).Txt("", 0);
            Obj("EmptyHeartText", go, 0, 40, 500, 80).Txt("ハートが足りません", 0);
            go.Add<StoryMenu>();
        }

        static void Tutorial_Map()
        {
            var map = Obj("Map", null, 0, 0, 1440, 1280);
            var mgr = map.Add<Zero_MapMgr>();
            mgr.return_scene = new[] { "Tutorial_Map", "Tutorial_Map", "Tutorial_Salon", "SelectCharacter" };
            for (int i = 1; i <= 4; i++)
            {
                var episode = Obj(i.ToString(), map, -450 + 225 * i, (i % 2 == 0) ? 150 : -150, 160, 160);
                episode.Img(Art("Texture/StoryMap/zero_" + i));
                episode.Add<TapDetection>();
                episode.Add<IgnoreTap>();
                var story = episode.Add<Zero_Story>();
                story.max_black = 100;
                story.second = 0.5f;
                story.max_scale = 1.2f;
                var arrow = Obj("Tutorial_Arrow", episode, 0, 120, 60, 60);
                arrow.Img(Art("Texture/Tutorial/arrow"), 0);
                var moving = arrow.Add<Tutorial_Arrow>();
                moving.len = 20;
                moving.second = 0.5f;
            }
            Obj("GoNextChapter", map, 600, 0, 160, 160).Img(Art("Texture/StoryMap/next_chapter"));
            StoryDialog();
            HeartNum();
            LoadIcon();
            Audio();
        }

        static void StoryMap()
        {
            var button = Engine.Prefab("Story");
            button.Img(Art("Texture/StoryMap/story_closed"));
            button.Add<TapDetection>();
            button.Add<IgnoreTap>();
            button.Add<CircleCollider2D>();
            var story = button.Add<Story>();
            story.end_image_open = Art("Texture/StoryMap/end_open");
            story.max_black = 100;
            story.second = 0.5f;
            story.max_scale = 1.2f;

            var next = Engine.Prefab("GoNextChapter");
            next.Img(Art("Texture/StoryMap/next_closed"));
            next.Add<TapDetection>();
            next.Add<IgnoreTap>();
            var go = next.Add<GoNextChapter>();
            go.image_closed = next.GetComponent<Image>().sprite;
            go.image_open = Art("Texture/StoryMap/next_open");
            go.max_scale = 1.2f;
            go.second = 0.5f;

            var map = Obj("Map", null, 0, 0, 1440, 1280);
            map.Img();
            Obj("Road", map, 0, 0, 1440, 1280).Img();
            var mgr = map.Add<StoryMapMgr>();
            mgr.story_button = button;
            mgr.go_next_chapter = next;
            Obj("ChapterTitle", null, 0, 560, 400, 80).Img();
            StoryDialog();
            Gauge();
            HeartNum();
            SceneButton("Home", "Home_B", -300, -580);
            LoadIcon();
            Audio();
        }
    }
}
