/*
 * Shows a title split over two labels, with the first character in one and the rest in the other.
 * The key is localized first when Localize is set.
 */
using UnityEngine;

namespace Assets.Scripts.Accessory
{
    public class CustomTitle : MonoBehaviour
    {
        public string Title;
        public bool Localize;
        public UILabel[] Parts;

        public void Start()
        {
            var title = Localize ? Localization.Get(Title) : Title;
            Parts[0].text = title.Substring(0, 1);
            Parts[1].text = title.Substring(1, title.Length - 1);
        }
    }
}
