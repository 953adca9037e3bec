/*
 * Runs one fight between the hero and the enemy picked from EnemyList, with Step as the phase.
 * AttackEnemy handles each attack request: when idle, it starts a countdown if the hero has more
 * than half health; during the fight, it deals damage. Enemy and Hero call back into EnemyDefeated
 * and HeroDefeated, which play the result panels, unlock the list and, on a first win, advance
 * Profile progress. Timed steps run as TaskScheduler tasks tagged with this object's Id.
 */
using Assets.Scripts.Buttons;
using System.Collections;
using System.Linq;

using Assets.Scripts.Common;
using Assets.Scripts.Common.Tweens;
using Assets.Scripts.Interface;

using UnityEngine;

namespace Assets.Scripts.Logic
{
  public class Battle : Singleton<Battle>
  {
    /// <summary>
    /// Fight phase: 0 before the fight, 1 during the countdown, 2 once the enemy attacks; only this
    /// class sets it.
    /// </summary>
    public int Step { get; private set; }

    public Enemy Enemy;
    public Hero Hero;
    public Navigator Navigator;
    public UILabel Message;

    public EnemyList EnemyList;

    public TweenPanel[] Countdown;
    public TweenPanel Defeat;
    public TweenPanel Victory;

    public void Initialize()
    {
      // Builds the enemy list starting from the saved progress index.
      EnemyList.Initialize(Profile.Instance.Progress.Int);
    }

    public void Initialize(Enemy enemy)
    {
      // A new enemy starts idle, so the first tap has to start the countdown.
      Step = 0;

      Enemy = enemy;
      Enemy.Battle = this;
      // Makes this battle the enemy button's listener and the enemy's owner; Enemy calls
      // Battle.EnemyDefeated and reads Battle.Hero.
      Enemy.EnemyButton.Listener = this;
      // Hero stats are refreshed from the current level each time an enemy is set up.
      Hero.Setup(Player.GetParams(), Player.GetLevel());

      Enemy.Say("Greeting", 4);
    }

    public void AttackEnemy()
    {
      // Taps during the countdown are ignored.
      if (Step == 1)
      {
        return;
      }

      int attack = Hero.Params.Power;
      bool critical = false;

      // A critical needs the fight under way and raw power above the enemy's defense. Example:
      // power 50, Critical 3 gives 50 * 230 / 100 = 115.
      if (Step == 2 && attack > Enemy.Params.Defense && CRandom.Chance(Hero.Params.CriticalChance))
      {
        attack = (int)(attack * (200 + 10 * Hero.Params.Critical) / 100f);
        critical = true;

        Enemy.Say("CriticalDamage", 2);
      }

      if (Step == 0)
      {
        // The fight starts only above half health; for example, HpMax 300 needs Hp of at least
        // 151.
        if (Hero.Hp > Hero.Params.HpMax / 2)
        {
          Step = 1;

          // Navigation and the enemy list are locked for the fight; both the win and the loss
          // paths reopen them.
          Navigator.Panel.Hide();
          EnemyList.Lock();
          Enemy.Say("StartBattle", 4);

          SetCountdown(Countdown[0], "Countdown");

          // Panel i replaces panel i-1 at delay i; the last panel plays the Fight sound and the
          // others play Countdown. With three panels: panel 0 shows now, panel 1 at delay 1, panel
          // 2 at delay 2.
          for (int i = 1; i < Countdown.Length; i++)
          {
            // Copies the loop index because the lambda runs later and the for variable is shared
            // across iterations; without the copy, every task would see Countdown.Length.
            int j = i;

            TaskScheduler.CreateTask(() =>
                                          {
                                            Countdown[j - 1].Hide(TweenDirection.Left);
                                            SetCountdown(Countdown[j], j < Countdown.Length - 1 ? "Countdown" : "Fight");
                                          }, Id, i);
          }

          // One delay after the last panel the fight begins: Step becomes 2, and the enemy's first
          // attack starts its own repeating cycle.
          TaskScheduler.CreateTask(() =>
                                        {
                                          Step = 2;
                                          Enemy.DoDamage();
                                        }, Id, Countdown.Length);
        }
        else if (EnemyList.Panel.State == TweenPanelState.Opened)
        {
          // With low health and the list panel open, the enemy refuses and the hero's HP bar gets
          // a PositionSpring.
          Enemy.Say("NotReady", 4);
          PositionSpring.Begin(Hero.HpProgress.transform.parent);
        }
      }
      else if (Hero.Hp > 0)
      {
        // During the fight, taps deal damage only while the hero is alive; Enemy.TakeDamage
        // subtracts the defense.
        Enemy.TakeDamage(attack, critical);
      }
    }
    
    public void EnemyDefeated()
    {
      Enemy.Say("Defeated", 4);

      // The victory panel appears after delay 1, replacing the last countdown panel.
      TaskScheduler.CreateTask(() =>
                                    {
                                      Countdown.Last().Hide(TweenDirection.Left);
                                      Enemy.EnemyButton.Cross.Draw();
                                      SetCountdown(Victory, "Victory");
                                    }, Id, 1f);

      TaskScheduler.CreateTask(() =>
                                    {
                                      // Only beating the enemy at the saved progress index pays;
                                      // replaying earlier enemies gives nothing. Example: with
                                      // Progress 4, beating enemy 4 sets Progress to 5 and adds
                                      // 5000 energy.
                                      if (EnemyList.Index == Profile.Instance.Progress)
                                      {
                                        Profile.Instance.Progress ++;
                                        Profile.Instance.Energy += 1000 * Profile.Instance.Progress;
                                        PositionSpring.Begin(Hero.Energy);
                                        Powers.Instance.UpdateState(true);
                                        AudioPlayer.PlayEffect("Cash");
                                      }

                                      Victory.Hide(TweenDirection.Left);
                                      Navigator.Panel.Show();
                                      EnemyList.Unlock();

                                      // After delay 3, the list moves on to the next enemy.
                                      EnemyList.Initialize(EnemyList.Index + 1);
                                    }, Id, 3);

      GameEvents.Report("EnemyDefeated", new Hashtable { { "Index", EnemyList.Index } });
    }

    public void HeroDefeated()
    {
      // Step returns to 0 at once, so taps after the loss go back through the half-health check.
      Step = 0;
      Enemy.Say("Win", 4);

      TaskScheduler.CreateTask(() =>
                                    {
                                      Countdown.Last().Hide(TweenDirection.Left);
                                      Hero.Cross.Draw();
                                      SetCountdown(Defeat, "Defeat");
                                    }, Id, 1f);

      TaskScheduler.CreateTask(() =>
                                    {
                                      Hero.Cross.Hide();
                                      Defeat.Hide(TweenDirection.Left);
                                      Navigator.Panel.Show();
                                      EnemyList.Unlock();
                                      // Selects the same enemy again for a retry.
                                      EnemyList.SelectEnemy(EnemyList.Index);
                                    }, Id, 4);

      GameEvents.Report("HeroDefeated", new Hashtable { { "Index", EnemyList.Index } });
    }

    private void SetCountdown(TweenPanel panel, string sound)
    {
      panel.Show(TweenDirection.Right);
      // The sound plays three quarters of the way through the panel's default timeout.
      TaskScheduler.CreateTask(() =>
                                  {
                                    AudioPlayer.PlayEffect(sound);
                                  }, Id, panel.DefaultTimeout * 0.75f);
    }
  }
}
