/*
 * Resizes a sprite from one width and height to another over a set time. Begin reuses or adds the
 * tweener on the sprite and restarts it, and each update sets both sizes by straight interpolation
 * of the factor.
 */
using UnityEngine;

namespace Assets.Scripts.Common.Tweens
{
    /// <summary>
    /// Tweens a sprite's width and height.
    /// </summary>
    public class TweenImageSize : UITweener
    {
        public Vector2 From;
        public Vector2 To;

        public static void Begin(UIBasicSprite sprite, Vector2 from, Vector2 to, float duration)
        {
            var tween = sprite.GetComponent<TweenImageSize>() ?? sprite.gameObject.AddComponent<TweenImageSize>();
            tween.From = from;
            tween.To = to;
            tween.duration = duration;
            tween.ResetToBeginning();
            tween.PlayForward();
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            var sprite = GetComponent<UIBasicSprite>();
            // The cast truncates toward zero: from 100 to 200 at factor 0.255 gives 125.
            sprite.width = (int)(From.x + (To.x - From.x) * factor);
            sprite.height = (int)(From.y + (To.y - From.y) * factor);
        }
    }
}
