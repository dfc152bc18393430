/*
 * Tests the save classes directly against PlayerPrefs in the test's own data folder. A data object
 * made with new writes its changes through to the prefs, which is why several checks read back
 * through DataManager's properties instead of the changed object. Each test starts with an empty
 * folder, so defaults exist only where CheckStart runs. The share checks run the reward flow's
 * calls in the order that flow requires.
 */
using System;
using UnityEngine;
using Xunit;
using static SaveDataConstNumber;

namespace Tests
{
    public class SaveDataTests : Game
    {
        [Fact]
        public void FirstStartWritesEveryDefaultOnce()
        {
            // Every DataKeyName gets a key. A second CheckStart keeps a value that was changed in
            // between.
            DataManager.CheckStart();
            foreach (DataKeyName key in Enum.GetValues(typeof(DataKeyName)))
                Assert.True(PlayerPrefs.HasKey(key.ToString()), key.ToString());
            Assert.Equal("イチカ", DataManager.ConfigData.GetPlayerName());
            Assert.Equal(CharacterName.None, DataManager.CharacterData.GetCaptureCharacter());
            DataManager.ConfigData.ChangeName("Aki");
            DataManager.CheckStart();
            Assert.Equal("Aki", DataManager.ConfigData.GetPlayerName());
        }

        [Fact]
        public void StoryBitsAndProgress()
        {
            DataManager.CheckStart();
            var story = DataManager.StoryData;
            // On start, chapter 1 story 1 is released for this boy. GetCurrentStory returns
            // [chapter, story].
            Assert.True(story.IsStoryOnBit(1, 1, CharacterName.Setsuna, FlagName.release_story_map));
            Assert.Equal(new[] { 0, 1 }, story.GetCurrentStory(CharacterName.None));

            // Two prologue reads move the current story from [0, 1] to [0, 3].
            story.SaveStoryInfo(FlagName.read_story_map, CharacterName.None, 0, 1);
            story.SaveStoryInfo(FlagName.read_story_map, CharacterName.None, 0, 2);
            Assert.Equal(new[] { 0, 3 }, DataManager.StoryData.GetCurrentStory(CharacterName.None));

            story.SaveStoryInfo(FlagName.read_story_map, CharacterName.Karuma, 1, 1);
            story.SaveStoryInfo(FlagName.read_story_map, CharacterName.Karuma, 1, 2);
            Assert.Equal(new[] { 1, 3 }, story.GetCurrentStory(CharacterName.Karuma));
            // Clearing Karuma's chapter 1 moves it from [1, 3] to [2, 1].
            story.ChapterClear(FlagName.clear_story_map, CharacterName.Karuma, 1);
            Assert.Equal(new[] { 2, 1 }, story.GetCurrentStory(CharacterName.Karuma));

            story.SaveStoryInfo(FlagName.read_story_map, CharacterName.Kisaragi, 1, 1);
            Assert.Equal(new[] { 1, 2 }, story.GetCurrentStory(CharacterName.Kisaragi));
            story.ChapterClear(FlagName.clear_story_map, CharacterName.Kisaragi, 1);
            // For this boy, clearing chapter 1 gives [1, 32]. That is the expected value, and it
            // does not touch another boy's flags.
            Assert.Equal(new[] { 1, 32 }, story.GetCurrentStory(CharacterName.Kisaragi));
            Assert.False(story.IsStoryOnBit(1, 1, CharacterName.Touya, FlagName.read_story_map));

            // Resetting the release flags of chapter 1 keeps story 1 released but not story 2.
            story.ChapterReset(FlagName.release_story_map, CharacterName.Karuma, 1);
            Assert.True(story.IsStoryOnBit(1, 1, CharacterName.Karuma, FlagName.release_story_map));
            Assert.False(DataManager.StoryData.IsStoryOnBit(1, 2, CharacterName.Karuma, FlagName.release_story_map));
        }

        [Fact]
        public void StoryRejectsBadChaptersAndPrologueOwners()
        {
            var story = new StoryData();
            // Chapter 33, chapter 0 for a boy and chapter -1 must throw, and so must a reset of
            // chapter 0 for a boy. Chapter 0 is accepted elsewhere for CharacterName.None.
            Assert.ThrowsAny<Exception>(() => story.SaveStoryInfo(FlagName.read_story_map, CharacterName.Setsuna, 33, 1));
            Assert.ThrowsAny<Exception>(() => story.SaveStoryInfo(FlagName.read_story_map, CharacterName.Setsuna, 0, 1));
            Assert.ThrowsAny<Exception>(() => story.ChapterClear(FlagName.read_story_map, CharacterName.Setsuna, -1));
            Assert.ThrowsAny<Exception>(() => story.ChapterReset(FlagName.read_story_map, CharacterName.Tayuta, 0));
        }

