/*
 * Forwards named events, with an optional Hashtable of parameters, to AppMetrica's reporting
 * instance.
 */
using System.Collections;

namespace Assets.Scripts
{
    public static class GameEvents
    {
        public static void Report(string eventName)
        {
            AppMetrica.Instance.ReportEvent(eventName);
        }

        public static void Report(string eventName, Hashtable hashtable)
        {
            AppMetrica.Instance.ReportEvent(eventName, hashtable);
        }
    }
}
