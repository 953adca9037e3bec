/*
 * Shows the battle hero's stats and health bar and takes enemy hits. Health lives in
 * Profile.Instance.Hp, so it persists and is shared with TapHero; the Hp setter clamps it to the
 * range 0 to Params.HpMax and resizes the bar. Battle calls Setup with the current params and
 * level before each fight, and Enemy calls TakeDamage, which reports a fall to
 * Battle.HeroDefeated.
 */
using Assets.Scripts.Buttons;
using System.Globalization;
using System.Linq;

using Assets.Scripts.Accessory;
using Assets.Scripts.Common;
using Assets.Scripts.Common.Tweens;
using Assets.Scripts.Data;

using UnityEngine;

namespace Assets.Scripts.Logic
{
  public class Hero : Singleton<Hero>
  {
    public HeroParams Params;

    public UIBasicSprite HpProgress;
    public UILabel Level;
    public UILabel Energy;

    public UILabel Regeneration;
    public UILabel Critical;
    public UILabel Vitality;
    public UILabel Power;
    public UILabel Defense;

    public Battle Battle;

    public UITweener[] DamageEffects;
    public TweenAlpha LevelShine;

    public Cross Cross;

    public long Hp
    {
      get { return Profile.Instance.Hp.Long; }

      set
      {
        if (value < 0)
        {
          value = 0;
        }

        if (value > Params.HpMax)
        {
          value = Params.HpMax;
        }

        Profile.Instance.Hp = value;
        // The width is 32 at zero health and 200 at HpMax.
        HpProgress.width = 32 + (int)(168 * value / Params.HpMax);
      }
    }

    public void UpdateState()
    {
      // Energy is shown as whole US-dollar currency, so 12345 appears as $12,345.
      Energy.SetText(Profile.Instance.Energy.Long.ToString("C0", new CultureInfo("en-US")));
      HpProgress.width = 32 + (int)(168 * Profile.Instance.Hp.Long / Player.GetParams().HpMax);
    }

    public void Setup(HeroParams heroParams, int heroLevel)
    {
      // Plays the level-up effects only when the new level is exactly one above the number
      // currently on the label.
      if (int.Parse(Level.text) + 1 == heroLevel)
      {
        PositionSpring.Begin(Level);
        LevelShine.ResetToBeginning();
        LevelShine.PlayForward();
      }

      this.Params = heroParams;
      // Reassigning the stored health clamps it to the new HpMax and redraws the bar.
      this.Hp = Profile.Instance.Hp.Long;

      HpProgress.fillAmount = 1;

      Level.SetText(heroLevel);

      Regeneration.SetText(this.Params.Regeneration);
      Critical.SetText(this.Params.Critical);
      Vitality.SetText(this.Params.Vitality);
      Power.SetText(this.Params.Power);
      Defense.SetText(this.Params.Defense);
    }

    public bool TakeDamage(long damage, bool critical)
    {
      // The same flat defense reduction as the enemy's: negative results become 0.
      damage -= this.Params.Defense;

      if (damage < 0)
        damage = 0;

      this.Hp -= damage;

      var gameButton = GetComponentInChildren<GameButton>();
      PositionSpring.Begin(gameButton);

      // The enemy taunts once hero health is above 0 but under a quarter of HpMax.
      if (Hp > 0 && Hp < Params.HpMax / 4)
        Battle.Enemy.Say("Hero25HpLeft", 2);

      if (this.Hp <= 0)
      {
        this.Hp = 0;
        this.Battle.HeroDefeated();
        AudioPlayer.PlayEffect("Pain" + CRandom.GetRandom(1, 7));
      }

      // Plays the first damage effect that is not already running, then stops; if all of them are
      // running, none restarts.
      foreach (var effect in this.DamageEffects.Where(i => !i.enabled))
      {
        effect.ResetToBeginning();
        effect.PlayForward();
        break;
      }

      var position = gameButton.transform.position + new Vector3(CRandom.GetRandom(-25, 25), CRandom.GetRandom(-15, 15)) / 100;
      Damage.Fire(position, damage, critical);

      // Melee enemies show a Pow burst; others show a Shot.
      if (Battle.Enemy.Params.AttackType == AttackType.Melee)
      {
        Pow.Fire(position, critical);
      }
      else
      {
        Shot.Fire(position);
      }

      // True when this hit finished the hero.
      return Hp == 0;
    }
  }
}
