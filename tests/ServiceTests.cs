/*
 * Service tests drive a fresh Game through text commands such as tap, wait and key, then check
 * on-screen texts, the shared Profile.Instance and the Output captured by TestGame. They cover the
 * rewarded ad and its cooldown timer, leaderboards, achievements, the sound switch and
 * cross-promotion. Profile fields and settings are changed before the command that should see
 * them.
 */
using System;
using Assets.Scripts;
using Assets.Scripts.Common;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ServiceTests : TestGame
    {
        [Fact]
        public void WatchedAdRestartsTheCooldownAndRefillsHealth()
        {
            var game = new Game();
            // Health starts low, so the later check for 100 shows that the ad refilled it rather
            // than left it unchanged.
            Profile.Instance.Hp = 10;
            game.Run("tap ShowAd");

            // Two values are accepted because a clock second may tick between the ad finishing and
            // the text being read.
            Assert.Matches("^(2:00:00|1:59:59)$", game.Text("AdTimer"));
            Assert.Equal(100, Profile.Instance.Hp.Long);
            Assert.Equal(1, Profile.Instance.Ads.Long);
            Assert.Equal("0 x2", game.Text("TapHero/Meditation"));
            Assert.Contains("event: AdWatch Zone=rewardedVideo", Output);
            Assert.Contains("event: UnityAdsCompleted", Output);
        }

        [Fact]
        public void AdTimerCountsWholeHoursAndIsBlankOnceReady()
        {
            var game = new Game();
            Profile.Instance.AdTime = DateTime.UtcNow + new TimeSpan(24, 5, 9) + TimeSpan.FromMilliseconds(500);
            game.Run("wait 1");
            // The expected hours are above 24, so the timer does not roll hours over into days.
            Assert.Equal("26:05:09", game.Text("AdTimer"));

            // An ad time three hours in the past means the ad is ready, and the timer then has no
            // text at all.
            Profile.Instance.AdTime = DateTime.UtcNow.AddHours(-3);
            game.Run("wait 1");
            Assert.Null(game.Text("AdTimer"));
        }

        [Fact]
        public void LeaderboardPostsScoresOnlyWithTheRightTime()
        {
            var game = new Game();
            game.Run("tap OpenLeaderboards");
            Assert.Equal("Connected", game.Text("LeaderboardsDescription"));
            Assert.Contains("leaderboards: LEADERBOARD_LEVEL_ID=1, LEADERBOARD_TAPS_ID=0, LEADERBOARD_DAYS_ID=1", Output);
            Assert.Contains("event: OpenLeaderboards", Output);

            // A one-day offset makes the time server's Date header disagree with this machine's
            // clock, and the leaderboard reports this as a clock problem.
            ServerOffset = TimeSpan.FromDays(1);
            game.Run("tap OpenLeaderboards");
            Assert.Equal("Check the clock of your device", game.Text("LeaderboardsDescription"));

            ServerOffset = TimeSpan.Zero;
            Social.Online = false;
            game.Run("tap OpenLeaderboards");
            Assert.Equal("Not connected", game.Text("LeaderboardsDescription"));

            // Port 9 on loopback is not TestGame's server, so no server time arrives within the
            // wait and the status stays at Connecting.
            GameSettings.TimeServer = "http://127.0.0.1:9/";
            game.Run("tap OpenLeaderboards");
            game.Run("wait 2");
            Assert.Equal("Connecting...", game.Text("LeaderboardsDescription"));
        }

        [Fact]
        public void AchievementsUnlockCumulativelyByLevelTapsAndAds()
        {
            var game = new Game();
            // These counts are chosen so that the level achievements up to 16 and the taps one
            // unlock, while the level-21 and ads ones stay locked.
            Profile.Instance.Progress = 15;
            Profile.Instance.Taps = 10000;
            Profile.Instance.Ads = 24;
            game.Run("tap OpenAchievements");
            Assert.Equal("Connecting...", game.Text("AchievementsDescription"));
            // Connecting is shown first, and the result only arrives after time passes.
            game.Run("wait 3");

            Assert.Equal("Connected", game.Text("AchievementsDescription"));
            Assert.Contains("achievements: ACHIEVEMENT_LEVEL_2_ID, ACHIEVEMENT_LEVEL_6_ID, ACHIEVEMENT_LEVEL_11_ID, ACHIEVEMENT_LEVEL_16_ID, ACHIEVEMENT_TAPS_ID", Output);
            Assert.DoesNotContain("ACHIEVEMENT_LEVEL_21_ID", Output);
            Assert.DoesNotContain("ACHIEVEMENT_ADS_ID", Output);
        }

        [Fact]
        public void SoundSwitchSilencesTheGame()
        {
            var game = new Game();
            game.Run("tap SwitchSound");
            // A key press and a purchase tap made after muting must print no Buy sound.
            game.Run("key Space");
            game.Run("tap Agility");

            Assert.True(Profile.Instance.NoSound.Bool);
            Assert.Equal("E", game.Text("SwitchSoundTitle/First"));
            Assert.Equal("CommonBlueInactive", game.Find("Service/SwitchSoundTexture").GetComponent<UISprite>().spriteName);
            Assert.Contains("music: pause", Output);
            Assert.Contains("event: SwitchSound", Output);
            Assert.DoesNotContain("sound: Buy", Output);
        }

        [Fact]
        public void CrossPromotionPicksAnAdByFrequencyAndOpensItsLink()
        {
            var game = new Game();
            var adShare = game.Find("AdShareIntegration").GetComponent<AdShare>();
            // Setting the first ad's frequency to zero and running Start again leaves the second
            // ad to be picked.
            adShare.Ads[0].Frequency = 0;
            adShare.Start();
            game.Run("tap AdButton");

            Assert.Equal("Play our second game", game.Text("AdButtonText/First") + game.Text("AdButtonText/Rest"));
            Assert.Contains("open: https://example.com/second-game", Output);
        }
    }
}
