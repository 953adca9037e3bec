/*
 * Pooled bullet-hole effects that work like the damage numbers. Fire takes an idle instance or
 * clones the first registered one, then plays the Shot sound. Play places it, restarts its tweens,
 * shows one of the BulletHole sprites and raises its panel depth.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Accessory
{
    public class Shot : MonoBehaviour
    {
        private static readonly List<Shot> Instances = new List<Shot>();
        private static int _depth = 1000;
        private bool _fired;

        public void Awake()
        {
            Instances.Add(this);
        }

        public void OnDestroy()
        {
            Instances.Remove(this);
        }

        public static void Fire(Vector3 position)
        {
            var shot = Instances.FirstOrDefault(i => !i._fired);
            if (shot == null)
            {
                shot = Instantiate(Instances[0]);
                shot.name = Instances[0].name;
                shot.transform.parent = Instances[0].transform.parent;
                // Assigning transform.parent keeps the world scale, so the clone's local scale is
                // reset to one here.
                shot.transform.localScale = Vector3.one;
                shot.Play(position);
            }
            else
            {
                shot.Play(position);
            }
            AudioPlayer.PlayEffect("Shot");
        }

        private void Play(Vector3 position)
        {
            transform.position = position;
            foreach (var t in GetComponents<UITweener>())
            {
                t.ResetToBeginning();
                t.PlayForward();
            }
            // Random.Range with int bounds excludes the upper one, so the sprite is BulletHole1 to
            // BulletHole4.
            GetComponentInChildren<UISprite>().spriteName = "BulletHole" + Random.Range(1, 5);
            GetComponent<UIPanel>().depth = _depth++;
            _fired = true;
        }

        public void OnFinished()
        {
            _fired = false;
        }
    }
}
