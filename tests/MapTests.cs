/*
 * Checks the story maps: which episode the prologue map points at, how hearts release a locked
 * story, how a gauge condition blocks one, and how the next-chapter button moves on. Read and
 * Hearts write straight to the save before any scene loads, so each map is built from that state.
 * Taps go to nodes by name; "#2" addresses the second node called Story(Clone).
 */
using UnityEngine;
using Xunit;
using static SaveDataConstNumber;

namespace Tests
{
    public class MapTests : Game
    {
        /// <summary>
        /// Sets both the release flag and the read flag of one episode, which is the state of an
        /// episode the player has finished.
        /// </summary>
        static void Read(CharacterName who, int chapter, int story)
        {
            var data = DataManager.StoryData;
            data.SaveStoryInfo(FlagName.release_story_map, who, chapter, story);
            data.SaveStoryInfo(FlagName.read_story_map, who, chapter, story);
        }

        /// <summary>
        /// Adds to the saved heart count. Zero hearts is the state a fresh save starts in.
        /// </summary>
        static void Hearts(int n) => DataManager.ItemData.PlusItem(Itemname.heart, n);

        [Fact]
        public void PrologueMapOpensTheCurrentEpisodeAndReadsIt()
        {
            Boot();
            Read(CharacterName.None, 0, 1);
            Read(CharacterName.None, 0, 2);
            // With prologue episodes 1 and 2 read, the arrow marks episode 3 and a tap on 2 is
            // blocked.
            var seen = Do("scene Tutorial_Map", "wait 1", "look");
            Assert.Contains("image Map/3/Tutorial_Arrow", seen);
            Assert.DoesNotContain("image Map/2/Tutorial_Arrow", seen);
            Assert.Contains("blocked 2", Do("tap 2"));
            // Loading the map has already released episode 3, before any tap.
            Assert.True(DataManager.StoryData.IsStoryOnBit(0, 3, CharacterName.None, FlagName.release_story_map));
            seen = Do("tap 3", "wait 0.5", "look");
            Assert.Contains("text Dialog/ChapterText: 0章3話", seen);
            // Ok starts story 3, with Tutorial_Salon as the scene to go to afterwards.
            Assert.Contains("scene: NovelPart", Do("tap Dialog/Ok", "wait 2"));
            Assert.Equal(3, NovelPartMgr.story_info.story);
            Assert.Equal("Tutorial_Salon", NovelPartMgr.scene);
        }

        void Setsuna()
        {
            Boot();
            DataManager.CharacterData.ChangeCaptureCharacter(CharacterName.Setsuna);
        }

        [Fact]
        public void HeartsReleaseAStoryThenItIsRead()
        {
            Setsuna();
            Read(CharacterName.Setsuna, 1, 1);
            Hearts(2);
            // The dialog shows a cost of one heart.
            var seen = Do("scene StoryMap", "wait 1", "tap Story(Clone)#2", "wait 0.5", "look");
            Assert.Contains("text Dialog/HeartText: x 1", seen);
            // Ok takes the price of one, so the saved count goes from 2 to 1. It also sets the
            // release flag and then asks whether to read. A second Ok opens story 2, which returns
            // to StoryMap.
            seen = Do("tap Dialog/Ok", "wait 0.5", "look");
            Assert.Contains("text Dialog/SubText: この話を読みますか？", seen);
            Assert.Equal(1, DataManager.ItemData.GetItemData(Itemname.heart));
            Assert.True(DataManager.StoryData.IsStoryOnBit(1, 2, CharacterName.Setsuna, FlagName.release_story_map));
            Assert.Contains("scene: NovelPart", Do("tap Dialog/Ok", "wait 2"));
            Assert.Equal(2, NovelPartMgr.story_info.story);
            Assert.Equal("StoryMap", NovelPartMgr.scene);
        }

        [Fact]
        public void TooFewHeartsShowsTheEmptyHeartDialog()
        {
            Setsuna();
            Read(CharacterName.Setsuna, 1, 1);
            // With no hearts, Ok shows the not-enough-hearts text and the story stays unreleased.
            var seen = Do("scene StoryMap", "wait 1", "tap Story(Clone)#2", "wait 0.5", "tap Dialog/Ok", "wait 0.2", "look");
            Assert.Contains("text Dialog/EmptyHeartText: ハートが足りません", seen);
            Assert.False(DataManager.StoryData.IsStoryOnBit(1, 2, CharacterName.Setsuna, FlagName.release_story_map));
        }

        [Fact]
        public void GaugeConditionKeepsAStoryShut()
        {
            Setsuna();
            var data = DataManager.StoryData;
            // Chapters 1 to 3 are read and chapter 4 story 1 is done, so the second node in
            // chapter 4 is the one under test.
            for (int c = 1; c <= 3; c++) data.ChapterClear(FlagName.read_story_map, CharacterName.Setsuna, c);
            Read(CharacterName.Setsuna, 4, 1);
            DataManager.CharacterData.ChangeGauge(CharacterName.Setsuna, 30);
            // At gauge 30 the node is blocked. Raising the gauge to 50 while the map is open lets
            // the same node take the tap, so the gauge is checked again after loading.
            Assert.Contains("blocked Story(Clone)#2", Do("scene StoryMap", "wait 1", "tap Story(Clone)#2"));
            DataManager.CharacterData.ChangeGauge(CharacterName.Setsuna, 50);
            Assert.Contains("tapped Story(Clone)#2", Do("wait 0.5", "tap Story(Clone)#2"));
        }

        [Fact]
        public void NextChapterButtonClearsTheChapterAndLoadsTheNextMap()
        {
            Setsuna();
            // Reading stories 1 to 3 of chapter 1 brings up the next-chapter button. Tapping it
            // reloads StoryMap with chapter 2's title and puts the current story at [2, 1].
            for (int s = 1; s <= 3; s++) Read(CharacterName.Setsuna, 1, s);
            var seen = Do("scene StoryMap", "wait 1", "tap GoNextChapter(Clone)", "wait 2", "look");
            Assert.Contains("scene: StoryMap", seen);
            Assert.Contains("image ChapterTitle S_chpture_2", seen);
            Assert.Equal(new[] { 2, 1 }, DataManager.StoryData.GetCurrentStory(CharacterName.Setsuna));
        }
    }
}
