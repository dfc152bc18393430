/*
 * Exercises the gradient Title scene, the base music that AudioController plays as scenes change,
 * and several development scenes: face composers, a picture viewer, paged text, screen capture,
 * seeded random values and the UiEffect list pool. Scenes are driven through Do. Where the
 * returned text is not enough, tests read GameObjects, files or static members directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SaveDataConstNumber;

namespace Tests
{
    public class TitleDevTests : Game
    {
        [Fact]
        public void GradientTitleGoesToMovieFirstThenHomeOnATouch()
        {
            // With no story flag saved, Title sets Setsuna as the captured character and moves to
            // Movie within 3 seconds.
            var seen = Do("scene Title", "wait 1", "look");
            Assert.Contains("image Title logo", seen);
            Assert.Equal(CharacterName.Setsuna, DataManager.CharacterData.GetCaptureCharacter());
            Assert.Contains("scene: Movie", Do("wait 3"));

            // Once finish_story is saved, Title offers tap-to-start with music, and a touch leads
            // to Home_B while Title_BGM keeps playing until Salon loads.
            DataManager.StoryData.SaveStoryInfo(FlagName.finish_story, CharacterName.None, 0, 1);
            seen = Do("scene Title", "wait 4", "look");
            Assert.Contains("image TapToStart tap_to_start", seen);
            Assert.Contains("sound Title_BGM title", seen);
            seen = Do("touch 300 500", "wait 13", "look");
            Assert.Contains("scene: Home_B", seen);
            Assert.Contains("sound Title_BGM title", seen);
            Assert.DoesNotContain("sound Title_BGM", Do("scene Salon", "wait 0.2", "look"));

            Do("scene Title", "wait 4");
            // When the title music is stopped before the touch, the same touch leads to Movie
            // exactly once instead of Home_B, and Single checks that only one scene line for Movie
            // appears.
            GameObject.Find("Title_BGM").GetComponent<AudioSource>().Stop();
            seen = Do("wait 0.5", "touch 300 500", "wait 5");
            Assert.Single(seen.Split('\n'), l => l.StartsWith("scene: Movie"));
            Assert.DoesNotContain("scene: Home_B", seen);
        }

        [Fact]
        public void BaseMusicFollowsTheScenes()
        {
            Boot();
            DataManager.CharacterData.ChangeCaptureCharacter(CharacterName.Setsuna);
            // Setting SE volume to 80 makes tap sounds play at 0.8, while base music stays at 0.5.
            // Title_B plays no base music at all.
            DataManager.ConfigData.ChangeSeVolume(80);
            Assert.DoesNotContain("sound AudioController", Do("scene Title_B", "wait 0.2", "look"));
            Assert.Contains("sound AudioController home 0.5", Do("scene Home_B", "wait 0.2", "look"));
            Assert.Contains("sound AudioController salon 0.5", Do("scene Salon", "wait 0.2", "look"));
            Assert.Contains("sound AudioController home 0.5", Do("scene Home_B", "wait 0.2", "look"));
            Assert.Contains("sound AudioController home", Do("tap GoItem", "wait 0.5", "look"));
            Assert.Contains("sound AudioController tap_01 0.8", Do("scene Shop", "wait 0.1", "tap Candy/Minus", "look"));

            // NovelPart reads these static fields when it loads, so they are set before the scene
            // command.
            NovelPartMgr.story_info = new StoryInfo { character = CharacterName.None, story = 1 };
            NovelPartMgr.scene = "Tutorial_Map";
            var seen = Do("scene NovelPart", "wait 0.1", "look");
            // The pattern matches volumes from 0.0 to 0.49, showing that the music fades in and
            // only reaches 0.5 after about a second.
            Assert.Matches("sound AudioController home 0\\.[0-4]", seen);
            Assert.Contains("sound AudioController home 0.5", Do("wait 1", "look"));
            var ctrl = AudioController.instance;
            // A fading stop keeps the music playing at 0.2 seconds, and by 0.7 seconds it has
            // stopped.
            ctrl.StopBGM(true);
            Do("wait 0.2");
            Assert.True(ctrl.IsPlayingBGM());
            Do("wait 0.5");
            Assert.False(ctrl.IsPlayingBGM());

            Do("scene NovelPart", "wait 1");
            ctrl.StopBGM(true);
            // Stopping the music inside NovelPart does not prevent Home_B from restarting home
            // music at 0.5.
            Assert.Contains("sound AudioController home 0.5", Do("wait 0.2", "scene Home_B", "wait 1", "look"));
        }

        [Fact]
        public void FaceComposerStepsPartsWithinRange()
        {
            // One Plus tap moves the eye to 2 and loads H_eye002. A further wait keeps the same
            // sprite instance, so the image is not reloaded each frame.
            var seen = Do("scene FaceTest", "wait 0.2", "tap eye/Plus", "wait 0.1", "look");
            Assert.Contains("text eye/Text: 2", seen);
            Assert.Contains("image FaceTest/eye H_eye002", seen);
            var eye = GameObject.Find("FaceTest/eye").GetComponent<Image>();
            var sprite = eye.sprite;
            Do("wait 0.1");
            Assert.Same(sprite, eye.sprite);
            // Three Minus taps from 2 stop at 0, and at 0 the eye image is no longer shown.
            seen = Do("tap eye/Minus", "tap eye/Minus", "tap eye/Minus", "wait 0.1", "look");
            Assert.Contains("text eye/Text: 0", seen);
            Assert.DoesNotContain("image FaceTest/eye", seen);
            for (int i = 0; i < 6; i++) Do("tap brow/Plus");
            Assert.Contains("text brow/Text: 6", Do("wait 0.1", "look"));
        }

        [Fact]
        public void BoyComposerBuildsPathsAndTogglesButtons()
        {
            // Sprite names are built from the pattern letter and a three-digit part number, for
            // example eye 1 with pattern A giving S_Aeye001, and one eye Plus tap giving
            // S_Aeye002.
            var seen = Do("scene FaceTestBoy", "wait 0.2", "tap boy/Plus", "tap pattern/Plus", "tap fashion/Plus", "tap position/Plus", "wait 0.1", "look");
            Assert.Contains("image FaceTestBoy S_Abody000", seen);
            Assert.Contains("image FaceTestBoy/eye S_Aeye001", seen);
            Assert.Contains("text Buttons/position/Text: 寄せ", seen);
            Assert.Contains("text Buttons/pattern/Text: A", seen);
            Assert.Contains("image FaceTestBoy/eye S_Aeye002", Do("tap eye/Plus", "wait 0.1", "look"));
            // Close hides the Buttons panel, and a click anywhere brings it back with the values
            // unchanged.
            Assert.DoesNotContain("Buttons", Do("tap Close", "look"));
            Assert.Contains("text Buttons/boy/Text: 1", Do("click", "look"));
        }

        [Fact]
        public void PictureViewerCyclesOnSpace()
        {
            Assert.Contains("image ChangePng solveto_01", Do("scene ChangePng", "wait 0.1", "look"));
            // Each Space press moves to the next picture: two presses from 01 reach 03, and a
            // third wraps back to 01.
            Assert.Contains("image ChangePng solveto_03", Do("key Space", "key Space", "look"));
            Assert.Contains("image ChangePng solveto_01", Do("key Space", "look"));
        }

        [Fact]
        public void TextTestBreaksEveryEighteenLettersAndPages()
        {
            // A click before the text finishes does not move to the next page.
            var seen = Do("scene TextTest", "wait 0.3", "click", "look");
            Assert.DoesNotContain("次の文章", seen);
            seen = Do("wait 3", "look");
            // The first line breaks after its eighteenth character.
            Assert.Contains("text TextTest: 文字は十八文字ごとに改行して三行まで\\n表示するテストです。", seen);
            Assert.Contains("text TextTest: 次の文章に進みました。", Do("click", "wait 1", "look"));
        }

        [Fact]
        public void CaptureAndScreenshotAreSavedAndShown()
        {
            // Tapping Test writes both images relative to the working directory and puts the
            // capture on the Test image.
            Do("scene Test", "wait 0.1", "tap Test", "wait 0.3");
            Assert.True(File.Exists("SS.png"));
            Assert.True(File.Exists("ScreenShot.png"));
            Assert.NotNull(GameObject.Find("Test").GetComponent<Image>().sprite);
            var shot = new Texture2D(0, 0);
            shot.LoadImage(File.ReadAllBytes("ScreenShot.png"));
            // The screenshot is 1280 pixels tall and the capture is 300 pixels wide.
            Assert.Equal(1280, shot.height);
            shot.LoadImage(File.ReadAllBytes("SS.png"));
            Assert.Equal(300, shot.width);
        }

        [Fact]
        public void SeededRandomValuesRepeat()
        {
            // Loads RandomTest, then takes the ten log lines before the last one, newest first, so
            // two loads can be compared.
            string Values()
            {
                Do("scene RandomTest", "wait 0.1");
                var lines = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "log.txt"));
                return string.Join(",", lines.Reverse().Skip(1).Take(10));
            }
            var first = Values();
            // All ten values must differ, and a second load must give the same ten, as with a
            // fixed seed.
            Assert.Equal(10, first.Split(',').Distinct().Count());
            Assert.Equal(first, Values());
        }

        [Fact]
        public void ListPoolHandsOutEmptyListsAgain()
        {
            // A list released to the pool comes back as the same instance with its contents
            // cleared. While that list is still held, the next Get returns a different list.
            var list = UiEffect.UiEffectListPool<int>.Get();
            Assert.Empty(list);
            list.Add(3);
            UiEffect.UiEffectListPool<int>.Release(list);
            var again = UiEffect.UiEffectListPool<int>.Get();
            Assert.Same(list, again);
            Assert.Empty(again);
            Assert.NotSame(again, UiEffect.UiEffectListPool<int>.Get());
        }
    }
}
