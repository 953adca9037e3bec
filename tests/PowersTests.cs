/*
 * Checks the power cards and the hero stats they feed: energy earned by tapping and by meditation
 * each second, buying a level, the price, count, description and frame each card shows, and the
 * debug keys. Prices come from ActivityList.GetActivityParams and stats from Player.GetParams,
 * both read straight after a new Game. Levels are often written into Profile.Instance.Activities
 * directly, with Powers.Instance.UpdateState refreshing the cards afterwards.
 */
using Assets.Scripts;
using Assets.Scripts.Data;
using Assets.Scripts.Enums;
using Assets.Scripts.GameData;
using Assets.Scripts.Interface;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PowersTests : TestGame
    {
        [Fact]
        public void TappingTheHeroEarnsEnergyToBuyACard()
        {
            var game = new Game();
            // Ten taps on Train give $50, 5 each, and count 10 in Profile.Taps.
            game.Run("tap Train 10");
            Assert.Equal("$50", game.Text("TapHero/Energy"));
            Assert.Equal(10, Profile.Instance.Taps.Long);
            // The frame reads Frame while the card's price is affordable, and FrameInactive
            // otherwise, as BrassKnuckles shows at $0 against its $150 price.
            Assert.Equal("Frame", game.Find("Agility/Frame").GetComponent<UISprite>().spriteName);

            // Buying Agility spends all $50, and the next level shows $85. With 144 for level 2 in
            // PriceGrowsByPowPerLevelAndOverflowsPastALong, each price is about 1.7 times the
            // last.
            game.Run("tap Agility");
            Assert.Equal("$0", game.Text("TapHero/Energy"));
            Assert.Equal("1", game.Text("Agility/Count"));
            Assert.Equal("$85", game.Text("Agility/Price"));
            Assert.Equal("6", game.Text("TapHero/Training"));
            Assert.Contains("sound: Buy", Output);

            // BrassKnuckles costs $150, more than the $0 left, so the tap buys nothing and the
            // count stays 0.
            game.Run("tap BrassKnuckles");
            Assert.Equal("Not enough energy", game.Text("BrassKnuckles/Description"));
            Assert.Equal("0", game.Text("BrassKnuckles/Count"));
        }

        [Fact]
        public void MaxComesBeforeLockedAndLockedBeforeNoEnergy()
        {
            var game = new Game();
            Profile.Instance.Activities[ActivityId.SpeedReading] = 100;
            // Refreshes the cards after the level was written straight into Activities.
            Powers.Instance.UpdateState();

            Assert.Equal("Max", game.Text("SpeedReading/Count"));
            // SpeedReading at 100 reads Max, and StoneHead shows its level lock rather than an
            // energy message.
            Assert.Equal("Needs level 2", game.Text("StoneHead/Description"));
            Assert.Equal("$150", game.Text("BrassKnuckles/Price"));
            Assert.Equal("FrameInactive", game.Find("BrassKnuckles/Frame").GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void PriceGrowsByPowPerLevelAndOverflowsPastALong()
        {
            new Game();
            Assert.Equal(144, ActivityList.GetActivityParams(ActivityId.Agility, 2).Price.Value);
            // Teleportation's price still fits a long at level 20 but overflows by level 99.
            Assert.False(ActivityList.GetActivityParams(ActivityId.Teleportation, 20).Price.IsOverflow);
            Assert.True(ActivityList.GetActivityParams(ActivityId.Teleportation, 99).Price.IsOverflow);
            // ShortString keeps one decimal and cuts the rest: 1299 gives 1.2K, not 1.3K, and
            // 3,456,789 gives 3.4M.
            Assert.Equal("1.2K", new Price(1299).ShortString);
            Assert.Equal("3.4M", new Price(3456789).ShortString);
        }

        [Fact]
        public void ParamsSumTheGainsOfEveryLevelBought()
        {
            new Game();
            Profile.Instance.Activities[ActivityId.Psionic] = 12;
            var heroParams = Player.GetParams();
            Assert.Equal(36, heroParams.Power);
            Assert.Equal(26, heroParams.Defense);
            // Training is 5 here, with no Agility bought, against 6 after one Agility level in
            // TappingTheHeroEarnsEnergyToBuyACard.
            Assert.Equal(5, heroParams.Training);
        }

        [Fact]
        public void EachSecondMeditationDoubledByTheAdAndRegeneration()
        {
            var game = new Game();
            Profile.Instance.Activities[ActivityId.SuperLaziness] = 1;
            Profile.Instance.Hp = 50;
            // One SuperLaziness level gives 1 energy and 1 hp in the second: Energy goes from 0 to
            // 1, and Hp from 50 to 51.
            game.Run("wait 1");
            Assert.Equal(1, Profile.Instance.Energy.Long);
            Assert.Equal(51, Profile.Instance.Hp.Long);

            game.Run("tap ShowAd");
            game.Run("wait 1");
            // After the ad, one second adds 2 energy (1 to 3), the x2 beside a meditation of 1,
            // while Hp reaches the full 100.
            Assert.Equal(3, Profile.Instance.Energy.Long);
            Assert.Equal(100, Profile.Instance.Hp.Long);
            Assert.Equal("1 x2", game.Text("TapHero/Meditation"));
        }

        [Fact]
        public void DebugKeysGrantEnergyWipeAndQuit()
        {
            var game = new Game();
            game.Run("key Space");
            // Space grants 5,000, shown with a thousands separator, which is enough to make
            // BrassKnuckles' frame active.
            Assert.Equal("$5,000", game.Text("TapHero/Energy"));
            Assert.Equal("Frame", game.Find("BrassKnuckles/Frame").GetComponent<UISprite>().spriteName);

            Profile.Instance.Save();
            // R after a save wipes the profile, so Energy reads 0 where it was 5,000.
            game.Run("key R");
            Assert.Equal(0, Profile.Instance.Energy.Long);

            game.Run("key Escape");
            Assert.True(Host.Quitted);
        }
    }
}
