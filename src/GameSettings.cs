using System;

namespace Assets.Scripts
{
    public static class GameSettings
    {
        public const double Epsilon = 0.001;
        /// <summary>
        /// Hours between time checks, and the most that device and network time may differ.
        /// </summary>
        public const int TimeCheckDeltaHours = 12;

        public static DateTime ReleaseDate = new DateTime(2016, 11, 1);

        /// <summary>
        /// Tells the current time in the Date header of its answer.
        /// </summary>
        public static string TimeServer = "http://localhost:8080/";
    }
}
