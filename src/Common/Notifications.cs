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
        public static void Schedule()
        {
            NotificationManager.CancelAll();
            // A game stopped at its start never woke the service screen: no reminder then.
            if (Service.Instance != null && Service.Instance.AdTimeLeft.TotalSeconds > 0)
            {
                NotificationManager.Send(Service.Instance.AdTimeLeft, Localization.Get("%Notifications.Title%"), Localization.Get("%Notifications.AdReady%"));
            }
        }
    }
}
