/*
 * Holds the catalogue of activities and the base stats each one grants, and turns an entry plus a
 * level into the parameters callers use. Initialize must run before any lookup, because it writes
 * each entry's Id, Index, BasePrice, Pow, LevelMax and LevelRequired, and GetActivityParamsPrivate
 * copies those fields into its result. GetActivityParams sends each (id, level) request through a
 * delegate that Memoizer.MemoizeFast builds around GetActivityParamsPrivate. That method returns a
 * new object with the stats scaled by ApplyLevelBonus, so the catalogue entry itself is not
 * changed.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Data;
using Assets.Scripts.Enums;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.GameData
{
    public static class ActivityList
    {
        /// <summary>
        /// Entries set only base stats, and Initialize fills in the rest. Index, Pow and
        /// LevelRequired come from the position at which the dictionary enumerates each key, so
        /// adding, removing or reordering entries can shift those values for other activities.
        /// </summary>
        public static readonly Dictionary<ActivityId, ActivityParams> Activities = new Dictionary<ActivityId, ActivityParams>
        {
            {ActivityId.Agility, new ActivityParams{Training = 1}},
            {ActivityId.SuperLaziness, new ActivityParams{Meditation = 1}},
            {ActivityId.ChangingFace, new ActivityParams{Vitality = 1}},
            {ActivityId.BrassKnuckles, new ActivityParams{Power = 1}},
            {ActivityId.SpeedReading, new ActivityParams{Training = 2}},
            {ActivityId.StoneHead, new ActivityParams{Defense = 1}},
            {ActivityId.OneSecondSapper, new ActivityParams{Vitality = 2}},
            {ActivityId.UnarmedCombat, new ActivityParams{Power = 2}},
            {ActivityId.RadarSense, new ActivityParams{Vitality = 3}},
            {ActivityId.InsanelyRich, new ActivityParams{Training = 3}},
            {ActivityId.Concentration, new ActivityParams{Meditation = 2}},
            {ActivityId.InfraredVision, new ActivityParams{Critical = 1}},
            {ActivityId.SuperHearing, new ActivityParams{Training = 4}},
            {ActivityId.SharpTeeth, new ActivityParams{Power = 3}},
            {ActivityId.TurtleShell, new ActivityParams{Defense = 2}},
            {ActivityId.FishEye, new ActivityParams{Vitality = 4}},
            {ActivityId.SuperSmell, new ActivityParams{Meditation = 3}},
            {ActivityId.SuperSight, new ActivityParams{Training = 5}},
            {ActivityId.BigFoot, new ActivityParams{Power = 4}},
            {ActivityId.Rejuvenation, new ActivityParams{Regeneration = 1}},
            {ActivityId.SteelArmsMastery, new ActivityParams{Power = 5}},
            {ActivityId.SuperMemory, new ActivityParams{Meditation = 4}},
            {ActivityId.ChangingSex, new ActivityParams{Vitality = 5}},
            {ActivityId.PowerSuit, new ActivityParams{Defense = 3}},
            {ActivityId.SpyMastery, new ActivityParams{Training = 6}},
            {ActivityId.Psionic, new ActivityParams{Power = 2, Defense = 2}},
            {ActivityId.Camouflage, new ActivityParams{Defense = 4}},
            {ActivityId.NightVision, new ActivityParams{Vitality = 6}},
            {ActivityId.Stamina, new ActivityParams{Defense = 4}},
            {ActivityId.Hacking, new ActivityParams{Meditation = 5}},
            {ActivityId.IronFists, new ActivityParams{Power = 6}},
            {ActivityId.Spurs, new ActivityParams{Critical = 2}},
            {ActivityId.Gadgets, new ActivityParams{Training = 7}},
            {ActivityId.Chameleon, new ActivityParams{Vitality = 7}},
            {ActivityId.ForceShield, new ActivityParams{Defense = 5}},
            {ActivityId.Feral, new ActivityParams{Power = 5, Regeneration = 1}},
            {ActivityId.GravityControl, new ActivityParams{Meditation = 5, Power = 2}},
            {ActivityId.PoisonousGases, new ActivityParams{Defense = 5, Power = 2}},
            {ActivityId.SiphonAbilities, new ActivityParams{Training = 8}},
            {ActivityId.FirearmExpert, new ActivityParams{Power = 8}},
            {ActivityId.Spiderweb, new ActivityParams{Power = 7, Training = 5}},
            {ActivityId.Spikes, new ActivityParams{Defense = 6}},
            {ActivityId.Elasticity, new ActivityParams{Vitality = 8}},
            {ActivityId.WindControl, new ActivityParams{Power = 9, Defense = 5}},
            {ActivityId.Freeze, new ActivityParams{Power = 10}},
            {ActivityId.TimeControl, new ActivityParams{Meditation = 6}},
            {ActivityId.FireBody, new ActivityParams{Defense = 7}},
            {ActivityId.Teleportation, new ActivityParams{Vitality = 9}},
        };

        private static ActivityParams GetActivityParamsPrivate(ActivityId activityId, int level)
        {
            // An id missing from Activities throws KeyNotFoundException.
            var activityParams = Activities[activityId];

            // Metadata is copied unchanged and only the seven stats are scaled by level. For
            // example, Psionic at level 25 gets Power 2 × 1.6 = 3.2, which rounds to 3.
            return new ActivityParams
            {
                Id = activityId,
                Index = activityParams.Index.Long,
                BasePrice = activityParams.BasePrice.Long,
                Pow = activityParams.Pow.Double,
                LevelMax = activityParams.LevelMax.Long,
                LevelRequired = activityParams.LevelRequired.Long,
                Level = level,
                Training = ApplyLevelBonus(activityParams.Training.Int, level),
                Meditation = ApplyLevelBonus(activityParams.Meditation.Int, level),
                Vitality = ApplyLevelBonus(activityParams.Vitality, level),
                Power = ApplyLevelBonus(activityParams.Power, level),
                Defense = ApplyLevelBonus(activityParams.Defense, level),
                Regeneration = ApplyLevelBonus(activityParams.Regeneration, level),
                Critical = ApplyLevelBonus(activityParams.Critical, level)
            };
        }

        /// <summary>
        /// The price grows with the square of each stat, weighted per stat, and is multiplied by
        /// 1.25 for each stat category after the first. Psionic (Power 2, Defense 2) gives 150·4 +
        /// 200·4 = 1400 over two categories, so 1400 × 1.25 = 1750. Agility (Training 1) gives 50.
        /// Only unscaled catalogue stats are read, so BasePrice does not depend on level.
        /// </summary>
        private static long GetBasePrice(ActivityParams activityParams)
        {
            float result = 0;
            var categories = 0;
            result += 50 * Mathf.Pow(activityParams.Training.Long, 2);
            result += 1000 * Mathf.Pow(activityParams.Meditation.Long, 2);
            result += 100 * Mathf.Pow(activityParams.Vitality, 2);
            result += 150 * Mathf.Pow(activityParams.Power, 2);
            result += 200 * Mathf.Pow(activityParams.Defense, 2);
            result += 2000 * Mathf.Pow(activityParams.Regeneration, 2);
            result += 500 * Mathf.Pow(activityParams.Critical, 2);
            if (activityParams.Training > 0) categories++;
            if (activityParams.Meditation > 0) categories++;
            if (activityParams.Vitality > 0) categories++;
            if (activityParams.Power > 0) categories++;
            if (activityParams.Defense > 0) categories++;
            if (activityParams.Regeneration > 0) categories++;
            if (activityParams.Critical > 0) categories++;
            // With no positive stat, categories is 0 and the factor is 0.8, but result is already
            // 0 in that case.
            result *= Mathf.Pow(1.25f, categories - 1);
            return (long)result;
        }

        /// <summary>
        /// level / 10 is integer division, so the bonus rises by 30% in steps of ten levels. Levels
        /// 0–9 keep the value, 10–19 multiply it by 1.3, level 25 by 1.6 (3 becomes 4.8, rounded to
        /// 5), and level 100 by 4.
        /// </summary>
        private static int ApplyLevelBonus(int value, int level)
        {
            return (int)Mathf.Round(value * (1 + 0.3f * (level / 10)));
        }

        public static void Initialize()
        {
            // Over the 48 listed entries, Pow runs from 1.7 at index 0 to 4.05 at index 47.
            // LevelRequired runs from 1 to 12, with four activities per required level.
            for (var index = 0; index < Activities.Keys.Count; index++)
            {
                var id = Activities.Keys.ElementAt(index);
                var activity = Activities[id];
                activity.Id = id;
                activity.Index = index;
                activity.BasePrice = GetBasePrice(activity);
                activity.Pow = 1.7 + 0.05 * activity.Index;
                activity.LevelMax = 100;
                activity.LevelRequired = index / 4 + 1;
            }
        }

        /// <summary>
        /// Static fields initialize in textual order, so Activities is already filled when this
        /// delegate is created. One delegate is shared by all callers.
        /// </summary>
        private static readonly System.Func<ActivityId, int, ActivityParams> GetActivityParamsMemoized = Memoizer.MemoizeFast<ActivityId, int, ActivityParams>(GetActivityParamsPrivate);

        public static ActivityParams GetActivityParams(ActivityId activityId, int level)
        {
            return GetActivityParamsMemoized(activityId, level);
        }
    }
}
