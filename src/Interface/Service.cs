/*
 * Runs the service panel: a rewarded-ad button with a cooldown timer, posting to leaderboards and
 * achievements, and a sound toggle, all reading and writing the shared Profile.Instance. Start
 * refreshes the timer and sound state, then a coroutine that restarts itself refreshes the ad
 * timer each second. A finished rewarded video stamps Profile.Instance.AdTime, which AdTimeLeft
 * turns into the time left in a two-hour window; TapHero reads AdTimeLeft as well. Leaderboard and
 * achievement requests first set a "connecting" label, then replace it with a connected or
 * not-connected text once the GamesServices callback reports the outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Advertisements;

using Assets.Scripts.Accessory;
using Assets.Scripts.Common;
using Assets.Scripts.Common.Tweens;
using Assets.Scripts.Logic;

namespace Assets.Scripts.Interface
{
  public class Service : Singleton<Service>
  {
    /// <summary>
    /// Length of the window after a finished ad; AdTimeLeft counts down from AdTime plus this span.
    /// </summary>
    public readonly TimeSpan AdTimeout = TimeSpan.FromHours(2);

    public UILabel AdTimer;
    public UILabel AdDescription;
    public UILabel LeaderboardsDescription;
    public UILabel AchievementsDescription;

    public CustomTitle SwitchSoundTitle;
    public UISprite SwitchSoundTexture;

    public AudioSource Music;

    public TimeSpan AdTimeLeft
    {
      // Positive while the window since the last finished ad is running, zero or negative once it
      // has passed. Example: an ad finished 30 minutes ago leaves 1:30, and one finished 3 hours
      // ago gives minus one hour.
      get { return (Profile.Instance.AdTime.DateTime + AdTimeout) - DateTime.UtcNow; }
    }

    public void Start()
    {
      UpdateAdTimer();
      // Applies the saved sound setting at startup so the music matches the stored choice.
      UpdateSoundSetting();
      // Launched once; the loop restarts itself, so nothing else needs to start it again.
      StartCoroutine(UpdateLoop(1));
    }

    public void ShowAd()
    {
      // Readiness comes from the ad service alone; when no video is ready, the timer label gets a
      // PositionSpring instead.
      if (Advertisement.IsReady())
      {
        // The callback passes the placement id on so the completion handler can report it with the
        // AdWatch event.
        var options = new ShowOptions
        {
          resultCallback = result => UnityAdsCompleted(result, "rewardedVideo")
        };

        Advertisement.Show("rewardedVideo", options);
      }
      else
      {
        PositionSpring.Begin(AdTimer);
      }
    }

    public void OpenLeaderboards()
    {
      LeaderboardsDescription.SetLocalizedText("%Service.Connecting%");

      NetworkTime.GetAsync(networkTime =>
      {
        // The gap is absolute, so a device clock running either ahead or behind counts. For
        // example, a clock 3 hours off fails when TimeCheckDeltaHours is 2.
        var totalHours = Math.Abs((DateTime.UtcNow - networkTime).TotalHours);

        if (totalHours > GameSettings.TimeCheckDeltaHours)
        {
          LeaderboardsDescription.SetLocalizedText("%Service.NeworkTimeCheckFailed%");
          return;
        }


        // Three scores are posted together: the current level, total taps, and days since
        // Profile.Instance.StartTime counted from 1. So 36 hours after start gives (int)1.5 + 1 =
        // 2.
        var scores = new Dictionary<string, long>
        {
          {"LEADERBOARD_LEVEL_ID", Player.GetLevel()},
          {"LEADERBOARD_TAPS_ID", Profile.Instance.Taps.Long},
          {"LEADERBOARD_DAYS_ID", (int)(DateTime.UtcNow - Profile.Instance.StartTime.DateTime).TotalDays + 1}
        };

        // The leaderboard UI opens only after the post succeeds; a failure just shows the
        // not-connected text.
        GamesServices.PostScores(scores, (success, exception) =>
                                         {
                                           if (success)
                                           {
                                             LeaderboardsDescription.SetLocalizedText("%Service.Connected%");
                                             Social.ShowLeaderboardUI();
                                             GameEvents.Report("OpenLeaderboards");
                                           }
                                           else
                                           {
                                             LeaderboardsDescription.SetLocalizedText("%Service.NotConnected%");
                                           }
                                         });
      }, false);
    }

    public void OpenAchievements()
    {
      AchievementsDescription.SetLocalizedText("%Service.Connecting%");

      // Collecting the achievements runs as a task delayed by 1, after the connecting text has
      // been set.
      TaskScheduler.CreateTask(() =>
                               {
                                 // Level thresholds add up: every threshold at or below the level
                                 // is included, so level 16 posts the 2, 6, 11 and 16 ids.
                                 int level = Player.GetLevel();
                                 var achievements = new List<string>();

                                 if (level >= 2)
                                   achievements.Add("ACHIEVEMENT_LEVEL_2_ID");

                                 if (level >= 6)
                                   achievements.Add("ACHIEVEMENT_LEVEL_6_ID");

                                 if (level >= 11)
                                   achievements.Add("ACHIEVEMENT_LEVEL_11_ID");

                                 if (level >= 16)
                                   achievements.Add("ACHIEVEMENT_LEVEL_16_ID");

                                 if (level >= 21)
                                   achievements.Add("ACHIEVEMENT_LEVEL_21_ID");

                                 if (level >= 31)
                                   achievements.Add("ACHIEVEMENT_LEVEL_31_ID");

                                 // Taps and Ads are lifetime counters kept in the profile; Ads
                                 // goes up in UnityAdsCompleted.
                                 if (Profile.Instance.Taps >= 10000)
                                   achievements.Add("ACHIEVEMENT_TAPS_ID");

                                 if (Profile.Instance.Ads >= 25)
                                   achievements.Add("ACHIEVEMENT_ADS_ID");

                                 GamesServices.PostAchievements(achievements,
                                                                (success, exception) =>
                                                                {
                                                                  if (success)
                                                                  {
                                                                    AchievementsDescription.SetLocalizedText(
                                                                                                             "%Service.Connected%");
                                                                    // The achievements UI opens in a further task
                                                                    // delayed by 1 and tagged with this object's Id.
                                                                    TaskScheduler.CreateTask(Social.ShowAchievementsUI,
                                                                                             Id, 1f);
                                                                    GameEvents.Report("OpenAchievements");
                                                                  }
                                                                  else
                                                                  {
                                                                    AchievementsDescription.SetLocalizedText(
                                                                                                             "%Service.NotConnected%");
                                                                  }
                                                                });
                               }, 1f);
    }

    public void SwitchSound()
    {
      // Flips the stored flag; UpdateSoundSetting then applies it to the title, the sprite and the
      // music.
      Profile.Instance.NoSound = !Profile.Instance.NoSound.Bool;
      UpdateSoundSetting();

      GameEvents.Report("SwitchSound");
    }

    private void UnityAdsCompleted(ShowResult result, string zoneId)
    {
      // Only a fully watched video pays out; any other result changes nothing.
      if (result == ShowResult.Finished)
      {
        // Stamping AdTime restarts the two-hour window, during which TapHero doubles Meditation
        // income.
        Profile.Instance.AdTime = DateTime.UtcNow;
        Profile.Instance.Ads++;
        UpdateAdTimer();

        GameEvents.Report("AdWatch", new Hashtable {{"Zone", zoneId}});

        // Restores full health, then redraws both hero views so their HP bars show it at once.
        Profile.Instance.Hp = Player.GetParams().HpMax;
        TapHero.Instance.UpdateState();
        Hero.Instance.UpdateState();

        GameEvents.Report("UnityAdsCompleted");
      }
    }

    private IEnumerator UpdateLoop(float delay)
    {
      // Waits, refreshes, then starts a new copy of itself, giving one refresh every delay
      // seconds.
      yield return new WaitForSeconds(delay);
      UpdateAdTimer();

      StartCoroutine(UpdateLoop(delay));
    }

    private void UpdateAdTimer()
    {
      var timeLeft = AdTimeLeft;
      // The video counts as ready once the window has fully passed, and the timer text is then
      // cleared.
      var readyToShow = timeLeft.TotalSeconds <= 0;

      // Hours come from the floor of TotalHours, so spans longer than a day still show in full.
      // For example, 1 h 5 min 7 s left shows as 1:05:07.
      AdTimer.SetText(readyToShow ? null : string.Format("{0}:{1:D2}:{2:D2}", Math.Floor(timeLeft.TotalHours), timeLeft.Minutes, timeLeft.Seconds));

      // The description follows the ad service's readiness, not the timer.
      AdDescription.SetLocalizedText(Advertisement.IsReady() ? "%Service.Ad.Description%" : "%Service.Ad.NotReady%");
    }

    private void UpdateSoundSetting()
    {
      // The labels show what the button will do: with sound off, it offers to turn sound on.
      SwitchSoundTitle.Title = Profile.Instance.NoSound.Bool ? "%Service.EnableSound%" : "%Service.NoSound%";
      SwitchSoundTitle.Start();
      SwitchSoundTexture.spriteName = Profile.Instance.NoSound.Bool ? "CommonBlueInactive" : "CommonBlue";

      if (Profile.Instance.NoSound.Bool)
      {
        Music.Pause();
      }
      else
      {
        Music.Play();
      }
    }
  }
}
