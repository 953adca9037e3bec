/*
 * Checks the first screen of a new Game under the en-US culture that TestGame sets, then under
 * ru-RU, where the texts switch to Russian and the Russian object replaces the International one.
 */
using System.Globalization;
using Example;
using Xunit;

namespace Tests
{
    public class StartTests : TestGame
    {
        [Fact]
        public void StartShowsHeroCardsBossesServiceAndAd()
        {
            var game = new Game();

            Assert.Contains("analytics: activated with key google-play-key", Output);
            Assert.Equal("$0", game.Text("TapHero/Energy"));
            Assert.Equal("5", game.Text("TapHero/Training"));
            Assert.Equal("$50", game.Text("Agility/Price"));
            Assert.Equal("Needs level 2", game.Text("SpeedReading/Description"));
            Assert.Equal("5", game.Text("EnemyPreview[4]/Level"));
            Assert.Equal("Street Punk", game.Text("EnemyButton/Name"));
            Assert.Equal("Oi! Come and fight me!", game.Text("EnemyButton/Message"));
            Assert.Equal("o sound", game.Text("SwitchSoundTitle/Rest"));
            Assert.StartsWith("Play our", game.Text("AdButtonText/First") + game.Text("AdButtonText/Rest"));
            Assert.NotNull(game.Find("International"));
            Assert.Null(game.Find("Russian"));

            // The culture is set before the second Game is built, because the language is picked
            // when a game starts. TestGame's constructor sets en-US again for the next test.
            CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
            game = new Game();

            Assert.Equal("Эй! Иди сюда, сразимся!", game.Text("EnemyButton/Message"));
            Assert.Equal("Нужен уровень 2", game.Text("SpeedReading/Description"));
            Assert.NotNull(game.Find("Russian"));
            Assert.Null(game.Find("International"));
        }
    }
}
