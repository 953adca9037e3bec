// Stand-ins for the outside services: Unity Ads (UnityEngine.Advertisements, an ad network),
// the AppMetrica analytics SDK, Simple Android Notifications (device notifications) and the
// AdShare cross-promotion service. Each prints what it was asked to do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>
    /// Always has an ad ready, and every ad is watched to the end.
    /// </summary>
    public static class Advertisement
    {
        public static bool IsReady()
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("ad: " + placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        private static readonly List<string> Pending = new List<string>();

        public static void Send(TimeSpan delay, string title, string message)
        {
            Pending.Add(string.Format("in {0:hh\\:mm\\:ss} {1}: {2}", delay, title, message));
            Print();
        }

        public static void CancelAll()
        {
            Pending.Clear();
            Print();
        }

        private static void Print()
        {
            Console.WriteLine("notifications: " + (Pending.Count == 0 ? "none" : string.Join("; ", Pending)));
        }
    }
}

namespace Assets.Scripts.Common
{
    [Serializable]
    public class AdParams
    {
        public int Frequency;
        public string Link;
        public Texture Texture;
        public string Text;
    }

    /// <summary>
    /// Raises OnReady at start with the ads listed on it.
    /// </summary>
    public class AdShare : MonoBehaviour
    {
        public List<AdParams> Ads = new List<AdParams>();

        public event Action<IList<AdParams>> OnReady;

        public void Start()
        {
            if (OnReady != null)
            {
                OnReady(Ads);
            }
        }
    }
}

public class AppMetrica : MonoBehaviour
{
    private static AppMetrica _instance;
    public string APIKey;

    public static AppMetrica Instance
    {
        get { return _instance; }
    }

    public void Awake()
    {
        _instance = this;
        Console.WriteLine("analytics: activated with key " + APIKey);
    }

    public void ReportEvent(string message)
    {
        ReportEvent(message, null);
    }

    public void ReportEvent(string message, Hashtable parameters)
    {
        var values = parameters == null ? "" : " " + string.Join(", ", parameters.Keys.Cast<object>().Select(i => i + "=" + parameters[i]));
        Console.WriteLine("event: " + message + values);
    }
}
