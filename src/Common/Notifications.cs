using Assets.Scripts.Interface;
using Assets.SimpleAndroidNotifications;

namespace Assets.Scripts.Common
{
    public static class Notifications
    {
        /// <summary>
        /// One reminder, replacing any other, for when the rewarded ad is ready again, if its
        /// cooldown runs.
        /// </summary>
        public static void Schudule()
        {
            NotificationManager.CancelAll();
            var timeLeft = Service.Instance.AdTimeLeft;
            if (timeLeft.TotalSeconds > 0)
            {
                NotificationManager.Send(timeLeft, Localization.Get("%Notifications.Title%"), Localization.Get("%Notifications.AdReady%"));
            }
        }
    }
}
