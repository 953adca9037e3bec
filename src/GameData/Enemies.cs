/*
 * Builds the list of boss parameters at startup. Hand-made enemies are loaded first from the
 * EnemyParams text resource, then generated bosses are appended with levels continuing after them,
 * and finally Customize applies each enemy's Mod to its stats. Generation reseeds
 * UnityEngine.Random with 999 and makes the same number of draws for every boss. As long as the
 * resource is unchanged, the k-th generated boss is therefore identical on every run, and the
 * player's level only decides how many bosses are made. GetEnemyParams reads by zero-based
 * position and needs Initialize to have run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Data;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.GameData
{
    public static class Enemies
    {
        private static readonly List<EnemyParams> List = new List<EnemyParams>();
        private static readonly string[] Backgrounds = {"Combined1", "Combined2", "Combined3", "Dots1", "Dots2", "Dots3", "Dots4", "Rays1", "Rays2", "Spiral1", "Spiral2", "Strips1", "Strips2"};
        /// <summary>
        /// BackgroundColor stores an index into this array, not a Color.
        /// </summary>
        public static readonly Color[] Colors = { ColorHelper.GetColor(0, 180, 255), ColorHelper.GetColor(0, 255, 255), ColorHelper.GetColor(255, 0, 0), ColorHelper.GetColor(255, 80, 0), ColorHelper.GetColor(255, 180, 0), ColorHelper.GetColor(0, 255, 0), ColorHelper.GetColor(120, 255, 0), ColorHelper.GetColor(255, 0, 255), ColorHelper.GetColor(150, 0, 255)};
        /// <summary>
        /// Gives the number of head variants for heads 1–5. The 2 for head 4 means it only gets 4A
        /// or 4B, and every body gets A or B.
        /// </summary>
        private static readonly int[] Heads = { 3, 3, 3, 2, 3 };
        private static readonly int[] Bodies = { 2, 2, 2, 2, 2 };
        private static readonly string[] Firearms = { "3A", "3B", "4A" };
        private static List<string> _names;

        public static void Initialize()
        {
            LoadFromResources();

            var variants = new [] {"A", "B", "C"};
            // Names are split on either line ending with empty lines dropped. Bosses take them in
            // level order and wrap around when levels outnumber the names.
            _names = Resources.Load<TextAsset>("BossNames").text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();

            // Reseeding makes generation repeatable, and it also leaves the shared generator
            // seeded for any later caller.
            UnityEngine.Random.InitState(999);
            var loadedCount = List.Count;
            // Produces Player.GetLevel() + 99 bosses. For example, 5 loaded enemies and player
            // level 1 give levels 6 to 105.
            for (var index = 1 + loadedCount; index < Player.GetLevel() + 100 + loadedCount; index++)
            {
                // An int Range excludes its maximum, so the head index is 1–5.
                var headIndex = UnityEngine.Random.Range(1, 6);
                var body = headIndex + variants[UnityEngine.Random.Range(0, Bodies[headIndex - 1])];
                var chances = new [] {0,0,0};
                // Ten points are spread at random over vitality, power and defense, added to bases
                // of 40, 10 and 5.
                for (var i = 0; i < 10; i++)
                {
                    chances[UnityEngine.Random.Range(0, chances.Length)]++;
                }

                // Stats scale with level^1.2 and are truncated. At level 10 (factor about 15.85)
                // with chances {3, 4, 3}, this gives vitality 681, power 221 and defense 126. The
                // attack interval is 1.00–1.49, and the Mod drawn here is replaced by ChooseMod.
                var enemy = new EnemyParams
                {
                    Head = headIndex + variants[UnityEngine.Random.Range(0, Heads[headIndex - 1])],
                    Body = body,
                    Background = Backgrounds[UnityEngine.Random.Range(0, Backgrounds.Length)],
                    BackgroundColor = UnityEngine.Random.Range(0, Colors.Length),
                    Level = index,
                    Vitality = (int)((40 + chances[0])*Mathf.Pow(index, 1.2f)),
                    Power = (int)((10 + chances[1])*Mathf.Pow(index, 1.2f)),
                    Defense = (int)((5 + chances[2]) * Mathf.Pow(index, 1.2f)),
                    Critical = 0,
                    CriticalChance = 10,
                    AttackInterval = UnityEngine.Random.Range(100, 150)/100f,
                    AttackType = Firearms.Contains(body) ? AttackType.Firearm : AttackType.Melee,
                    Name = _names[(index - 1) % _names.Count],
                    Mod = (BossMod) UnityEngine.Random.Range(0, 5)
                };

                enemy.DialogType = GetDialogType(enemy.Head);
                ChooseMod(enemy);
                List.Add(enemy);
            }

            // Customize also applies the JSON Mods of loaded enemies. Nothing clears List, so
            // another Initialize call would append a second batch and scale the earlier entries
            // again.
            Customize();
        }

        private static void LoadFromResources()
        {
            // One JSON object per line; empty lines, such as the file's final newline, are skipped.
            var loaded = new List<EnemyParams>(Resources.Load<TextAsset>("EnemyParams").text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(JsonUtility.FromJson<EnemyParams>));
            foreach (var enemy in loaded)
            {
                // AttackType is always derived from Body, overriding any value in the JSON.
                enemy.AttackType = Firearms.Contains(enemy.Body) ? AttackType.Firearm : AttackType.Melee;
            }
            List.AddRange(loaded);
        }

        /// <summary>
        /// Loaded enemies come first, then generated ones. An index at or beyond Count throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static EnemyParams GetEnemyParams(int index)
        {
            return List[index];
        }

        /// <summary>
        /// Multipliers truncate, so a Fat boss with vitality 681 ends with 885. Mods without a case
        /// leave the enemy unchanged.
        /// </summary>
        private static void Customize()
        {
            foreach (var enemy in List)
            {
                switch (enemy.Mod)
                {
                    case BossMod.Fast:
                        enemy.AttackInterval = 0.5f;
                        break;
                    case BossMod.Fat:
                        enemy.Vitality = (int) (1.3*enemy.Vitality);
                        break;
                    case BossMod.Power:
                        enemy.Power = (int)(1.3 * enemy.Power);
                        break;
                    case BossMod.Armored:
                        enemy.Defense = (int)(1.3 * enemy.Defense);
                        break;
                    case BossMod.Danger:
                        enemy.Critical = 10;
                        enemy.CriticalChance = 20;
                        break;
                }
            }
        }

        /// <summary>
        /// The first character of the head limits the choice, so "4A" can only be Fast or Danger.
        /// Any unlisted character allows every BossMod value.
        /// </summary>
        private static void ChooseMod(EnemyParams boss)
        {
            BossMod[] availableMods;

            switch (boss.Head[0])
            {
                case '1':
                    availableMods = new[] {BossMod.Fat, BossMod.Fast, BossMod.Armored};
                    break;
                case '2':
                    availableMods = new[] {BossMod.Fat, BossMod.Power, BossMod.Armored};
                    break;
                case '3':
                    availableMods = new[] { BossMod.Fast, BossMod.Power, BossMod.Armored};
                    break;
                case '4':
                    availableMods = new[] { BossMod.Fast, BossMod.Danger};
                    break;
                case '5':
                    availableMods = new[] { BossMod.Power, BossMod.Danger };
                    break;
                case '6':
                    availableMods = new[] { BossMod.Danger };
                    break;
                default:
                    availableMods = Enum.GetValues(typeof (BossMod)).Cast<BossMod>().ToArray();
                    break;
            }

            boss.Mod = availableMods[UnityEngine.Random.Range(0, availableMods.Length)];
        }

        /// <summary>
        /// One type is drawn uniformly from the pool for the head, and unlisted heads use the full
        /// pool.
        /// </summary>
        private static string GetDialogType(string head)
        {
            List<string> types;
            switch (head)
            {
                case "1A":
                case "1B":
                case "1C":
                    types = new List<string> {"Chav", "MuscleMan", "Philosopher", "Cowboy"};
                    break;
                case "2A":
                case "2B":
                case "2C":
                    types = new List<string> { "MuscleMan", "Monster" };
                    break;
                case "3A":
                case "3B":
                case "3C":
                    types = new List<string> { "Philosopher", "Cowboy", "Cyborg" };
                    break;
                case "4A":
                case "4B":
                    types = new List<string> { "Chav", "Philosopher", "Cowboy" };
                    break;
                case "5A":
                case "5B":
                case "5C":
                    types = new List<string> { "Philosopher", "Clown" };
                    break;

                default:
                    types = new List<string> { "Chav", "MuscleMan", "Monster", "Philosopher", "Clown", "Cowboy", "Cyborg" };
                    break;
            }

            return types[UnityEngine.Random.Range(0, types.Count)];
        }
    }
}
