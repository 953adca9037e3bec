using Assets.Scripts.Data;
using Assets.Scripts.GameData;

namespace Assets.Scripts
{
    /// <summary>
    /// The hero's level and figures, from the profile.
    /// </summary>
    public static class Player
    {
        /// <summary>
        /// One more than the bosses beaten.
        /// </summary>
        public static int GetLevel()
        {
            return Profile.Instance.Progress.Int + 1;
        }

        /// <summary>
        /// A base hero plus the gains of every level bought.
        /// </summary>
        public static HeroParams GetParams()
        {
            var heroParams = new HeroParams { Training = 5, Vitality = 10, Power = 10, Regeneration = 1, CriticalChance = 10 };
            foreach (var activity in Profile.Instance.Activities)
            {
                for (var level = 0; level < activity.Value.Int; level++)
                {
                    var activityParams = ActivityList.GetActivityParams(activity.Key, level);
                    heroParams.Training += activityParams.Training.Long;
                    heroParams.Meditation += activityParams.Meditation.Long;
                    heroParams.Vitality += activityParams.Vitality;
                    heroParams.Power += activityParams.Power;
                    heroParams.Defense += activityParams.Defense;
                    heroParams.Regeneration += activityParams.Regeneration;
                    heroParams.Critical += activityParams.Critical;
                }
            }
            return heroParams;
        }
    }
}
