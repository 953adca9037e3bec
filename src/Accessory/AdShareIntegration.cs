/*
 * Wires an AdShare source to one ad button. When the source reports its ads, one ad is picked at
 * random, weighted by its Frequency. The button is then set to open that ad's link and to show its
 * picture and text.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts.Accessory
{
    public class AdShareIntegration : MonoBehaviour
    {
        public AdShare AdShare;
        public GameButton AdButton;
        public CustomTitle AdButtonText;
        public UITexture AdButtonTexture;

        public void Awake()
        {
            // The button stays unset until OnReady fires, because the handler is only attached
            // here.
            AdShare.OnReady += SetAdButton;
        }

        public void OpenLink(string link)
        {
            Application.OpenURL(link);
        }

        private void SetAdButton(IList<AdParams> ads)
        {
            // Each ad is added Frequency times, so with A at 1 and B at 3 the list is A, B, B, B.
            // Every entry is one slot for the random index. An ad with Frequency zero or less is
            // never added.
            var weighted = new List<AdParams>();
            foreach (var ad in ads)
            {
                for (var i = 0; i < ad.Frequency; i++)
                {
                    weighted.Add(ad);
                }
            }
            var chosen = weighted[CRandom.GetRandom(weighted.Count)];
            // The button is pointed at OpenLink by name, with the chosen link as its parameter.
            AdButton.Listener = this;
            AdButton.Method = "OpenLink";
            AdButton.Params = chosen.Link;
            AdButtonTexture.mainTexture = chosen.Texture;
            AdButtonText.Title = chosen.Text;
            // Start runs again so the new text is re-split into the title's two labels.
            AdButtonText.Start();
        }
    }
}
