/*
 * Drives the home screen, the boy-select swipe, the route-change chart and the home tutorial
 * through the scripted host, and checks the lines the host prints. Game's constructor gives each
 * test an empty save folder and reset statics. The helpers call Boot before writing a capture or a
 * gauge, so the save's defaults exist first. Do then runs host commands and returns only the
 * output those commands produced, and Line picks the dialogue line out of a look dump so that two
 * dumps can be compared.
 */
using UnityEngine;
using Xunit;
using static SaveDataConstNumber;

namespace Tests
{
    public class HomeTests : Game
    {
        /// <summary>
        /// Boot runs first, so the save's defaults and the loaded resources exist before the
        /// captured boy is written over them.
        /// </summary>
        void Captured(CharacterName who)
        {
            Boot();
            DataManager.CharacterData.ChangeCaptureCharacter(who);
        }

        /// <summary>
        /// Returns the first line of the dump that starts with the home dialogue prefix, or null if
        /// no line does. Look separates entries with '\n', and Trim drops any trailing '\r' or
        /// spaces, so two lines compare equal only by their content.
        /// </summary>
        static string Line(string look)
        {
            foreach (var l in look.Split('\n'))
                if (l.StartsWith("text Serif/Text: ")) return l.Trim();
            return null;
        }

        [Fact]
        public void HomeLineChangesOnATapOnceShown()
        {
            // The first line is read after a three-second wait so it has finished showing. The
            // same look also shows the default gauge as Dark 50%.
            Captured(CharacterName.Setsuna);
            DataManager.ConfigData.ChangeName("Mio");
            var first = Line(Do("scene Home_B", "wait 3", "look"));
            Assert.StartsWith("text Serif/Text: 1章 ", first);
            Assert.Contains("text Gauge/Dark: 50%", Do("look"));
            // A tap on BoyTap must pick a different line from the same chapter-1 set, and neither
            // line may contain '＊' once the player's name is set.
            var second = Line(Do("tap BoyTap", "wait 3", "look"));
            Assert.NotEqual(first, second);
            Assert.StartsWith("text Serif/Text: 1章 ", second);
            Assert.DoesNotContain("＊", first + second);
        }

        [Fact]
        public void HomeWithoutItsChapterLinesOrWithOnePatternStillShows()
        {
            Captured(CharacterName.Setsuna);
            // With chapters 1 to 5 cleared, the scene must still load with no exception printed
            // and no Boy/eye image drawn.
            for (int c = 1; c <= 5; c++) DataManager.StoryData.ChapterClear(FlagName.clear_story_map, CharacterName.Setsuna, c);
            var seen = Do("scene Home_B", "wait 1", "look");
            Assert.DoesNotContain("exception", seen);
            Assert.DoesNotContain("image Boy/eye", seen);

            // Resetting chapter 5's clear flag sends the next visit down the normal path again.
            DataManager.StoryData.ChapterReset(FlagName.clear_story_map, CharacterName.Setsuna, 5);
            Do("scene Home_B");
            // The pattern is forced after the scene loads but before the wait, so the first line
            // drawn already uses it. With a single pattern, a tap must give back the same line.
            Object.FindObjectOfType<HomeMgr>().boy_pattern = 1;
            var first = Line(Do("wait 3", "look"));
            Assert.Equal(first, Line(Do("tap BoyTap", "wait 3", "look")));
        }

        [Fact]
        public void SalonButtonLoadsOnReleaseButNotAfterSlidingOff()
        {
            Captured(CharacterName.Setsuna);
            Do("scene Home_B", "wait 1");
            // (80, 560) lands on the salon button. Touching it swaps in the pressed image without
            // loading anything.
            var seen = Do("touch 80 560", "look");
            Assert.Contains("image SalonButton/after(Clone) salon_after", seen);
            // Sliding off and releasing there prints nothing containing "Salon" once the button's
            // own name is removed. The button then goes back to its unpressed image.
            Assert.DoesNotContain("Salon", Do("drag 400 900", "release 400 900", "wait 1").Replace("SalonButton", ""));
            Assert.Contains("image SalonButton/before(Clone) salon_before", Do("look"));
            // A press that starts elsewhere and slides onto the button loads nothing. Only a touch
            // and release both on the button opens the Salon scene.
            Assert.DoesNotContain("scene: Salon", Do("touch 400 900", "drag 80 560", "release 80 560", "wait 1"));
            Assert.Contains("scene: Salon", Do("touch 80 560", "release 80 560", "wait 1"));
        }

