/*
 * Shows the selectable enemies as a strip of preview buttons, with the chosen enemy displayed and
 * passed to Battle. Initialize builds the buttons and calls Select on one of them. SelectEnemy
 * swaps the enemy view and slides the strip. Lock and Unlock disable and restore the buttons
 * around a fight. Unlock indexes by _index, so a selection must have happened after Initialize.
 */
using Assets.Scripts.Buttons;
using Assets.Scripts.Common;
using Assets.Scripts.Data;
using Assets.Scripts.Logic;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Interface
{
    public class EnemyList : Singleton<EnemyList>
    {
        public TweenPanel Panel;
        public Battle Battle;
        public Transform Node;
        public Transform EnemyNode;

        private List<EnemyParams> _enemies;
        private List<EnemyPreview> _buttons;
        private Enemy _enemy;
        /// <summary>
        /// The value -1 means nothing is selected yet, so the first SelectEnemy call is never
        /// skipped and its enemy enters from the right.
        /// </summary>
        private int _index = -1;

        public int Index
        {
            get { return _index; }
        }

        public void Initialize(int selected)
        {
            var progress = Profile.Instance.Progress.Int;

            Node.Clear();
            _enemies = GetEnemyList();
            _buttons = new List<EnemyPreview>();

            for (var i = 0; i < _enemies.Count; i++)
            {
                var button = PrefabsHelper.Instantiate("EnemyPreview", Node).GetComponent<EnemyPreview>();
                button.Initialize(_enemies[i], i, progress);
                button.transform.localPosition = GetPosition(i, selected);
                // Only bosses up to the current progress can be picked.
                button.Enabled = i <= progress;
                _buttons.Add(button);
            }

            _buttons[selected].Select();
        }

        public void SelectEnemy(int index)
        {
            // Returning here keeps a reselection from spawning a second enemy view.
            if (index == _index) return;

            if (_enemy != null)
            {
                // Moving to a lower index slides the old view out to the right and the new one in
                // from the left.
                _enemy.Hide(index < _index ? TweenDirection.Right : TweenDirection.Left);
            }

            _enemy = PrefabsHelper.Instantiate("Enemy", EnemyNode).GetComponent<Enemy>();
            _enemy.Initialize(_enemies[index]);
            _enemy.Show(index < _index ? TweenDirection.Left : TweenDirection.Right);

            _index = index;
            for (var i = 0; i < _buttons.Count; i++)
            {
                var pos = GetPosition(i, index);
                TweenPosition.Begin(_buttons[i].gameObject, 0.25f, pos);
                TweenAlpha.Begin(_buttons[i].gameObject, 0.125f, GetAlpha(pos.x), 0f);
            }

            Battle.Initialize(_enemy);
        }

        public void Lock()
        {
            foreach (var button in _buttons)
            {
                button.Enabled = false;
            }
            Panel.Hide(TweenDirection.Left);
        }

        public void Unlock()
        {
            for (var i = 0; i < _buttons.Count; i++)
            {
                _buttons[i].Enabled = i <= Profile.Instance.Progress.Int;
            }
            _buttons[_index].Select();
            Panel.Show(TweenDirection.Right);
        }

        private static List<EnemyParams> GetEnemyList()
        {
            var list = new List<EnemyParams>();
            // Shows three enemies beyond progress, but at least five: progress 0 gives 5 and
            // progress 10 gives 13.
            var count = Profile.Instance.Progress.Int + 3;
            if (count < 5) count = 5;
            for (var i = 0; i < count; i++)
            {
                list.Add(GameData.Enemies.GetEnemyParams(i));
            }
            return list;
        }

        /// <summary>
        /// Slots are 110 apart. While selected is 0–2 the strip stays put with index 0 at -220, and
        /// after that the selected enemy is centred. Slots beyond ±220 are parked at ±500: with
        /// selected 6, index 4 sits at -220 and index 3 at -500.
        /// </summary>
        private static Vector3 GetPosition(int index, int selected)
        {
            int position;
            if (selected <= 2) position = -220 + 110 * index;
            else position = 110 * (index - selected);

            if (position < -220) position = -500;
            if (position > 220) position = 500;

            return new Vector3(position, 0);
        }

        private static float GetAlpha(float x)
        {
            return Mathf.Abs(x) <= 220 ? 1 : 0;
        }
    }
}
