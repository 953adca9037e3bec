// Stand-in for Unity's Social API over a games service (sign-in, leaderboards, achievements):
// a plain replacement that keeps what was reported and prints it on its screens.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        private static readonly List<string> Achievements = new List<string>();
        private static readonly LocalUser User = new LocalUser();

        /// <summary>
        /// The stand-in's own: false makes sign-in fail, as with no connection.
        /// </summary>
        public static bool Online { get; set; } = true;

        public static LocalUser localUser
        {
            get { return User; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (User.authenticated)
            {
                Scores[board] = score;
            }
            callback(User.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (User.authenticated && progress >= 100 && !Achievements.Contains(achievementID))
            {
                Achievements.Add(achievementID);
            }
            callback(User.authenticated);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("leaderboards: " + string.Join(", ", Scores.Select(i => i.Key + "=" + i.Value)));
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("achievements: " + (Achievements.Count == 0 ? "none" : string.Join(", ", Achievements)));
        }
    }

    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = Social.Online;
            callback(authenticated);
        }
    }
}
