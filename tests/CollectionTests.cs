/*
 * Tests for the collection and menu screens: the bookshelf, gallery, config, ending, play-again
 * and coming-soon screens. Each test first calls Captured to boot and choose a captured character,
 * and may seed saved data directly. It then drives scenes through Do and searches the returned
 * text for look lines, scene loads, sounds and blocked taps. Finally it checks the saved state or
 * the static fields of NovelPartMgr.
 */
using UnityEngine;
using Xunit;
using static SaveDataConstNumber;

namespace Tests
{
    public class CollectionTests : Game
    {
        /// <summary>
        /// Boot must run first so that DataManager's data objects exist before the captured
        /// character is written.
        /// </summary>
        void Captured(CharacterName who)
        {
            Boot();
            DataManager.CharacterData.ChangeCaptureCharacter(who);
        }

        [Fact]
        public void BookshelfRereadsFinishedStoriesByTab()
        {
            Captured(CharacterName.Setsuna);
            var story = DataManager.StoryData;
            // This saves Setsuna chapter 1 story 1 and Karuma chapter 2 story 3 as finished. The
            // expected chapter texts below pair with these numbers.
            story.SaveStoryInfo(FlagName.finish_story, CharacterName.Setsuna, 1, 1);
            story.SaveStoryInfo(FlagName.finish_story, CharacterName.Karuma, 2, 3);
            DataManager.EndingData.SaveClearEnding(CharacterName.Karuma, StoryMapMgr.Conditions.END_1);
            var seen = Do("scene Bookshelf", "wait 1", "look");
            Assert.Contains("image Shelf/Book(Clone) book_open_Setsuna tap", seen);
            Assert.Contains("text Shelf/Book(Clone)/Text(Clone): 一章一話", seen);
            Assert.Contains("text Shelf/Book(Clone)/Text(Clone): エンディング", seen);
            // Touya has no finished story, so the test expects no Touya tab. No Escape image is
            // expected while the first tab is showing.
            Assert.DoesNotContain("image Touya", seen);
            Assert.DoesNotContain("Escape", seen);

            // After the Karuma tab is tapped, the book shows Karuma's saved chapter and cleared
            // ending, and an Escape image appears.
            seen = Do("tap Karuma", "wait 0.5", "look");
            Assert.Contains("text Shelf/Book(Clone)/Text(Clone): 二章三話", seen);
            Assert.Contains("text Shelf/Book(Clone)/Text(Clone): Karuma End 1", seen);
            Assert.Contains("image Shelf/Escape(Clone) escape", seen);
            Assert.Contains("scene: NovelPart", Do("tap Book(Clone)", "wait 2"));
            // NovelPartMgr keeps the scene to return to and the story to play, so the book hands
            // its tab's character and chapter to the novel part.
            Assert.Equal("Bookshelf", NovelPartMgr.scene);
            Assert.Equal(CharacterName.Karuma, NovelPartMgr.story_info.character);
            Assert.Equal(2, NovelPartMgr.story_info.chapter);
            // Coming back to the shelf keeps the Karuma tab selected, so the tab choice outlives
            // the scene change.
            Assert.Contains("image Karuma tab_Karuma_on", Do("scene Bookshelf", "wait 1", "look"));
        }

        [Fact]
        public void GalleryOpensAnUnlockedStillFullSize()
        {
            Captured(CharacterName.Setsuna);
            DataManager.StillData.OnStillBit(CharacterName.Tayuta, 2);
            var seen = Do("scene Gallery", "wait 1", "look");
            Assert.Contains("image ThumbnailMgr/Thumbnail(Clone) Tayuta_thum_002 tap", seen);
            // With only Tayuta's still unlocked, no GalleryTag is expected here. Compare
            // GalleryButtonShowsAKisaragiStill, where a second still brings one.
            Assert.DoesNotContain("GalleryTag", seen);
            seen = Do("tap Thumbnail(Clone)", "wait 0.2", "look");
            Assert.Contains("image Still Tayuta_still_002 tap", seen);
            Assert.DoesNotContain("ReturnButton", seen);
            // Tapping the full-size still closes it and brings back the return button that was
            // hidden while it was open.
            seen = Do("tap Still", "wait 0.2", "look");
            Assert.DoesNotContain("image Still", seen);
            Assert.Contains("image ReturnButton", seen);
        }

        [Fact]
        public void GalleryButtonShowsAKisaragiStill()
        {
            Captured(CharacterName.Setsuna);
            DataManager.StillData.OnStillBit(CharacterName.Kisaragi, 1);
            var seen = Do("scene Home_B", "wait 0.5", "look");
            Assert.DoesNotContain("exception", seen);
            // The Home_B gallery button shows the Kisaragi thumbnail, but the Gallery scene lists
            // no Kisaragi thumbnail until a Touya still is also unlocked, after which a GalleryTag
            // appears too.
            Assert.Contains("image Gallery Kisaragi_thum_001 tap", seen);
            Assert.DoesNotContain("Kisaragi_thum", Do("scene Gallery", "wait 1", "look"));
            DataManager.StillData.OnStillBit(CharacterName.Touya, 1);
            seen = Do("scene Gallery", "wait 1", "look");
            Assert.Contains("image ThumbnailMgr/Thumbnail(Clone) Kisaragi_thum_001", seen);
            Assert.Contains("image GalleryTag", seen);
        }

