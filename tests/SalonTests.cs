/*
 * Exercises the salon's heart sources and the home screen's share and Twitter buttons. Captured
 * boots and captures a boy so that both scenes show a route. Game's constructor leaves ads ready
 * and finishing, and one test turns readiness off. Hearts reads the saved heart count that every
 * reward adds to.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static SaveDataConstNumber;

namespace Tests
{
    public class SalonTests : Game
    {
        void Captured()
        {
            Boot();
            DataManager.CharacterData.ChangeCaptureCharacter(CharacterName.Karuma);
        }

        static int Hearts => DataManager.ItemData.GetItemData(Itemname.heart);

        [Fact]
        public void TappingTheWaitingBoyCollectsTheReadyHearts()
        {
            Captured();
            // The loaded animation arrays for index 1 must hold exactly the frame counts SalonMgr
            // declares.
            Assert.Equal(SalonMgr.SD_B_NUM, SalonMgr.resource.sd_B[1].Length);
            Assert.Equal(SalonMgr.SD_C_NUM, SalonMgr.resource.sd_C[1].Length);
            // A fresh save has three hearts ready, so the timer shows --:-- and the SD shows
            // heart_2.
            var seen = Do("scene Salon", "wait 1", "look");
            Assert.Contains("image SD/heart_2", seen);
            Assert.Contains("text HeartTime: --:--", seen);
            // One tap collects all three hearts and empties the ready count.
            seen = Do("tap SD", "wait 1", "look");
            Assert.Contains("image HeartDialog K_get003", seen);
            Assert.Equal(3, Hearts);
            Assert.Equal(0, DataManager.SalonData.GetNowHeartNum());
            seen = Do("tap HeartDialog/Ok", "wait 0.5", "look");
            Assert.DoesNotContain("image SD/heart_2", seen);
            // After Ok, the timer restarts just under an hour, and a further tap adds nothing.
            Assert.Contains("text HeartTime: 59:5", seen);
            Do("tap SD", "wait 0.5");
            Assert.Equal(3, Hearts);
        }

        [Fact]
        public void FinishedAdGivesAHeartAndNoAdFails()
        {
            Captured();
            Do("scene Salon", "wait 1", "tap TV", "wait 0.5");
            // A finished ad adds one heart.
            Assert.Contains("ad: rewardedVideo Finished", Do("tap TVDialog/Ok", "wait 0.5"));
            Assert.Contains("image HeartDialog K_get001", Do("look"));
            Assert.Equal(1, Hearts);

            // With Ready false, Ok shows the load-failed text after 3.5 seconds. Closing the
            // dialog leaves ShowAds in FAILD with no heart added.
            Advertisement.Ready = false;
            Do("tap HeartDialog/Ok", "tap TV", "wait 0.5", "tap TVDialog/Ok", "wait 3.5");
            Assert.Contains("text TVDialog/AdText: 広告を読み込めませんでした", Do("look"));
            Do("tap TVDialog/Exit", "wait 0.2");
            Assert.Equal(ShowAds.Stage.FAILD, ShowAds.GetState());
            Assert.Equal(1, Hearts);
        }

        [Fact]
        public void SalonTutorialRunsToTheMap()
        {
            Boot();
            // The tutorial blocks taps on TV and SD until its opening has run. The run then
            // collects three hearts and one more from the ad, four in all, and moves to
            // Tutorial_Map on its own.
            var seen = Do("scene Tutorial_Salon", "wait 1", "tap TV", "tap SD");
            Assert.Contains("blocked TV", seen);
            Assert.Contains("blocked SD", seen);
            Do("wait 3", "tap SD", "wait 1", "tap HeartDialog/Ok", "wait 4");
            Assert.Contains("text TutorialText: テレビで広告を見ると", Do("look"));
            Do("tap TV", "wait 0.5", "tap TVDialog/Ok", "wait 1", "tap HeartDialog/Ok", "wait 0.5");
            Assert.Contains("text TutorialText: ハートは一時間ごとに", Do("look"));
            Assert.Contains("scene: Tutorial_Map", Do("wait 7"));
            Assert.Equal(4, Hearts);
        }

        [Fact]
        public void ShareRewardsTenHeartsOnceADay()
        {
            Captured();
            Do("scene Home_B", "wait 1");
            // Share saves share_1.jpg to the temporary cache but gives no hearts yet.
            Assert.Contains("share: #romance_novel", Do("tap Share", "wait 0.2"));
            Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "share_1.jpg")));
            Assert.Equal(0, Hearts);
            // The ten hearts come only after a pause and resume. After that the button is blocked,
            // and another pause and resume adds nothing more.
            Do("pause", "resume", "wait 1");
            Assert.Equal(10, Hearts);
            Assert.Contains("image HeartDialog", Do("look"));
            Assert.Contains("blocked Share", Do("tap HeartDialog/Ok", "wait 0.5", "tap Share"));
            Do("pause", "resume", "wait 1");
            Assert.Equal(10, Hearts);
        }

        [Fact]
        public void TwitterButtonOpensItsAddress()
        {
            Captured();
            Assert.Contains("open: https://twitter.com/", Do("scene Home_B", "wait 1", "tap Twitter"));
        }
    }
}
