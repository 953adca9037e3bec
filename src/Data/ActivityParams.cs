using System;
using Assets.Scripts.Common;
using Assets.Scripts.Enums;

namespace Assets.Scripts.Data
{
    /// <summary>
    /// One level of an activity: what it costs and what it gives.
    /// </summary>
    public class ActivityParams
    {
        public ActivityId Id;
        public ProtectedValue Index;
        public ProtectedValue BasePrice;
        public ProtectedValue Pow;
        public ProtectedValue LevelMax;
        public ProtectedValue LevelRequired;
        public ProtectedValue Level;
        public ProtectedValue Training;
        public ProtectedValue Meditation;
        public int Vitality;
        public int Power;
        public int Defense;
        public int Regeneration;
        public int Critical;

        /// <summary>
        /// The cost of the next level: BasePrice × Pow^Level.
        /// </summary>
        public Price Price
        {
            get { return new Price(BasePrice.Long * Math.Pow(Pow.Double, Level.Long)); }
        }
    }
}
