using System;

namespace Assets.Scripts
{
    public static class GameSettings
    {
        public const double Epsilon = 0.001;
        /// <summary>
        /// Hours between time checks.
        /// </summary>
        public const int TimeCheckDeltaHours = 12;

        public static DateTime ReleaseDate = new DateTime(2016, 11, 1);
    }
}
