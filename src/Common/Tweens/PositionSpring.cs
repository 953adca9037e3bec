/*
 * Shakes an object sideways and returns it to rest. Begin reuses or adds the tweener and restarts
 * a 0.3 second run, and OnUpdate offsets x by a fading sine wave.
 */
using UnityEngine;

namespace Assets.Scripts.Common.Tweens
{
    /// <summary>
    /// A short shake of an object, which comes back to where it rested.
    /// </summary>
    public class PositionSpring : UITweener
    {
        private Vector3 _rest;

        public static void Begin(Component component)
        {
            Begin(component.transform);
        }

        public static void Begin(Transform transform)
        {
            var spring = transform.GetComponent<PositionSpring>();
            if (spring == null)
            {
                spring = transform.gameObject.AddComponent<PositionSpring>();
                spring.enabled = false;
            }
            // A new component has just been disabled, so it records its rest here. A running shake
            // keeps its first rest, so a shaken position never becomes the rest.
            if (!spring.enabled)
            {
                spring._rest = transform.localPosition;
            }
            spring.duration = 0.3f;
            spring.ResetToBeginning();
            spring.PlayForward();
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            // This makes three swings of up to 10 units that shrink to zero at the end. At factor
            // 0.25 the offset is 7.5 × sin(1.5π) = −7.5.
            transform.localPosition = _rest + new Vector3(10 * (1 - factor) * Mathf.Sin(factor * 6 * Mathf.PI), 0);
        }
    }
}