        [Fact]
        public void EndingsClearedNamedCountedAndReset()
        {
            var end = new EndData();
            end.SaveClearEnding(CharacterName.Tayuta, StoryMapMgr.Conditions.END_2);
            end.SaveClearEnding(CharacterName.Tayuta, StoryMapMgr.Conditions.GAUGE_DARK);
            Assert.True(end.IsEndignClear(CharacterName.Tayuta, StoryMapMgr.Conditions.END_2));
            Assert.False(end.IsEndignClear(CharacterName.Tayuta, StoryMapMgr.Conditions.END_1));
            // Two clears give 20 for one boy, while one clear gives 33 for another, so the
            // percentage does not use one fixed total for every boy. None gives 0.
            Assert.Equal(20, end.GetEndingPercent(CharacterName.Tayuta));
            end.SaveClearEnding(CharacterName.Touya, StoryMapMgr.Conditions.END_1);
            Assert.Equal(33, end.GetEndingPercent(CharacterName.Touya));
            Assert.Equal(0, end.GetEndingPercent(CharacterName.None));

            // Index 2 names the END_2 ending. Asking for GAUGE_NONE's name throws exactly
            // Exception.
            end.SaveEndingName(CharacterName.Tayuta, 2, "Rain");
            Assert.Equal("Rain", end.GetEndingName(CharacterName.Tayuta, StoryMapMgr.Conditions.END_2));
            Assert.Throws<Exception>(() => end.GetEndingName(CharacterName.Tayuta, StoryMapMgr.Conditions.GAUGE_NONE));
            end.ResetEndingInfo(CharacterName.Tayuta);
            Assert.Equal(0, DataManager.EndingData.GetEndingPercent(CharacterName.Tayuta));
        }

        [Fact]
        public void ItemsCapAt999AndNeverGoBelowZero()
        {
            var items = new ItemData();
            // 998 is accepted. Adding 5 would make 1003, so the call returns false and the count
            // stops at 999.
            Assert.True(items.PlusItem(Itemname.candy, 998));
            Assert.False(items.PlusItem(Itemname.candy, 5));
            Assert.Equal(999, DataManager.ItemData.GetItemData(Itemname.candy));
            // Taking a heart from zero returns false. Taking all 999 candies leaves 0.
            Assert.False(items.MinusItem(Itemname.heart, 1));
            Assert.True(items.MinusItem(Itemname.candy, 999));
            Assert.Equal(0, items.GetItemData(Itemname.candy));
        }

        [Fact]
        public void StillsUnlockByBitAndCountAsPercent()
        {
            var stills = new StillData();
            // Still n sets bit n-1: stills 2 and 5 set bits 1 and 4, which is 0x12. Those two
            // stills give 33 percent, and still 17 is out of range and throws.
            stills.OnStillBit(CharacterName.Karuma, 2);
            stills.OnStillBit(CharacterName.Karuma, 5);
            var saved = DataManager.StillData;
            Assert.True(saved.GetStillBit(CharacterName.Karuma, 2));
            Assert.False(saved.GetStillBit(CharacterName.Karuma, 1));
            Assert.Equal(0x12, saved.GetChapterFlag(CharacterName.Karuma));
            Assert.Equal(33, saved.GetPerSentAllStillFlag(CharacterName.Karuma));
            Assert.Throws<Exception>(() => saved.GetStillBit(CharacterName.Karuma, 17));
        }

        [Fact]
        public void NameLimitCountsFullWidthAsTwoBytes()
        {
            var config = new ConfigData();
            // Five full-width characters are 10 bytes and are accepted. Six are 12 bytes, so the
            // name is rejected and the old one stays.
            Assert.True(config.ChangeName("あいうえお"));
            Assert.False(config.ChangeName("あいうえおか"));
            Assert.Equal("あいうえお", DataManager.ConfigData.GetPlayerName());
            // "ab" counts 2 and "あ" brings the total to 4. "い" would make 6, which is over 5.
            // Half-width kana count one byte each, so ten of them fit in 10.
            Assert.Equal("abあ", StringCut.Cut("abあい", 5));
            Assert.Equal("ｱｲｳｴｵｶｷｸｹｺ", StringCut.Cut("ｱｲｳｴｵｶｷｸｹｺｻ", 10));
        }

        [Fact]
        public void SalonHeartsReadyHourlyAndResetFromNow()
        {
            var salon = new SalonData();
            // A new salon has three hearts ready and no timer running (-1).
            Assert.Equal(3, salon.GetNowHeartNum());
            Assert.Equal(-1, salon.GetNextHearTime());
            // Collecting returns the three hearts, and the next heart is due in about an hour
            // (3590–3600 seconds).
            Assert.Equal(3, salon.ResetHeartTime());
            Assert.Equal(0, DataManager.SalonData.GetNowHeartNum());
            int next = salon.GetNextHearTime();
            Assert.InRange(next, 3590, 3600);

            var now = DateTime.Now;
            // Only the past time counts as ready. The two future times move to the front of the
            // array in their order.
            salon.NextTime = new[] { now.AddMinutes(-1), now.AddMinutes(10), now.AddMinutes(70) };
            Assert.Equal(1, salon.ResetHeartTime());
            Assert.Equal(now.AddMinutes(10), salon.NextTime[0]);
            Assert.Equal(now.AddMinutes(70), salon.NextTime[1]);
        }

        [Fact]
        public void ShareRewardStepsOncePerDay()
        {
            // Button usable, then ShareStart, then ApplyBack makes the reward available.
            // GotShareReward ends it, and UpdateUseShareButtonTime makes the button unusable.
            Assert.True(DataManager.CanUseShareButton());
            Assert.False(DataManager.IsShareStart());
            DataManager.ShareStart();
            Assert.True(DataManager.IsShareStart());
            Assert.False(DataManager.CanGetShareReward());
            DataManager.ApplyBack();
            Assert.True(DataManager.CanGetShareReward());
            DataManager.GotShareReward();
            Assert.False(DataManager.CanGetShareReward());
            DataManager.UpdateUseShareButtonTime();
            Assert.False(DataManager.CanUseShareButton());
        }
    }
}
