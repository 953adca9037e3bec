using System.Linq;
using System.Text;
using UnityEngine;

namespace Assets.Scripts.Common
{
    public static class Extensions
    {
        public static void SetText(this UILabel label, object value)
        {
            label.text = value == null ? null : value.ToString();
        }

        /// <summary>
        /// With no args the format is the text itself, so null clears the label.
        /// </summary>
        public static void SetText(this UILabel label, string format, params object[] args)
        {
            label.text = args.Length == 0 ? format : string.Format(format, args);
        }

        /// <summary>
        /// The text of the key, which has its percent signs, formatted with args.
        /// </summary>
        public static void SetLocalizedText(this UILabel label, string key, params object[] args)
        {
            label.text = string.Format(Localization.Get(key), args);
        }

        /// <summary>
        /// Destroys the children.
        /// </summary>
        public static void Clear(this Transform transform)
        {
            foreach (Transform child in transform)
            {
                Object.Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// The sheets one after another, each on its own lines.
        /// </summary>
        public static byte[] Join(this byte[][] sheets)
        {
            return sheets.SelectMany(i => i.Concat(Encoding.UTF8.GetBytes("\n"))).ToArray();
        }
    }
}
