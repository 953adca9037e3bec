/*
 * Reports scores or achievements to the games service through Unity's Social API. Both public
 * methods hand Post a list of ids and a call that reports one id: scores send their dictionary
 * value and achievements send 100 percent progress. Post signs the local user in, reports every
 * id, then calls the caller's callback once with the combined result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// Posts to the games service through Unity's Social API, signing in first.
    /// </summary>
    public static class GamesServices
    {
        public static void PostScores(Dictionary<string, long> scores, Action<bool, Exception> callback)
        {
            Post(scores.Keys.ToList(), (id, done) => Social.ReportScore(scores[id], id, done), callback);
        }

        public static void PostAchievements(List<string> achievements, Action<bool, Exception> callback)
        {
            Post(achievements, (id, done) => Social.ReportProgress(id, 100, done), callback);
        }

        /// <summary>
        /// Reports each id; the callback gets success once all are in, or the first failure.
        /// </summary>
        private static void Post(List<string> ids, Action<string, Action<bool>> report, Action<bool, Exception> callback)
        {
            Social.localUser.Authenticate(authenticated =>
            {
                if (!authenticated)
                {
                    callback(false, new Exception("Sign-in failed"));
                    return;
                }

                // left counts the reports still owed. With an empty list, success is reported at
                // once and the loop below does nothing.
                var left = ids.Count;
                var failed = false;
                if (left == 0)
                {
                    callback(true, null);
                }

                foreach (var id in ids)
                {
                    report(id, success =>
                    {
                        // After the first failure every later answer is dropped, so the callback
                        // fires once. With three ids that all succeed, left goes 3, 2, 1, 0 and
                        // success comes with the third answer; if the second fails, the failure
                        // names it and the third answer is ignored.
                        if (failed)
                        {
                            return;
                        }

                        failed = !success;
                        if (failed)
                        {
                            callback(false, new Exception("Reporting failed: " + id));
                        }
                        else if (--left == 0)
                        {
                            callback(true, null);
                        }
                    });
                }
            });
        }
    }
}
