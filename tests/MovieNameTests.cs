/*
 * Covers the opening movie and the name input that follows it on a first start. The movie plays at
 * the saved BGM volume scaled to 0–1, so a volume of 30 is played at 0.3. Where the movie leads
 * depends on whether prologue story 1 is finished. The name tests type into the field and read the
 * saved player name back after each entry.
 */
using UnityEngine;
using Xunit;
using static SaveDataConstNumber;

namespace Tests
{
    public class MovieNameTests : Game
    {
        [Fact]
        public void DoubleTapAsksToSkipAndOkGoesToNameInput()
        {
            Boot();
            // A double tap opens the skip dialog.
            var seen = Do("scene Movie", "wait 1", "double 360 640", "wait 0.5", "look");
            Assert.Contains("image Dialog/Ok ok tap", seen);
            // While the dialog is open, six seconds pass without NameInput ever appearing in the
            // output. Ok then moves there and releases prologue story 1.
            Do("wait 6");
            Assert.DoesNotContain("NameInput", output.ToString());
            seen = Do("tap Dialog/Ok", "wait 1");
            Assert.Contains("scene: NameInput", seen);
            Assert.True(DataManager.StoryData.IsStoryOnBit(0, 1, CharacterName.None, FlagName.release_story_map));
        }

        [Fact]
        public void MovieEndGoesToNameInputOrTitleOnceSeen()
        {
            Boot();
            DataManager.ConfigData.ChangeBgmVolume(30);
            Assert.Contains("movie: opening.mp4 0.3", Do("scene Movie", "wait 0.1"));
            Assert.Contains("scene: NameInput", Do("wait 6"));
            // Once prologue story 1 is finished, the movie's end leads to the title instead.
            DataManager.StoryData.SaveStoryInfo(FlagName.finish_story, CharacterName.None, 0, 1);
            Assert.Contains("scene: Title_B", Do("scene Movie", "wait 6"));
        }

        [Fact]
        public void TypedNameIsCutToTenBytes()
        {
            Boot();
            var seen = Do("scene NameInput", "wait 0.5", "look");
            Assert.Contains("text NameInput/InputField/Text: イチカ", seen);
            // Ten bytes, with each full-width character counted as two: "abc" takes 3 and "あいう"
            // brings the total to 9. Adding "え" would make 11, so the cut stops before it.
            Do("type InputField abcあいうえおか");
            Assert.Equal("abcあいう", DataManager.ConfigData.GetPlayerName());
        }

        [Fact]
        public void EmptyOrBannedNameFallsBackToDefault()
        {
            Boot();
            // A banned word resets the name to the default, even right after a valid name was
            // saved.
            Do("scene NameInput", "wait 0.5", "type InputField Mio", "type InputField ばか");
            Assert.Equal("イチカ", DataManager.ConfigData.GetPlayerName());
            // An empty entry does the same.
            Do("type InputField Mio", "type InputField");
            Assert.Equal("イチカ", DataManager.ConfigData.GetPlayerName());
        }

        [Fact]
        public void OkSavesNameAndHideMeThenRequestsNovelPart()
        {
            Boot();
            // HideMe is what makes IsShowPlayer false. Ok saves the name and requests NovelPart
            // for the prologue, with Tutorial_Map as the scene to go to afterwards.
            var seen = Do("scene NameInput", "wait 0.5", "type InputField Mio", "tap HideMe", "tap NameInput/Ok", "wait 1");
            Assert.Contains("NovelPart", seen);
            var config = DataManager.ConfigData;
            Assert.Equal("Mio", config.GetPlayerName());
            Assert.False(config.IsShowPlayer());
            Assert.Equal("Tutorial_Map", NovelPartMgr.scene);
            Assert.Equal(CharacterName.None, NovelPartMgr.story_info.character);
        }
    }
}
