/*
 * Holds one enemy's stats and health and runs its side of the fight. Health is kept in a
 * ProtectedValue, and every write through the Hp setter clamps it and redraws the enemy button.
 * Battle sends hero hits to TakeDamage and starts DoDamage, which then repeats every
 * AttackInterval until the enemy reaches zero or the hero falls. Say shows a localized speech
 * cloud that hides itself after a delay.
 */
using Assets.Scripts.Buttons;

using Assets.Scripts.Accessory;
using Assets.Scripts.Common;
using Assets.Scripts.Common.Tweens;
using Assets.Scripts.Data;

using UnityEngine;

namespace Assets.Scripts.Logic
{
  public class Enemy : Script
  {
    public EnemyParams Params;
    public EnemyButton EnemyButton;

    /// <summary>
    /// Backing field for Hp; DoDamage reads it directly as its stop condition.
    /// </summary>
    private ProtectedValue _hp;
    public Battle Battle;

    public TweenPanel TweenPanel;

    private long Hp
    {
      get { return this._hp.Long; }

      set
      {
        // Clamped to the range 0 to HpMax before the labels and bar are redrawn.
        this._hp = value;

        if (this._hp < 0)
          this._hp = 0;

        if (this._hp > this.Params.HpMax)
          this._hp = this.Params.HpMax;

        this.EnemyButton.Hp.text = this.Hp.ToString();
        this.EnemyButton.HpMax.text = "/ " + this.Params.HpMax;
        // The bar width runs from 32 at zero health to 200 at full; for example, 50 of 100 gives
        // 32 + 84 = 116.
        this.EnemyButton.HpProgress.width = 32 + (int)(168 * this.Hp / this.Params.HpMax);
      }
    }

    public void OnDestroy()
    {
      // Kills the tasks tagged with Id so a pending DoDamage cannot fire on a destroyed enemy.
      TaskScheduler.Kill(Id);
    }

    public void Initialize(EnemyParams enemyParams)
    {
      this.Params = enemyParams;
      this.Hp = this.Params.HpMax;

      this.EnemyButton.Initialize(this.Params);
    }

    public void TakeDamage(long damage, bool critical)
    {
      // Defense is a flat reduction floored at zero: a hit of 115 against defense 40 deals 75, and
      // a hit of 30 deals 0.
      damage -= this.Params.Defense;

      if (damage < 0)
        damage = 0;

      this.Hp -= damage;

      // The warning line plays below a quarter of max health, for example under 100 of 400.
      if (this.Hp > 0 && this.Hp < this.Params.HpMax / 4)
        this.Say("25HpLeft", 2);

      // Zero health disables the button and hands over to Battle.EnemyDefeated; a zero _hp also
      // ends the DoDamage cycle.
      if (this.Hp <= 0)
      {
        this.Hp = 0;
        this.EnemyButton.Enabled = false;
        PositionSpring.Begin(this.EnemyButton);
        this.Battle.EnemyDefeated();
        AudioPlayer.PlayEffect("Pain" + CRandom.GetRandom(1, 7));
      }

      this.EnemyButton.DrawDamage();

      // Hit effects appear at the pointer, shifted by a small random offset of up to about a tenth
      // of a unit on each axis.
      var position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(CRandom.GetRandom(-10, 10), CRandom.GetRandom(-10, 10)) / 100;
      Pow.Fire(position, critical);
      Damage.Fire(position, damage, critical);
    }

    public void DoDamage()
    {
      // Stops the attack cycle once this enemy is defeated.
      if (_hp == 0)
      {
        return;
      }

      int attack = this.Params.Power;
      bool critical = false;

      if (attack > this.Battle.Hero.Params.Defense && CRandom.Chance(this.Params.CriticalChance))
      {
        // The critical multiplier is (200 + 10 * Critical) percent, so Critical 0 doubles the
        // attack; it requires raw power above the hero's defense.
        attack = (int)(attack * (200 + 10 * this.Params.Critical) / 100f);
        critical = true;

        this.Say("CriticalHit", 2);
      }

      foreach (var tw in this.EnemyButton.Tweens)
      {
        tw.ResetToBeginning();
        tw.PlayForward();
      }

      this.Battle.Hero.TakeDamage(attack, critical);

      // Reschedules itself while the hero lives; after a hero defeat, the enemy heals to full for
      // the retry.
      if (this.Battle.Hero.Hp > 0) 
      {
        TaskScheduler.CreateTask(this.DoDamage, Id, this.Params.AttackInterval);
      }
      else 
      {
        Hp = Params.HpMax;
      }
    }
    
    public void Say(string message, float delay)
    {
      // Keys are built as %DialogType.message%, so each dialog type has its own lines.
      message = string.Format("%{0}.{1}%", this.Params.DialogType, message);

      this.EnemyButton.Message.SetLocalizedText(message);
      
      foreach (var tweener in this.EnemyButton.Cloud.GetComponents<UITweener>())
      {
        tweener.PlayForward();
      }

      // Cancels the previous cloud's hide task through its fixed id, so a new line gets its full
      // delay.
      TaskScheduler.Kill(888);

      TaskScheduler.CreateTask(() =>
                                    {
                                      foreach (var tweener in this.EnemyButton.Cloud.GetComponents<UITweener>())
                                      {
                                        tweener.PlayReverse();
                                      }
                                    }, 888, delay);
    }

    public void Hide(TweenDirection tweenDirection)
    {
      TweenPanel.Hide(tweenDirection);
      // Destruction waits out the hide animation.
      Destroy(gameObject, TweenPanel.DefaultTimeout);
    }

    public void Show(TweenDirection tweenDirection)
    {
      TweenPanel.Show(tweenDirection);
    }
  }
}