        [Fact]
        public void ConfigSavesVolumesNameAndHideMeThenResets()
        {
            Captured(CharacterName.Setsuna);
            DataManager.ConfigData.ChangeName("Mio");
            // A slider value is saved times ten, so 3 becomes a BGM volume of 30 and 8 becomes an
            // SE volume of 80. The tap sound then plays at 0.8.
            var seen = Do("scene Config", "wait 0.5", "slide BgmVolume 3", "slide SeVolume 8", "wait 0.1", "look");
            Assert.Contains("text Name/Text: Mio", seen);
            Assert.Contains("sound AudioController tap_01 0.8", seen);
            var config = DataManager.ConfigData;
            Assert.Equal(30, config.GetBgmVolume());
            Assert.Equal(80, config.GetSeVolume());
            // Seven kana are typed, but only the first five are kept as the name.
            Do("type Name あいうえおかき");
            Assert.Equal("あいうえお", DataManager.ConfigData.GetPlayerName());
            // This name is refused, and the saved name stays as it was.
            Do("type Name ばか");
            Assert.Equal("あいうえお", DataManager.ConfigData.GetPlayerName());
            Do("tap ShowPlayer", "wait 0.2");
            Assert.False(DataManager.ConfigData.IsShowPlayer());
            // Reset removes the Init key from PlayerPrefs.
            Do("tap Reset");
            Assert.False(PlayerPrefs.HasKey("Init"));
        }

        [Fact]
        public void DeletePrefsStartsAgainAtTheTitle()
        {
            Captured(CharacterName.Setsuna);
            Assert.Contains("scene: Title_B", Do("scene Config", "wait 0.5", "tap DeletePrefs", "wait 0.5"));
            // Deleting the prefs loads the title scene and also clears the captured character back
            // to None.
            Assert.Equal(CharacterName.None, DataManager.CharacterData.GetCaptureCharacter());
        }

        [Fact]
        public void EndingMovieThenThanksThenPlayAgainChoices()
        {
            Captured(CharacterName.Karuma);
            // The movie stub ends after MediaPlayerCtrl.Seconds, which is 5, so waiting 5.5 passes
            // the movie's end.
            var seen = Do("scene Ending", "wait 5.5", "look");
            Assert.Contains("movie: K_ed_movie.mp4", seen);
            seen = Do("wait 2", "look");
            Assert.Contains("image Thanks thanks tap", seen);
            Assert.Contains("scene: PlayAgain", Do("tap Thanks", "wait 2"));
            // Right after PlayAgain loads, a tap on Again is blocked. After waiting 3 the question
            // text shows and Again works.
            Assert.Contains("blocked Again", Do("tap Again"));
            Do("wait 3");
            Assert.Contains("text Text: もう一度遊びますか？", Do("look"));
            Assert.Contains("scene: NovelPart", Do("tap Again", "wait 5"));
            // Playing again starts from story 1, and StoryMap is the scene to return to.
            Assert.Equal("StoryMap", NovelPartMgr.scene);
            Assert.Equal(1, NovelPartMgr.story_info.story);
            // A fresh PlayAgain blocks taps again, so the test waits 3.5 before choosing
            // CharaSelect, which leads to Karute.
            Assert.Contains("blocked Again", Do("scene PlayAgain", "tap Again"));
            Assert.Contains("scene: Karute", Do("wait 3.5", "tap CharaSelect", "wait 5"));
        }

        [Fact]
        public void ComingSoonTapResetsAllAndGoesToTheTitle()
        {
            Captured(CharacterName.Tayuta);
            // TitleMgr.first is set to false, and the test checks that no Movie line is printed
            // after the title loads.
            TitleMgr.first = false;
            var seen = Do("scene CommingSoon", "wait 1", "tap CommingSoon", "wait 0.5", "look");
            // The first tap only changes the image to commingsoon003. The title loads only on a
            // second tap after a further wait of 2.5.
            Assert.Contains("image CommingSoon commingsoon003", seen);
            Assert.DoesNotContain("Title_B", seen);
            Assert.Contains("scene: Title_B", Do("wait 2.5", "tap CommingSoon", "wait 0.5"));
            Assert.DoesNotContain("Movie", Do("wait 3"));
            Assert.Equal(CharacterName.None, DataManager.CharacterData.GetCaptureCharacter());
        }
    }
}
