/*
 * Animates a two-stroke cross. The first sprite stretches from 128 to Size wide, and the second
 * follows 0.15 s later.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Common.Tweens;
using UnityEngine;

namespace Assets.Scripts.Accessory
{
    public class Cross : Script
    {
        public UISprite[] Sprites;
        public int Size;

        public void Draw()
        {
            // Both strokes are hidden and alpha is reset to 1 first, so calling Draw again after
            // Hide starts clean.
            Sprites[0].enabled = Sprites[1].enabled = false;
            GetComponent<UIWidget>().alpha = 1;

            Draw(Sprites[0]);
            TaskScheduler.CreateTask(() => Draw(Sprites[1]), Id, 0.15f);
        }

        public void Hide()
        {
            TweenAlpha.Begin(gameObject, 1, 0, 0);
        }

        private void Draw(UIBasicSprite cross)
        {
            cross.enabled = true;
            TweenImageSize.Begin(cross, new Vector2(128, 128), new Vector2(Size, 128), 0.15f);
        }
    }
}
