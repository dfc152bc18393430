/*
 * Plays stories in the NovelPart scene and checks the text, choices, stills, gauge changes,
 * endings and what is saved when a story ends. Open boots and sets NovelPartMgr's static story and
 * return scene, then loads NovelPart, which plays whatever those statics hold. ReadToEnd and
 * ReadTo tap on in bounded loops, so a story that never reaches its end fails an assertion instead
 * of hanging the run. One test uses reflection to replace the running scene's private reader with
 * its own text.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using static SaveDataConstNumber;

namespace Tests
{
    public class NovelTests : Game
    {
        /// <summary>
        /// The statics must be set after Boot and before "scene NovelPart", because they are what
        /// the loaded scene plays. cond defaults to GAUGE_NONE.
        /// </summary>
        void Open(CharacterName who, int chapter, int story, string after, StoryMapMgr.Conditions cond = StoryMapMgr.Conditions.GAUGE_NONE)
        {
            Boot();
            NovelPartMgr.story_info = new StoryInfo { character = who, chapter = chapter, story = story, conditions = cond };
            NovelPartMgr.scene = after;
            Do("scene NovelPart", "wait 0.2");
        }

        /// <summary>Taps the text (and an open still) until the scene after the story is asked for.</summary>
        string ReadToEnd(string after)
        {
            // Only output printed since this call is searched, so a scene name printed earlier
            // cannot end the loop early. It makes at most 60 rounds of taps.
            int start = output.Length;
            for (int i = 0; i < 60 && !output.ToString(start, output.Length - start).Contains(after); i++)
                Do("tap TapArea", "tap Still", "wait 0.5");
            return output.ToString(start, output.Length - start);
        }

        /// <summary>Taps on until the screen shows those words.</summary>
        string ReadTo(string words)
        {
            // Each round replaces seen with a fresh look, so the result holds only the last
            // screen. It makes at most 20 rounds.
            string seen = "";
            for (int i = 0; i < 20 && !seen.Contains(words); i++)
                seen = Do("tap TapArea", "tap Still", "wait 2", "look");
            return seen;
        }

        [Fact]
        public void ReadsThePrologueLineByLineThenSavesAndMovesOn()
        {
            // CheckStart runs before ChangeName so the name lands in an existing save. Open's Boot
            // then keeps it, because CheckStart does not overwrite values that are already there.
            DataManager.CheckStart();
            DataManager.ConfigData.ChangeName("Mio");
            Open(CharacterName.None, 0, 1, "Tutorial_Map");
            // Text appears a few characters at a time: right after loading, only the start of the
            // line is on screen.
            var seen = Do("look");
            Assert.Contains("text TextBox/Text: ここ", seen);
            Assert.DoesNotContain("ここはどこだろう。", seen);
            // One tap completes the current line. A further tap, after a wait, moves on to the
            // next line.
            Assert.Contains("ここはどこだろう。", Do("tap TapArea", "wait 0.1", "look"));
            seen = Do("tap TapArea", "wait 2", "tap TapArea", "wait 0.1", "look");
            // The player's name is filled into both the text and the name box.
            Assert.Contains("text TextBox/Text: 私の名前はMio。", seen);
            Assert.Contains("text NameBox/Name: Mio", seen);
            seen = ReadTo("こうして");
            Assert.DoesNotContain("NameBox/Name", seen);
            Assert.DoesNotContain("HeroineBack/body/eye", seen);
            // After the story ends on its way to Tutorial_Map, the home sound plays and prologue
            // story 1 is saved as both read and finished.
            Assert.Contains("Tutorial_Map", ReadToEnd("Tutorial_Map"));
            Assert.Contains("sound AudioController home", Do("wait 3", "look"));
            var story = DataManager.StoryData;
            Assert.True(story.IsStoryOnBit(0, 1, CharacterName.None, FlagName.read_story_map));
            Assert.True(story.IsStoryOnBit(0, 1, CharacterName.None, FlagName.finish_story));
        }

        string ToChoice()
        {
            // Taps until the first choice label shows, at most 20 times, then waits a second
            // before taking the look it returns.
            for (int i = 0; i < 20 && !Do("look").Contains("Choices_1/Text: 一緒に帰ろう"); i++)
                Do("tap TapArea", "wait 0.3");
            return Do("wait 1", "look");
        }

        [Fact]
        public void LowerChoiceJumpsToTheBranchFile()
        {
            Open(CharacterName.Setsuna, 1, 1, "StoryMap");
            ToChoice();
            // The lower choice jumps to the branch file. The story then ends with the gauge still
            // at 50 and still 1 locked.
            Do("tap Choices_2", "wait 0.5", "tap TapArea");
            Assert.Contains("text TextBox/Text: そっか……残念だな。", Do("look"));
            ReadToEnd("StoryMap");
            Assert.Equal(50, DataManager.CharacterData.Getgauge(CharacterName.Setsuna));
            Assert.False(DataManager.StillData.GetStillBit(CharacterName.Setsuna, 1));
        }

        [Fact]
        public void UpperChoiceReadsOnUnlocksTheStillAndRaisesTheGauge()
        {
            Open(CharacterName.Setsuna, 1, 1, "StoryMap");
            ToChoice();
            // The upper choice leads on to still 1 being shown and unlocked, and the boy image is
            // gone while the still is up. The gauge rises from 50 to 60 and the story is saved as
            // read.
            Do("tap Choices_1", "wait 0.5", "tap TapArea", "wait 0.5", "tap TapArea", "wait 2");
            Assert.Contains("image Still Setsuna_still_001 tap", Do("look"));
            Assert.DoesNotContain("image Boy", ReadTo("二人で並んで"));
            ReadToEnd("StoryMap");
            Assert.True(DataManager.StillData.GetStillBit(CharacterName.Setsuna, 1));
            Assert.Equal(60, DataManager.CharacterData.Getgauge(CharacterName.Setsuna));
            Assert.True(DataManager.StoryData.IsStoryOnBit(1, 1, CharacterName.Setsuna, FlagName.read_story_map));
        }

        [Fact]
        public void BlankRowIsSkipped()
        {
            Open(CharacterName.Setsuna, 1, 1, "StoryMap");
            // A reader whose first row is blank is put in place of the live scene's private sr
            // field. The next taps must skip that row and show the following row's text, with no
            // exception printed.
            var reader = new System.IO.StringReader("\n0,,,次の行。\n");
            typeof(NovelPartMgr).GetField("sr", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Object.FindObjectOfType<NovelPartMgr>(), reader);
            Assert.Contains("text TextBox/Text: 次の行。", ReadTo("次の行。"));
            Assert.DoesNotContain("exception", output.ToString());
        }

        [Fact]
        public void KisaragiStillUnlocksHisOwnBit()
        {
            // The still unlocked on this route is bit 1 of Kisaragi's own still flags.
            Open(CharacterName.Kisaragi, 1, 1, "Home_B");
            ReadToEnd("Home_B");
            Assert.True(DataManager.StillData.GetStillBit(CharacterName.Kisaragi, 1));
        }

        [Fact]
        public void EndingIsRecordedAndTheRouteStartsAgain()
        {
            DataManager.CheckStart();
            var story = DataManager.StoryData;
            story.SaveStoryInfo(FlagName.read_story_map, CharacterName.Setsuna, 1, 1);
            story.SaveStoryInfo(FlagName.release_story_map, CharacterName.Setsuna, 2, 3);
            // The route has progress from earlier chapters and a gauge of 90.
            DataManager.CharacterData.ChangeGauge(CharacterName.Setsuna, 90);
            // Chapter 5 story 4 with END_2 leads to PlayAgain rather than the given StoryMap.
            Open(CharacterName.Setsuna, 5, 4, "StoryMap", StoryMapMgr.Conditions.END_2);
            Assert.Contains("text NameBox/Name: セツナ", Do("tap TapArea", "wait 2", "look"));
            Assert.Contains("PlayAgain", ReadToEnd("PlayAgain"));
            // It records END_2 and clears the route's read and release flags, except that chapter
            // 1 story 1 is released again. It also sets the gauge back to 50.
            Assert.True(DataManager.EndingData.IsEndignClear(CharacterName.Setsuna, StoryMapMgr.Conditions.END_2));
            story = DataManager.StoryData;
            Assert.False(story.IsStoryOnBit(1, 1, CharacterName.Setsuna, FlagName.read_story_map));
            Assert.False(story.IsStoryOnBit(2, 3, CharacterName.Setsuna, FlagName.release_story_map));
            Assert.True(story.IsStoryOnBit(1, 1, CharacterName.Setsuna, FlagName.release_story_map));
            Assert.Equal(50, DataManager.CharacterData.Getgauge(CharacterName.Setsuna));

            // END_5 leads to the Ending scene instead of PlayAgain.
            Open(CharacterName.Setsuna, 5, 5, "StoryMap", StoryMapMgr.Conditions.END_5);
            Assert.Contains("Ending", ReadToEnd("Ending"));
        }

        [Fact]
        public void TouyasLastEndingPlaysHisMovieThenPlayAgain()
        {
            DataManager.CheckStart();
            DataManager.CharacterData.ChangeCaptureCharacter(CharacterName.Touya);
            Open(CharacterName.Touya, 1, 7, "StoryMap", StoryMapMgr.Conditions.END_3);
            // For this route's END_3 the story goes to Ending, which plays his movie. Tapping
            // Thanks then leads to PlayAgain.
            Assert.Contains("movie: O_ed_movie.mp4", ReadToEnd("Ending") + Do("wait 8"));
            Assert.Contains("scene: PlayAgain", Do("tap Thanks", "wait 2"));
        }

        [Fact]
        public void RereadFromBookshelfSavesNothing()
        {
            // Returning to Bookshelf marks a reread: no read flag and no gauge change are saved.
            Open(CharacterName.Tayuta, 1, 1, "Bookshelf");
            ReadToEnd("Bookshelf");
            Assert.False(DataManager.StoryData.IsStoryOnBit(1, 1, CharacterName.Tayuta, FlagName.read_story_map));
            Assert.Equal(50, DataManager.CharacterData.Getgauge(CharacterName.Tayuta));
        }

        [Fact]
        public void MenuShowsTheLogSkipsToTheChoiceAndHides()
        {
            Open(CharacterName.Setsuna, 1, 1, "StoryMap");
            // After four taps the log holds the opening lines. The host prints the log's line
            // breaks as the two characters backslash and n.
            for (int i = 0; i < 4; i++) Do("tap TapArea", "wait 0.3");
            Do("tap Menu/triangle", "wait 0.5", "tap Menu/rireki", "wait 0.2");
            Assert.Contains("text LogField/LogText: \\n\\n放課後の教室。", Do("look"));
            // Skip runs on to the first choice.
            Do("tap LogExit", "wait 0.5", "tap Menu/triangle", "wait 0.5", "tap Menu/skip", "wait 2");
            Assert.Contains("text Choices/Choices_1/Text: 一緒に帰ろう", Do("look"));

            // Hide removes the text box and every text line until Blackout is tapped.
            Do("tap Menu/triangle", "wait 0.5", "tap Menu/hide", "wait 0.2");
            var hidden = Do("look");
            Assert.DoesNotContain("image TextBox", hidden);
            Assert.DoesNotContain("text ", hidden);
            Do("tap Blackout", "wait 0.2");
            Assert.Contains("image TextBox", Do("look"));
        }
    }
}
