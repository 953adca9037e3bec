/*
 * Fills the enemy card from an EnemyParams: name, level and stats as text, and a background tint
 * from the shared colour table. Head, body and background textures load from Resources under
 * Images/Enemy. It also sets the boss modifier text and shows a tip only for a level 1 enemy, and
 * Initialize restarts the level shine. DrawDamage starts the first damage tween that is not
 * already running. Scheduled tasks under this button's Id are killed on destroy.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Common.Tweens;
using Assets.Scripts.Data;
using UnityEngine;

namespace Assets.Scripts.Buttons
{
    public class EnemyButton : GameButton
    {
        public UILabel Name;
        public UILabel Level;
        public GameObject Cloud;
        public UILabel Message;
        public UILabel Hp;
        public UILabel HpMax;
        public UIBasicSprite HpProgress;
        public UILabel Vitality;
        public UILabel Power;
        public UILabel Defense;
        public UILabel Mod;
        public UITexture Head;
        public UITexture Body;
        public UITexture Background;
        public TweenPosition[] Tweens;
        public UITweener[] DamageEffects;
        public Accessory.Cross Cross;
        public GameObject Tip;
        public TweenAlpha LevelShine;

        public void Initialize(EnemyParams enemyParams)
        {
            Name.SetText(enemyParams.Name);
            Level.SetText(enemyParams.Level);
            // The HP bar is reset to full for each new enemy.
            HpProgress.fillAmount = 1;
            Vitality.SetText(enemyParams.Vitality);
            Power.SetText(enemyParams.Power);
            Defense.SetText(enemyParams.Defense);
            Head.mainTexture = LoadTexture("Head/" + enemyParams.Head);
            Body.mainTexture = LoadTexture("Body/" + enemyParams.Body);
            Background.mainTexture = LoadTexture("Background/" + enemyParams.Background);
            // BackgroundColor is an index into GameData.Enemies.Colors.
            Background.color = GameData.Enemies.Colors[enemyParams.BackgroundColor];
            Mod.SetLocalizedText("%BossMod." + enemyParams.Mod + "%");
            Tip.SetActive(enemyParams.Level == 1);
            LevelShine.ResetToBeginning();
            LevelShine.PlayForward();
        }

        public void OnDestroy()
        {
            TaskScheduler.Kill(Id);
        }

        public void DrawDamage()
        {
            // An enabled tweener counts as busy. If all of them are running, no effect plays for
            // this hit.
            foreach (var effect in DamageEffects)
            {
                if (!effect.enabled)
                {
                    effect.ResetToBeginning();
                    effect.PlayForward();
                    break;
                }
            }
        }

        private static Texture LoadTexture(string name)
        {
            return Resources.Load<Texture>("Images/Enemy/" + name);
        }
    }
}