        [Fact]
        public void SwipeTurnsToTheNextBoyAndOkCapturesHim()
        {
            Boot();
            // A short leftward drag (600 to 550) followed by Scroll/0 opens the first boy's
            // dialog. Exit closes it again.
            Do("scene SelectCharacter", "wait 1", "touch 600 640", "drag 550 640", "release 550 640", "wait 0.5", "tap Scroll/0", "wait 0.5");
            Assert.Contains("text Dialog/Name: 兎野田セツナ", Do("look"));
            Assert.DoesNotContain("Dialog/Name", Do("tap Dialog/Exit", "wait 0.5", "look"));
            // A long drag (600 to 200) turns to the next boy. Ok on Scroll/1's dialog captures him
            // and starts his novel part, with Tutorial_Home_B as the scene to go to afterwards.
            Do("touch 600 640", "drag 400 640", "drag 200 640", "release 200 640", "wait 0.5", "tap Scroll/1", "wait 0.5");
            Assert.Contains("text Dialog/Name: 春宮カルマ", Do("look"));
            Assert.Contains("scene: NovelPart", Do("tap Dialog/Ok", "wait 2"));
            Assert.Equal(CharacterName.Karuma, DataManager.CharacterData.GetCaptureCharacter());
            Assert.Equal(CharacterName.Karuma, NovelPartMgr.story_info.character);
            Assert.Equal("Tutorial_Home_B", NovelPartMgr.scene);
        }

        [Fact]
        public void RouteChangeOpensAsEndingsAllow()
        {
            Captured(CharacterName.Setsuna);
            DataManager.CharacterData.ChangeGauge(CharacterName.Setsuna, 100);
            // At gauge 100 the Karute chart hides buttons 1 and 4, and a tap on 4 is blocked.
            var seen = Do("scene Home_B", "wait 1", "tap Karute", "wait 2", "look");
            Assert.Contains("scene: Karute", seen);
            Assert.DoesNotContain("image 1/Button", seen);
            Assert.DoesNotContain("image 4/Button", seen);
            Assert.Contains("blocked 4/Button", Do("tap 4/Button"));

            var end = DataManager.EndingData;
            // The cast covers character values 0, 1 and 2. Once END_2 is cleared for each of them,
            // button 4 shows and takes taps while button 5 stays hidden.
            for (int i = 0; i < 3; i++) end.SaveClearEnding((CharacterName)i, StoryMapMgr.Conditions.END_2);
            DataManager.CharacterData.ChangeGauge(CharacterName.Setsuna, 50); // as the ending restarts him
            Assert.Contains("image 4/Button Touya tap", Do("scene Karute", "wait 1", "look"));
            Assert.DoesNotContain("image 5/Button", Do("look"));

            // Button 2 asks for confirmation before changing route. Ok captures the new boy, keeps
            // the old boy's gauge at 50 and releases chapter 1 story 1 of the new route.
            seen = Do("tap 2/Button", "wait 0.5", "look");
            Assert.Contains("text Dialog/Text: カルマのルートに変更しますか？", seen);
            Assert.Contains("scene: NovelPart", Do("tap Dialog/Ok", "wait 2"));
            Assert.Equal(CharacterName.Karuma, DataManager.CharacterData.GetCaptureCharacter());
            Assert.Equal(50, DataManager.CharacterData.Getgauge(CharacterName.Setsuna));
            Assert.True(DataManager.StoryData.IsStoryOnBit(1, 1, CharacterName.Karuma, FlagName.release_story_map));
        }

        [Fact]
        public void HomeTutorialTapFinishesTheTutorial()
        {
            Captured(CharacterName.Tayuta);
            // The tutorial tap moves to the story map and stores 1 under Finish_Tutorial.
            var seen = Do("scene Tutorial_Home_B", "wait 1", "tap TutorialHome", "wait 2");
            Assert.Contains("scene: StoryMap", seen);
            Assert.Equal(1, PlayerPrefs.GetInt("Finish_Tutorial"));
        }
    }
}
