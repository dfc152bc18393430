/*
 * Follows start-up from the Loader scene to Title_B and checks how the title behaves on a first
 * launch and on a later one. Loader fetches the expansion files only when main.obb is not already
 * present. A first title shows the logo, stores the Init key and then moves on to Movie. With
 * story flags saved, the title plays music instead, and a tap loads Tutorial_Map.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : Game
    {
        [Fact]
        public void StartUpFetchesMissingExpansionFilesThenTitle()
        {
            var seen = Do("scene Loader", "wait 2");
            Assert.Contains("fetch: expansion files", seen);
            Assert.Contains("scene: Title_B", seen);
            // The fetched file has to end up at the expansion path that GooglePlayDownloader
            // reports.
            Assert.True(File.Exists(Path.Combine(GooglePlayDownloader.GetExpansionFilePath(), "main.obb")));
        }

        [Fact]
        public void StartUpWithExpansionFilesGoesStraightToTitle()
        {
            // The files are put in place before Loader runs, so no fetch line appears and 0.1
            // seconds is enough to reach the title.
            GooglePlayDownloader.FetchOBB();
            var seen = Do("scene Loader", "wait 0.1");
            Assert.DoesNotContain("fetch:", seen);
            Assert.Contains("scene: Title_B", seen);
        }

        [Fact]
        public void FirstTitleShowsLogoThenLoadsMovie()
        {
            var seen = Do("scene Title_B", "wait 4", "look");
            Assert.Contains("image Logo logo", seen);
            // For the first 4 seconds only the logo is shown, and Movie loads only after the
            // further 6-second wait.
            Assert.DoesNotContain("Movie", seen);
            Assert.True(PlayerPrefs.HasKey("Init"));
            seen = Do("wait 6");
            Assert.Contains("scene: Movie", seen);
        }

        [Fact]
        public void LaterTitlePlaysMusicAndCircleLoadsByProgress()
        {
            Boot();
            var story = DataManager.StoryData;
            // Both flags are saved with value 1 before Title_B loads, so the scene starts with
            // them already set.
            story.SaveStoryInfo(SaveDataConstNumber.FlagName.finish_story, SaveDataConstNumber.CharacterName.None, 0, 1);
            story.SaveStoryInfo(SaveDataConstNumber.FlagName.read_story_map, SaveDataConstNumber.CharacterName.None, 0, 1);
            TitleMgr.first = true;
            var seen = Do("scene Title_B", "wait 8", "look");
            Assert.Contains("sound TitleMgr title", seen);
            seen = Do("tap TitleMgr", "wait 2");
            Assert.Contains("Tutorial_Map", seen);
        }
    }
}
