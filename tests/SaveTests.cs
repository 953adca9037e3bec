/*
 * Checks that the profile is saved to Profile.txt under Application.persistentDataPath, on pause
 * and by a timed autosave, and is read back by the next Game. The other tests put a date or clock
 * out of line through the release date given to Game, a saved NetworkTime, ServerOffset or the
 * saved TickTime, and expect the error panel in place of the game.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Enums;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SaveTests : TestGame
    {
        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "Profile.txt"); }
        }

        [Fact]
        public void PauseSavesWhatALaterStartRestores()
        {
            var game = new Game();
            // Space gives the energy to buy Agility. Pause saves, and the next Game loads Agility
            // 1 and Progress 2.
            game.Run("key Space");
            game.Run("tap Agility");
            Profile.Instance.Progress = 2;
            game.Run("pause");

            game = new Game();
            Assert.Equal(1, Profile.Instance.Activities[ActivityId.Agility].Int);
            Assert.Equal(2, Profile.Instance.Progress.Int);
            Assert.Equal("1", game.Text("Agility/Count"));
            // TapHero/Level reads 3 for Progress 2, as Hero/Level reads 2 for Progress 1 in
            // BattleTests.
            Assert.Equal("3", game.Text("TapHero/Level"));
        }

        [Fact]
        public void AutosaveEveryMinuteAndAReminderForTheNextAd()
        {
            var game = new Game();
            game.Run("wait 59");
            Assert.False(File.Exists(FilePath));
            // No file exists after 59 seconds but one does after 61, so the first autosave falls
            // between them.
            game.Run("wait 2");
            Assert.True(File.Exists(FilePath));

            game.Run("tap ShowAd");
            game.Run("pause");
            // After an ad and a pause, the reminder is set 1:59:59 ahead, one second short of two
            // hours.
            Assert.Contains("notifications: in 01:59:59 Your hero is waiting: A new ad bonus is ready!", Output);
        }

        [Fact]
        public void StartBeforeTheReleaseDateStopsTheGame()
        {
            // A release date two days ahead, given as yyyy-MM-dd, shows the error and leaves no
            // GamePanel.
            var game = new Game(DateTime.UtcNow.AddDays(2).ToString("yyyy-MM-dd"));
            Assert.Contains("before the release on", game.Text("ErrorPanel/Message"));
            Assert.Null(game.Find("GamePanel"));

            // In this state pause writes no file, yet Escape still quits.
            game.Run("pause");
            Assert.False(File.Exists(FilePath));
            game.Run("key Escape");
            Assert.True(Host.Quitted);
        }

        [Fact]
        public void StoredNetworkTimeAheadStopsTheGame()
        {
            new Game();
            // A saved NetworkTime one day ahead of now is enough to stop the next start.
            Profile.Instance.NetworkTime = DateTime.UtcNow.AddDays(1);
            Profile.Instance.Save();

            var game = new Game();
            Assert.Contains("but the network time was", game.Text("ErrorPanel/Message"));
        }

        [Fact]
        public void NetworkTimeFarFromTheDeviceStopsTheGameLater()
        {
            // With ServerOffset at minus one day, the error panel shows and a TimeCheckException
            // line is written to Output.
            ServerOffset = TimeSpan.FromDays(-1);
            var game = new Game();
            Assert.Contains("but the network time was", game.Text("ErrorPanel/Message"));
            Assert.Contains("exception: TimeCheckException", Output);
        }

        [Fact]
        public void DeviceClockBehindTheLastSaveStopsTheGame()
        {
            new Game();
            Profile.Instance.Save();
            // Only the TickTime line is rewritten, in DateTime ticks, to one hour ahead, so the
            // device clock now lies an hour behind the last save.
            var lines = File.ReadAllLines(FilePath).Select(i => i.StartsWith("TickTime=") ? "TickTime=" + DateTime.UtcNow.AddHours(1).Ticks : i);
            File.WriteAllLines(FilePath, lines);

            var game = new Game();
            Assert.Contains("earlier than the last save", game.Text("ErrorPanel/Message"));
        }
    }
}
