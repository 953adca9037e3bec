/*
 * Floating damage numbers drawn from a shared pool. Fire reuses any instance whose _fired flag is
 * clear, or else clones the first registered one. It places the number at the hit point and
 * restarts its tweens so it rises 200 units. The damage is formatted with a leading minus and a
 * trailing "!" and a larger font on critical hits. Instances join the pool in Awake and leave in
 * OnDestroy. OnFinished clears the flag so the number can be reused.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts.Accessory
{
    public class Damage : MonoBehaviour
    {
        private static readonly List<Damage> Instances = new List<Damage>();
        /// <summary>
        /// Shared counter that only grows, so each newly played number draws above earlier ones.
        /// </summary>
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

        public static void Fire(Vector3 position, long damage, bool critical)
        {
            var number = Instances.FirstOrDefault(i => !i._fired);
            if (number == null)
            {
                // When every instance is busy, the first one is cloned under the same parent, so
                // the pool grows to match the busiest moment. At least one instance must be
                // registered.
                number = Instantiate(Instances[0]);
                number.name = Instances[0].name;
                number.transform.parent = Instances[0].transform.parent;
                number.Play(position);
            }
            else
            {
                number.Play(position);
            }
            var label = number.GetComponentInChildren<UILabel>();
            label.SetText("-{0}{1}", damage, critical ? "!" : null);
            label.fontSize = critical ? 40 : 32;
        }

        private void Play(Vector3 position)
        {
            transform.position = position;
            var tween = GetComponent<TweenPosition>();
            tween.from = transform.parent.InverseTransformPoint(position);
            tween.to = tween.from + new Vector3(0, 200);

            foreach (var t in GetComponents<UITweener>())
            {
                t.ResetToBeginning();
                t.PlayForward();
            }
            GetComponent<UIPanel>().depth = _depth++;
            _fired = true;
        }

        public void OnFinished()
        {
            _fired = false;
        }
    }
}
