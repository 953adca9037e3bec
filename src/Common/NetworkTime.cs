using System;
using System.Net.Http;

namespace Assets.Scripts.Common
{
    public static class NetworkTime
    {
        /// <summary>
        /// Asks the time server (GameSettings.TimeServer) for the current time, from the Date header
        /// of its answer, and calls back on the game's loop; with no answer there is no callback.
        /// When cached, no request is made while the profile's network time is less than
        /// GameSettings.TimeCheckDeltaHours old.
        /// </summary>
        public static void GetAsync(Action<DateTime> callback, bool cached)
        {
            if (cached && DateTime.UtcNow - Profile.Instance.NetworkTime.DateTime < TimeSpan.FromHours(GameSettings.TimeCheckDeltaHours))
            {
                return;
            }

            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                {
                    var date = client.Send(new HttpRequestMessage(HttpMethod.Head, GameSettings.TimeServer)).Headers.Date;
                    if (date.HasValue)
                    {
                        TaskScheduler.CreateTask(() => callback(date.Value.UtcDateTime), 0, 0);
                    }
                }
            }
            catch (HttpRequestException)
            {
                // No answer: no callback.
            }
            catch (System.Threading.Tasks.TaskCanceledException)
            {
                // No answer in time: no callback.
            }
        }
    }
}
