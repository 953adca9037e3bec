using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Common;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// The player's saved state: a "name=value" line for each value, in a file under the engine's
    /// persistent data folder. Dates are kept as UTC ticks.
    /// </summary>
    public class Profile
    {
        public ProtectedValue Progress;
        public ProtectedValue Energy;
        public ProtectedValue Hp;
        public ProtectedValue NoSound;
        public ProtectedValue AdTime;
        public ProtectedValue Taps;
        public ProtectedValue Ads;
        public ProtectedValue StartTime;
        public ProtectedValue NetworkTime;
        public ProtectedValue TickTime;
        public readonly Dictionary<ActivityId, ProtectedValue> Activities = Enum.GetValues(typeof(ActivityId)).Cast<ActivityId>().ToDictionary(i => i, i => (ProtectedValue)0);

        public static Profile Instance { get; private set; }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "Profile.txt"); }
        }

        /// <summary>
        /// Reads the saved profile, or makes a new one: full health, started now, nothing bought.
        /// </summary>
        public static void Load()
        {
            Instance = new Profile { StartTime = DateTime.UtcNow };
            Instance.Hp = Player.GetParams().HpMax;
            if (!File.Exists(FilePath))
            {
                return;
            }

            foreach (var line in File.ReadAllLines(FilePath))
            {
                var pair = line.Split('=');
                var field = typeof(Profile).GetField(pair[0]);
                if (field != null)
                {
                    field.SetValue(Instance, ProtectedValue.Parse(pair[1]));
                }
                else
                {
                    Instance.Activities[(ActivityId)Enum.Parse(typeof(ActivityId), pair[0])] = ProtectedValue.Parse(pair[1]);
                }
            }
        }

        /// <summary>
        /// Writes the profile, with the device's time as TickTime.
        /// </summary>
        public void Save()
        {
            TickTime = DateTime.UtcNow;
            var values = typeof(Profile).GetFields().Where(i => i.FieldType == typeof(ProtectedValue)).Select(i => i.Name + "=" + i.GetValue(this));
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, values.Concat(Activities.Select(i => i.Key + "=" + i.Value)));
        }

        /// <summary>
        /// Wipes the saved profile.
        /// </summary>
        public static void Reset()
        {
            File.Delete(FilePath);
        }
    }
}
