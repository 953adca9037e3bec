using UnityEngine;

namespace Assets.Scripts
{
    public static class ColorHelper
    {
        /// <summary>
        /// A colour from 0-255 values.
        /// </summary>
        public static Color GetColor(int r, int g, int b)
        {
            return new Color(r / 255f, g / 255f, b / 255f);
        }
    }
}
