/*
 * A selectable thumbnail of one enemy that shows its sprites and level. On press it asks the
 * EnemyList singleton to select its stored index.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Data;
using Assets.Scripts.Interface;
using UnityEngine;

namespace Assets.Scripts.Buttons
{
    public class EnemyPreview : SelectButton
    {
        public UISprite Head;
        public UISprite Body;
        public UISprite Background;
        public UILabel Level;
        public GameObject Defeated;
        private int _index;
      
        public void Initialize(EnemyParams enemyParams, int index, int progress)
        {
            _index = index;
            Head.spriteName = "Head" + enemyParams.Head;
            Body.spriteName = "Body" + enemyParams.Body;
            Background.spriteName = enemyParams.Background;
            // Example with progress 3: enemies 0 to 2 are tinted and marked defeated, and enemy 3
            // is tinted but not defeated. Enemies 4 onward stay white.
            Background.color = index > progress ? Color.white : GameData.Enemies.Colors[enemyParams.BackgroundColor];
            Level.SetText(enemyParams.Level);
            Defeated.SetActive(index < progress);
        }

        protected override void Action ()
		{
            Singleton<EnemyList>.Instance.SelectEnemy(_index);
        }
    }
}
