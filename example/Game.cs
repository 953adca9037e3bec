// Unity's part for the example and the tests: the scene that the game's code wires, built in code
// (no art), started in Unity's order and driven by commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Assets.Scripts;
using Assets.Scripts.Accessory;
using Assets.Scripts.Buttons;
using Assets.Scripts.Common;
using Assets.Scripts.Enums;
using Assets.Scripts.Interface;
using Assets.Scripts.Logic;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Every object Game builds and every step it drives goes through the static Host, and Game
    /// itself keeps only the texts it has already printed.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Holds the last text printed for each label, so Print shows only changes; a label not
        /// seen yet counts as having shown empty text.
        /// </summary>
        private readonly Dictionary<UILabel, string> _shown = new Dictionary<UILabel, string>();

        /// <summary>
        /// When set, wait takes as long as it says, so that the device's clock keeps pace.
        /// </summary>
        public bool RealTime { get; set; }

        /// <summary>
        /// Builds the scene, then Awake, then the first frame.
        /// </summary>
        public Game(string releaseDate = "2016-11-01")
        {
            // Reset comes first and Load only after Build, so Awake runs with the whole scene and
            // every field Build sets already in place.
            Host.Reset();
            Build(releaseDate);
            Host.Load();
            Host.Frame();
        }

        /// <summary>
        /// tap NAME [N], key KEY, wait SECONDS, pause, resume or quit.
        /// </summary>
        public void Run(string line)
        {
            // Empty entries are dropped, so extra or leading spaces do no harm, and a blank line
            // gives no words and falls to the empty case.
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (words.Length == 0 ? "" : words[0])
            {
                case "tap":
                    var count = 1;
                    // A missing name, or a third word that is not an integer, goes to the
                    // unknown-command case, and words after the third are ignored. With two words
                    // count keeps its 1, so "tap Train 3" taps three times and "tap Train" once; a
                    // count of zero or less taps nothing.
                    if (words.Length < 2 || words.Length > 2 && !int.TryParse(words[2], out count))
                    {
                        goto default;
                    }
                    for (var i = 0; i < count && !Host.Quitted; i++)
                    {
                        // The target is looked up again on every tap, because a tap and its frame
                        // can add or remove objects; the loop also stops as soon as a tap quits
                        // the game.
                        var target = Find(words[1]);
                        if (target == null)
                        {
                            Console.WriteLine("nothing named " + words[1]);
                            break;
                        }
                        // Each tap gets a frame of its own before the next tap or command.
                        Host.Click(target);
                        Host.Frame();
                    }
                    break;
                case "key":
                    KeyCode key;
                    // Enum.TryParse is case-sensitive here and also accepts a number, so "key
                    // Escape" works and "key escape" is unknown. A key press runs no frame.
                    if (words.Length < 2 || !Enum.TryParse(words[1], out key))
                    {
                        goto default;
                    }
                    Host.Press(key);
                    break;
                case "wait":
                    double seconds;
                    if (words.Length < 2 || !double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        goto default;
                    }
                    var clock = Stopwatch.StartNew();
                    // The frame count is seconds over Host.Step, rounded to the nearest whole
                    // number with halves going to even. With a Step of 0.1, "wait 1.25" gives 12.5
                    // and so 12 frames, and a negative or tiny wait runs none.
                    for (var i = 0; i < Math.Round(seconds / Host.Step); i++)
                    {
                        Host.Frame();
                        // In real time each frame sleeps until i + 1 steps have passed on the
                        // stopwatch since the wait began, so a slow frame shortens the next sleep
                        // instead of adding delay. Math.Max keeps a late frame from passing a
                        // negative time to Thread.Sleep; otherwise Sleep(0) runs the frames back
                        // to back.
                        Thread.Sleep(RealTime ? Math.Max(0, (int)((i + 1) * Host.Step * 1000 - clock.ElapsedMilliseconds)) : 0);
                    }
                    break;
                case "pause":
                case "resume":
                    // Both words share one call: pause passes true and resume passes false.
                    Host.Pause(words[0] == "pause");
                    break;
                case "quit":
                    Host.Quit();
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }

        /// <summary>
        /// Each shown label whose text changed, as "path: text".
        /// </summary>
        public void Print()
        {
            // Every UILabel on each object is checked in Host.Objects()'s order, so an object with
            // two labels can print two lines under one path.
            foreach (var item in Host.Objects())
            {
                foreach (var label in item.Value.GetComponents<UILabel>())
                {
                    var text = label.text ?? "";
                    // A null text counts as empty, so a label that starts or stays empty prints
                    // nothing, and the first Print shows every label that has text.
                    if (text != (_shown.ContainsKey(label) ? _shown[label] : ""))
                    {
                        Console.WriteLine("{0}: {1}", item.Key, text);
                    }
                    _shown[label] = text;
                }
            }
        }

        /// <summary>
        /// The text of the newest shown label whose path ends with path.
        /// </summary>
        public string Text(string path)
        {
            // The path must name an object that carries a UILabel; nothing here handles a missing
            // match.
            return Find(path).GetComponent<UILabel>().text;
        }

        public GameObject Find(string path)
        {
            // A key matches in full or by a tail that follows a slash, and the last match wins.
            // "Level" therefore matches every object named Level, and "Hero/Level" does not match
            // "TapHero/Level" because the tail must start after a slash. No match gives null.
            return Host.Objects().Where(i => i.Key == path || i.Key.EndsWith("/" + path)).Select(i => i.Value).LastOrDefault();
        }

        private static void Build(string releaseDate)
        {
            // Objects given a null parent are roots; the rest hang under the parent passed to Add
            // or Child, and that nesting forms the paths Find matches.
            Add<ReleaseManager>(null, "ReleaseManager").ReleaseDate = releaseDate;
            var appMetrica = Add<AppMetrica>(null, "AppMetrica");
            appMetrica.gameObject.AddComponent<AppMetricaSwitch>().APIKeyGooglePlay = "google-play-key";
            Add<Camera>(null, "Camera");
            var audioPlayer = Add<AudioPlayer>(null, "AudioPlayer");
            audioPlayer.AudioSources = new List<AudioSource> { audioPlayer.gameObject.AddComponent<AudioSource>(), audioPlayer.gameObject.AddComponent<AudioSource>() };
            audioPlayer.Effects = "Countdown Fight Victory Defeat Cash Buy Special Shot Hit1 Hit2 Hit3 Hit4 Pain1 Pain2 Pain3 Pain4 Pain5 Pain6".Split(' ').Select(i => new AudioClip(i)).ToArray();
            var engine = Add<Engine>(null, "Engine");
            // Fill runs before SetActive(false), so the error panel's children already exist when
            // it is switched off.
            engine.ErrorPanel = Fill(Add<ErrorPanel>(null, "ErrorPanel")).gameObject;
            engine.ErrorPanel.SetActive(false);
            engine.GamePanel = Add<UIPanel>(null, "GamePanel").gameObject;
            engine.GamePanel.AddComponent<Autosave>();
            // Both language objects key on Russian: one is an EnableForLanguage and the other a
            // DisableForLanguage, and each holds its own Note label with fixed text.
            var russian = Add<EnableForLanguage>(null, "Russian");
            russian.Language = SystemLanguage.Russian;
            Add<UILabel>(russian.gameObject, "Note").text = "Русская версия";
            var international = Add<DisableForLanguage>(null, "International");
            international.Language = SystemLanguage.Russian;
            Add<UILabel>(international.gameObject, "Note").text = "International version";

            var tapHero = Fill(Add<TapHero>(engine.GamePanel, "TapHero"));
            // Fill has already made the Level label, so its text can be set here.
            tapHero.Level.text = "1";
            // The Train button sends Tap to tapHero rather than a method named after itself.
            Button(tapHero.gameObject, "Train", tapHero, "Tap");
            engine.Powers = Add<Powers>(engine.GamePanel, "Powers");
            engine.Powers.gameObject.AddComponent<TweenPanel>();
            var cards = Child(engine.Powers.gameObject, "Cards");
            // There is one card per ActivityId value, in the enum's declared order, and each card
            // is named after its value.
            engine.Powers.Buttons = Enum.GetValues(typeof(ActivityId)).Cast<ActivityId>().Select(i => Card(cards, i)).ToArray();

            var battle = Fill(Add<Battle>(engine.GamePanel, "Battle"));
            battle.Hero = Fill(Add<Hero>(battle.gameObject, "Hero"));
            // Hero and EnemyList each get a reference back to the battle that holds them.
            battle.Hero.Battle = battle;
            battle.Hero.Level.text = "1";
            battle.Hero.LevelShine = Idle<TweenAlpha>(battle.Hero.Level.gameObject);
            battle.Hero.DamageEffects = new UITweener[] { Idle<TweenAlpha>(Child(battle.Hero.gameObject, "Blood")), Idle<TweenAlpha>(Child(battle.Hero.gameObject, "Flash")) };
            battle.Hero.Cross = Cross(battle.Hero.gameObject);
            // A GameButton with Enabled false ignores OnClick, so taps on HeroFigure do nothing
            // until something enables it.
            Add<GameButton>(battle.Hero.gameObject, "HeroFigure").Enabled = false;
            battle.Navigator = Add<Navigator>(battle.gameObject, "Navigator");
            battle.Navigator.Panel = Add<TweenPanel>(battle.Navigator.gameObject, "Tabs");
            battle.EnemyList = Add<EnemyList>(battle.gameObject, "EnemyList");
            battle.EnemyList.Battle = battle;
            battle.EnemyList.Panel = Add<TweenPanel>(battle.EnemyList.gameObject, "Strip");
            // Node sits under the Strip panel and so moves with it, while EnemyNode hangs directly
            // off EnemyList.
            battle.EnemyList.Node = Child(battle.EnemyList.Panel.gameObject, "Node").transform;
            battle.EnemyList.EnemyNode = Child(battle.EnemyList.gameObject, "EnemyNode").transform;
            // The countdown panels are kept in the order Three, Two, One, Fight, and like Victory
            // and Defeat they start Closed.
            battle.Countdown = new[] { "Three", "Two", "One", "Fight" }.Select(i => Panel(battle.gameObject, i)).ToArray();
            battle.Victory = Panel(battle.gameObject, "Victory");
            battle.Defeat = Panel(battle.gameObject, "Defeat");

            var service = Fill(Add<Service>(engine.GamePanel, "Service"));
            // The sound title is marked for localization and given a key wrapped in percent signs,
            // while the ad button's title below is the plain text Ads with localization off.
            service.SwitchSoundTitle = Title(service.gameObject, "SwitchSoundTitle", "%Service.NoSound%", true);
            service.Music = service.gameObject.AddComponent<AudioSource>();
            foreach (var method in new[] { "ShowAd", "OpenLeaderboards", "OpenAchievements", "SwitchSound" })
            {
                // Method is null here, so each button sends a message named after itself to the
                // Service.
                Button(service.gameObject, method, service, null);
            }
            var adShare = Fill(Add<AdShareIntegration>(engine.GamePanel, "AdShareIntegration"));
            adShare.AdShare = adShare.gameObject.AddComponent<AdShare>();
            adShare.AdShare.Ads.Add(new AdParams { Frequency = 3, Link = "https://example.com/first-game", Text = "Play our first game" });
            adShare.AdShare.Ads.Add(new AdParams { Frequency = 1, Link = "https://example.com/second-game", Text = "Play our second game" });
            adShare.AdButton = Add<GameButton>(adShare.gameObject, "AdButton");
            adShare.AdButtonText = Title(adShare.gameObject, "AdButtonText", "Ads", false);

            var effects = Child(engine.GamePanel, "Effects");
            // Damage plays a position tween and Pow and Shot alpha tweens, each made 0.5 seconds
            // long by Effect. Damage gets a Value label and Shot a Hole sprite, and Pow's widget
            // fields are filled.
            Add<UILabel>(Effect<Damage>(effects, "Damage", Idle<TweenPosition>).gameObject, "Value");
            Fill(Effect<Pow>(effects, "Pow", Idle<TweenAlpha>));
            Add<UISprite>(Effect<Shot>(effects, "Shot", Idle<TweenAlpha>).gameObject, "Hole");

            // Enemy and EnemyPreview are built at the root, outside every panel, and handed to
            // Resources under their own names.
            var enemy = Add<Enemy>(null, "Enemy");
            enemy.TweenPanel = enemy.gameObject.AddComponent<TweenPanel>();
            enemy.EnemyButton = Fill(Add<EnemyButton>(enemy.gameObject, "EnemyButton"));
            enemy.EnemyButton.Method = "AttackEnemy";
            // Tweens holds a single position tweener on the body, idle until it is played, whose
            // end point is set to (0, -20) on the next line.
            enemy.EnemyButton.Tweens = new[] { Idle<TweenPosition>(enemy.EnemyButton.Body.gameObject) };
            enemy.EnemyButton.Tweens[0].to = new Vector3(0, -20);
            enemy.EnemyButton.DamageEffects = new UITweener[] { Idle<TweenAlpha>(Child(enemy.EnemyButton.gameObject, "Blood")), Idle<TweenAlpha>(Child(enemy.EnemyButton.gameObject, "Flash")) };
            // The Cloud tweener is added idle but kept in no field.
            Idle<TweenAlpha>(enemy.EnemyButton.Cloud);
            enemy.EnemyButton.Cross = Cross(enemy.EnemyButton.gameObject);
            enemy.EnemyButton.LevelShine = Idle<TweenAlpha>(enemy.EnemyButton.Level.gameObject);
            Resources.Add("Enemy", enemy.gameObject);
            Resources.Add("EnemyPreview", Fill(Add<EnemyPreview>(null, "EnemyPreview")).gameObject);
        }

        /// <summary>
        /// A card whose stat labels stand in their own hidden rows.
        /// </summary>
        private static PowerButton Card(GameObject parent, ActivityId activityId)
        {
            // The card's name is its ActivityId's text, which is the name Find and tap use to
            // reach it.
            var card = Add<PowerButton>(parent, activityId.ToString());
            card.ActivityId = activityId;
            foreach (var stat in new[] { "Training", "Meditation", "Vitality", "Power", "Defense", "Regeneration", "Critical" })
            {
                var row = Child(card.gameObject, stat + "Row");
                row.SetActive(false);
                // Each label is stored by reflection in the PowerButton field of the same name, so
                // every stat listed here needs a public field of that name. Setting them before
                // Fill means Fill leaves them alone, since they are no longer null.
                typeof(PowerButton).GetField(stat).SetValue(card, Add<UILabel>(row, stat));
            }
            // Name is an array, which Fill does not handle, so its two labels are made here.
            card.Name = new[] { Add<UILabel>(card.gameObject, "Name0"), Add<UILabel>(card.gameObject, "Name1") };
            return Fill(card);
        }

        private static Cross Cross(GameObject parent)
        {
            var cross = Add<Cross>(parent, "Cross");
            cross.gameObject.AddComponent<UIWidget>();
            cross.Sprites = new[] { Add<UISprite>(cross.gameObject, "Stroke0"), Add<UISprite>(cross.gameObject, "Stroke1") };
            // Besides Size, the cross carries its own UIWidget and two stroke sprites.
            cross.Size = 200;
            return cross;
        }

        private static CustomTitle Title(GameObject parent, string name, string title, bool localize)
        {
            var customTitle = Add<CustomTitle>(parent, name);
            customTitle.Title = title;
            customTitle.Localize = localize;
            customTitle.Parts = new[] { Add<UILabel>(customTitle.gameObject, "First"), Add<UILabel>(customTitle.gameObject, "Rest") };
            return customTitle;
        }

        private static void Button(GameObject parent, string name, MonoBehaviour listener, string method)
        {
            var button = Add<GameButton>(parent, name);
            button.Listener = listener;
            // With a null method the button sends its own name, so the object name and the message
            // match.
            button.Method = method ?? name;
        }

        private static TweenPanel Panel(GameObject parent, string name)
        {
            var panel = Add<TweenPanel>(parent, name);
            // Closed replaces TweenPanel's default of Opened; only State changes, and the position
            // is left where it is.
            panel.State = TweenPanelState.Closed;
            return panel;
        }

        /// <summary>
        /// A pooled effect with its panel and a tweener that ends its play.
        /// </summary>
        private static T Effect<T>(GameObject parent, string name, Func<GameObject, UITweener> tweener) where T : Component
        {
            var effect = Add<T>(parent, name);
            effect.gameObject.AddComponent<UIPanel>();
            // The given function creates the tweener on the effect object, and its duration is
            // then set to half a second.
            tweener(effect.gameObject).duration = 0.5f;
            return effect;
        }

        private static T Idle<T>(GameObject gameObject) where T : UITweener
        {
            var tweener = gameObject.AddComponent<T>();
            // Added disabled, so the tweener stays still until the code that owns it starts it.
            tweener.enabled = false;
            return tweener;
        }

        /// <summary>
        /// Fills the component's unset widget and GameObject fields with children named after them.
        /// </summary>
        private static T Fill<T>(T component) where T : Component
        {
            // Only public fields that are still null are touched, so anything set before Fill is
            // kept.
            foreach (var field in component.GetType().GetFields().Where(i => i.GetValue(component) == null))
            {
                if (field.FieldType == typeof(GameObject))
                {
                    // A GameObject field gets a plain child named after the field.
                    field.SetValue(component, Child(component.gameObject, field.Name));
                }
                else if (typeof(UIWidget).IsAssignableFrom(field.FieldType))
                {
                    // A field of UIWidget or a subclass gets a child named after the field,
                    // carrying a new component of exactly the field's type; for example, a UILabel
                    // field named Level gets a child Level with a UILabel. Fields of any other
                    // type stay null.
                    field.SetValue(component, Child(component.gameObject, field.Name).AddComponent(field.FieldType));
                }
            }
            return component;
        }

        private static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var gameObject = new GameObject(name);
            if (parent != null)
            {
                // With a null parent the object stays at the scene root.
                gameObject.transform.parent = parent.transform;
            }
            return gameObject;
        }
    }
}
