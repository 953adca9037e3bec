using System;
using Assets.Scripts.Enums;

namespace Assets.Scripts.Data
{
    /// <summary>
    /// A boss, as one line of the EnemyParams resource holds it.
    /// </summary>
    [Serializable]
    public class EnemyParams
    {
        public string Name;
        public int Level;
        public string Head;
        public string Body;
        public string Background;
        public int BackgroundColor;
        public int Vitality;
        public int Power;
        public int Defense;
        public int Critical;
        public int CriticalChance;
        public float AttackInterval;
        public AttackType AttackType;
        public string DialogType;
        public BossMod Mod;

        /// <summary>
        /// Ten health points for each point of vitality.
        /// </summary>
        public long HpMax
        {
            get { return 10L * Vitality; }
        }
    }
}
