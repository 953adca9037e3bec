/*
 * Comic-style hit bursts from a shared pool, working like the damage numbers. Fire reuses an idle
 * instance or clones the first registered one, then plays a hit sound. Play shows a random picture
 * and word, or "Crush" and "CRITICAL" on a critical hit. It also moves the burst to the hit point,
 * restarts every tweener and raises the panel depth. OnFinished marks the instance idle again.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts.Accessory
{
    public class Pow : MonoBehaviour
    {
        private static readonly List<Pow> Instances = new List<Pow>();
        private static int _depth = 1000;
        public UISprite Image;
        public UILabel Text;
        private bool _fired;

        public void Awake()
        {
            Instances.Add(this);
        }

        public void OnDestroy()
        {
            Instances.Remove(this);
        }

        public static void Fire(Vector3 position, bool critical)
        {
            var pow = Instances.FirstOrDefault(i => !i._fired);
            if (pow == null)
            {
                pow = Instantiate(Instances[0]);
                pow.name = Instances[0].name;
                pow.transform.parent = Instances[0].transform.parent;
                pow.Play(position, critical);
            }
            else
            {
                pow.Play(position, critical);
            }
            // The numbered Hit clip must exist in AudioPlayer.Effects, which finds clips by exact
            // name.
            AudioPlayer.PlayEffect("Hit" + CRandom.GetRandom(1, 5));
        }

        private void Play(Vector3 position, bool critical)
        {
            string[] animations = {"Bamf", "Bang", "Bark", "Rawr"};
            string[] texts = {"POW", "BOOM", "BANG", "WHACK", "WHAM", "WHOMP", "SMASH"};

            // Each random index comes from CRandom.GetRandom with the array length, one pick for
            // the picture and one for the word.
            Image.spriteName = critical ? "Crush" : animations[CRandom.GetRandom(animations.Length)];
            Text.text = critical ? "CRITICAL" : texts[CRandom.GetRandom(texts.Length)];
            transform.position = position;
            foreach (var t in GetComponents<UITweener>())
            {
                t.ResetToBeginning();
                t.PlayForward();
            }
            // Depth rises with every play, so the newest burst is drawn above older ones still on
            // screen.
            GetComponent<UIPanel>().depth = _depth++;
            _fired = true;
        }

        public void OnFinished()
        {
            _fired = false;
        }
    }
}
