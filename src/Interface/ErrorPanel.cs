/*
 * Quits the application when Escape, which Unity also reports for Android's back button, is
 * pressed.
 */
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts.Interface
{
    public class ErrorPanel: Script
    {
        public UILabel Message;

        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }
}
