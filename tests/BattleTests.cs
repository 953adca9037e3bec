/*
 * Plays the battle through Game's text commands, where tap names an object with an optional count,
 * wait runs a number of seconds and key presses a key. After the commands, each test checks screen
 * texts, the sound and event lines in Output, and values in Profile. Each test starts from a new
 * Game, and some set values directly on Profile, Battle, Hero or EnemyList before or between
 * commands, so the order of those steps decides what each assertion sees.
 */
using Assets.Scripts;
using Assets.Scripts.Interface;
using Assets.Scripts.Logic;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BattleTests : TestGame
    {
        [Fact]
        public void BeatingTheFirstBossRaisesProgressAndMovesTheStripOn()
        {
            var game = new Game();
            game.Run("tap EnemyPreview[1]");
            Assert.Equal("Street Punk", game.Text("EnemyButton/Name"));

            game.Run("tap EnemyButton");
            game.Run("wait 4");
            Assert.Contains("sound: Countdown", Output);
            Assert.Contains("sound: Fight", Output);
            Assert.Contains("sound: Hit", Output);
            Assert.DoesNotContain("sound: Shot", Output);
            // 100 is the hero's full health, as HealthStaysWithinZeroAndMaximum shows, so any
            // lower value means the enemy landed a hit during the 4 seconds.
            Assert.True(Profile.Instance.Hp.Long < 100);

            // Ten taps bring the enemy's hp text to 0, and another 4 seconds pass before Progress,
            // Energy, the next boss's name and the hero level are read.
            game.Run("tap EnemyButton 10");
            Assert.Equal("0", game.Text("EnemyButton/Hp"));
            game.Run("wait 4");

            Assert.Equal(1, Profile.Instance.Progress.Int);
            Assert.Equal(1000, Profile.Instance.Energy.Long);
            Assert.Equal("Iron Bull", game.Text("EnemyButton/Name"));
            Assert.Equal("2", game.Text("Hero/Level"));
        }

        [Fact]
        public void LosingShowsDefeatAndTheBossWaitsForHealth()
        {
            var game = new Game();
            game.Run("tap EnemyButton");
            game.Run("wait 4");
            // Hp is cut to 1 only after the fight has begun, so the next 6 seconds end in the
            // HeroDefeated event for index 0.
            Profile.Instance.Hp = 1;
            game.Run("wait 6");

            Assert.Contains("event: HeroDefeated Index=0", Output);
            Assert.Contains("sound: Defeat", Output);
            // The hp text reads 50 again, the first boss's untouched health, which
            // CriticalNeedsPowerAboveDefenseAndDefenseNeverHeals also sees, and the list stays on
            // index 0.
            Assert.Equal("50", game.Text("EnemyButton/Hp"));
            Assert.Equal(0, EnemyList.Instance.Index);

            game.Run("tap EnemyButton");
            // After the defeat, a tap on the boss gives only this message, and Battle.Step stays
            // 0.
            Assert.Equal("Oi! Heal up first, weakling.", game.Text("EnemyButton/Message"));
            Assert.Equal(0, Battle.Instance.Step);
        }

        [Fact]
        public void CriticalNeedsPowerAboveDefenseAndDefenseNeverHeals()
        {
            var game = new Game();
            Battle.Instance.Hero.Params.CriticalChance = 100;
            Battle.Instance.Enemy.Params.Defense = 10;
            // Damage 10 against Defense 10 removes nothing and adds nothing: the hp text stays 50.
            // Even a critical tap changes nothing until Defense drops to 9, when one tap takes 11
            // (50 to 39).
            Battle.Instance.Enemy.TakeDamage(10, false);
            game.Run("tap EnemyButton");
            game.Run("wait 4");
            game.Run("tap EnemyButton");

            Assert.Equal("50", game.Text("EnemyButton/Hp"));

            Battle.Instance.Enemy.Params.Defense = 9;
            game.Run("tap EnemyButton");
            Assert.Equal("39", game.Text("EnemyButton/Hp"));
        }

        [Fact]
        public void HealthStaysWithinZeroAndMaximum()
        {
            var game = new Game();
            // Profile.Hp is held within 0 to 100: 1000 reads back as 100, and -5 as 0.
            Hero.Instance.Hp = 1000;
            Assert.Equal(100, Profile.Instance.Hp.Long);
            Hero.Instance.Hp = -5;
            Assert.Equal(0, Profile.Instance.Hp.Long);

            // The enemy's hp text likewise stops at 0, however large the damage.
            Battle.Instance.Enemy.TakeDamage(1000, false);
            Assert.Equal("0", game.Text("EnemyButton/Hp"));
        }

        [Fact]
        public void StripKeepsTheFirstThreeAnchoredThenCentresTheSelected()
        {
            var game = new Game();
            // At Progress 0, previews 0 and 4 sit at -220 and 220, 110 apart per slot, so preview
            // 2 holds the centre.
            Assert.Equal(-220, game.Find("EnemyPreview[0]").transform.localPosition.x);
            Assert.Equal(220, game.Find("EnemyPreview[4]").transform.localPosition.x);

            Profile.Instance.Progress = 5;
            EnemyList.Instance.Initialize(5);
            game.Run("wait 1");
            // Previews 3 and 7 are two slots of 110 from the centred preview 5, while preview 2,
            // three slots away, is at -500 rather than -330.
            Assert.Equal(0, game.Find("EnemyPreview[5]").transform.localPosition.x);
            Assert.Equal(-220, game.Find("EnemyPreview[3]").transform.localPosition.x);
            Assert.Equal(-500, game.Find("EnemyPreview[2]").transform.localPosition.x);
            Assert.Equal(220, game.Find("EnemyPreview[7]").transform.localPosition.x);

            // The names file ends with a newline, which names no boss.
            Profile.Instance.Progress = 10;
            EnemyList.Instance.Initialize(10);
            Assert.Equal("Doctor Gloom", game.Text("EnemyButton/Name"));
        }
    }
}
