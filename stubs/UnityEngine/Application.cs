// Stand-in for Unity's Application, Input, Camera and JsonUtility.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// The device's language is the process's culture: ru_RU gives Russian.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                return Enum.TryParse(CultureInfo.CurrentCulture.Parent.EnglishName, out language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Where saves live; the stand-in's own setter lets a test use its own folder.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in");

        public static void OpenURL(string url)
        {
            Console.WriteLine("open: " + url);
        }

        public static void Quit()
        {
            Host.Quit();
        }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            if (logMessageReceived != null)
            {
                logMessageReceived(message, stackTrace, type);
            }
        }

        internal static void Clear()
        {
            logMessageReceived = null;
        }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }

        /// <summary>
        /// Set by the host when it taps an object.
        /// </summary>
        public static Vector3 mousePosition { get; internal set; }

        internal static KeyCode Pressed { get; set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return key == Pressed;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first camera in the scene.
        /// </summary>
        public static Camera main
        {
            get { return Host.Objects().Select(i => i.Value.GetComponent<Camera>()).FirstOrDefault(i => i != null); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position + transform.position;
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }
}
