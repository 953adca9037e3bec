/*
 * Parses the inspector date string at load and stores the day before it in
 * GameSettings.ReleaseDate.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Accessory
{
    [ExecuteInEditMode]
    public class ReleaseManager : MonoBehaviour
    {
        public string ReleaseDate;

        public void Awake()
        {
            GameSettings.ReleaseDate = DateTime.Parse(ReleaseDate).AddDays(-1);
        }
    }
}
