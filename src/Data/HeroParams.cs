namespace Assets.Scripts.Data
{
    public class HeroParams
    {
        public long Training;
        public long Meditation;
        public int Vitality;
        public int Power;
        public int Defense;
        public int Regeneration;
        public int Critical;
        public int CriticalChance;

        /// <summary>
        /// Ten health points for each point of vitality, as for a boss.
        /// </summary>
        public long HpMax
        {
            get { return 10L * Vitality; }
        }
    }
}
