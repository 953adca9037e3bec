/*
 * Drives the training screen: each tap and each second add energy to Profile.Instance, and the
 * labels show the hero's training stats. Energy and health here are the same profile values that
 * the battle Hero uses. The ad window from Service.Instance.AdTimeLeft doubles the per-second
 * Meditation income and adds "x2" to its label. Setup refreshes the labels and animates whichever
 * stats changed since the previous call.
 */
using Assets.Scripts.Buttons;
using System;
using System.Collections;
using System.Globalization;

using Assets.Scripts.Accessory;
using Assets.Scripts.Common;
using Assets.Scripts.Common.Tweens;
using Assets.Scripts.Data;
using Assets.Scripts.Interface;

using UnityEngine;

namespace Assets.Scripts.Logic
{
  public class TapHero : Singleton<TapHero>
  {
    public UILabel Level;
    public UISprite HpProgress;
    public UILabel Energy;
    public UILabel Training;
    public UILabel Meditation;
    public UILabel Vitality;
    public UILabel Power;
    public UILabel Defense;

    /// <summary>
    /// Params from the previous Setup call, kept to detect which stats changed; null until the
    /// first call.
    /// </summary>
    private HeroParams _heroParams;

    public void Start()
    {
      StartCoroutine(UpdateLoop(1));
    }

    /// <summary>
    /// A tap on the hero earns Training energy and counts one tap.
    /// </summary>
    public void Tap()
    {
      // The Powers state is refreshed after this energy change.
      Profile.Instance.Energy += Player.GetParams().Training;
      Profile.Instance.Taps++;
      Powers.Instance.UpdateState();
    }

    public void UpdateState()
    {
      Energy.SetText(Profile.Instance.Energy.Long.ToString("C0", new CultureInfo("en-US")));
      // The width is 32 at zero health and 200 at HpMax.
      HpProgress.width = 32 + (int)(168 * Profile.Instance.Hp.Long / Player.GetParams().HpMax);
      UpdateMeditation();
    }

    public void Setup(HeroParams heroParams, int heroLevel)
    {
      Training.SetText(heroParams.Training);
      Meditation.SetText(heroParams.Meditation);
      Vitality.SetText(heroParams.Vitality);
      Power.SetText(heroParams.Power);
      Defense.SetText(heroParams.Defense);
      Level.SetText(heroLevel);
      
      UpdateMeditation();

      // The first call has nothing to compare against, so it plays no animations.
      if (_heroParams != null)
      {
        if (_heroParams.Training != heroParams.Training)
        {
          PositionSpring.Begin(Training);
        }

        if (_heroParams.Meditation != heroParams.Meditation)
        {
          PositionSpring.Begin(Meditation);
        }

        if (_heroParams.Vitality != heroParams.Vitality)
        {
          PositionSpring.Begin(Vitality);
        }

        if (_heroParams.Power != heroParams.Power)
        {
          PositionSpring.Begin(Power);
        }

        if (_heroParams.Defense != heroParams.Defense)
        {
          PositionSpring.Begin(Defense);
        }
      }

      _heroParams = heroParams;
    }

    /// <summary>
    /// Each second the hero earns Meditation energy, twice that while the ad bonus runs, and
    /// regains Regeneration health up to HpMax.
    /// </summary>
    private IEnumerator UpdateLoop(float delay)
    {
      yield return new WaitForSeconds(delay);
      var heroParams = Player.GetParams();
      // Any time left in the window counts; for example, Meditation 5 gives 10 per tick while the
      // window runs.
      Profile.Instance.Energy += Service.Instance.AdTimeLeft.TotalSeconds > 0 ? 2 * heroParams.Meditation : heroParams.Meditation;
      // Regeneration is capped at HpMax; for example, 95 + 10 with HpMax 100 gives 100.
      Profile.Instance.Hp = Math.Min(Profile.Instance.Hp.Long + heroParams.Regeneration, heroParams.HpMax);
      Powers.Instance.UpdateState();

      // Restarts itself, so a single Start gives one tick every delay seconds.
      StartCoroutine(UpdateLoop(delay));
    }

    private void UpdateMeditation()
    {
      var meditation = Player.GetParams().Meditation.ToString();
      // The label gets " x2" while the ad window is running.
      Meditation.SetText(Service.Instance.AdTimeLeft.TotalHours > 0 ? meditation + " x2" : meditation);
    }
  }
}
