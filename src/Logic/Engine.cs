/*
 * Boots the game and checks the device clock against the release date, the stored network time and
 * the last save time. Awake hooks the log, picks a language, loads the profile with those checks,
 * then builds the activity and enemy data; Start fades the game panel in and sets up the battle. A
 * failed check throws TimeCheckException; HandleLog spots it in the logged exception and calls
 * StopGame, which swaps in the error panel and disables the component so Save stops writing. The
 * profile is saved when the app pauses or quits, and reloaded with the checks repeated on resume.
 */
using System;
using System.Linq;

using UnityEngine;

using Assets.Scripts.Accessory;
using Assets.Scripts.Common;
using Assets.Scripts.GameData;
using Assets.Scripts.Interface;

using Assets.SimpleAndroidNotifications;

namespace Assets.Scripts.Logic
{
  public class Engine : Script
  {
    public Powers Powers;
    public GameObject GamePanel;
    public GameObject ErrorPanel;

    public void Awake()
    {
      // Hooked before Load so that a TimeCheckException thrown on the first load already reaches
      // HandleLog.
      Application.logMessageReceived += HandleLog;

      DetectLanguage();
      Input.multiTouchEnabled = false;
      Load();

      ActivityList.Initialize();
      Enemies.Initialize();

      // Pending notifications are cleared while the game runs; they are scheduled again on pause
      // and quit.
      NotificationManager.CancelAll();
    }

    public void Start()
    {
      GamePanel.GetComponent<UIPanel>().alpha = 0;
      TweenAlpha.Begin(GamePanel, 1f, 1f);
      Battle.Instance.Initialize();
    }

    public void Update()
    {
      // Key shortcuts: Escape quits, R wipes and reloads the profile, and Space adds 1000 times
      // the Training value as energy.
      if (Input.GetKeyDown(KeyCode.Escape))
      {
        Application.Quit();
      }
      else if (Input.GetKeyDown(KeyCode.R))
      {
        Profile.Reset();
        Load();
      }
      else if (Input.GetKeyDown(KeyCode.Space))
      {
        Profile.Instance.Energy += 1000 * Player.GetParams().Training;
        Powers.Instance.UpdateState();
      }
    }
    
    public void OnApplicationPause(bool pause)
    {
      if (pause)
      {
        Save();
        Notifications.Schedule();
      }
      else
      {
        // Resuming reloads the profile, which reruns every time check.
        Load();
      }
    }
    
    public void OnApplicationQuit()
    {
      Save();
      Notifications.Schedule();
    }

    public void StopGame()
    {
      // The error code picks the localized template; each case fills it with the current local
      // time and the reference time its check compared against.
      var message = Localization.Get(string.Format("%TimeProtection.Error{0}%", TimeCheckException.ErrorCode));
      switch (TimeCheckException.ErrorCode)
      {
        // Codes match the checks in Load: 100 is a clock before the release date, 101 a clock too
        // far from network time, and 102 a clock behind the last saved tick.
        case 100:
          message = string.Format(message, DateTime.Now, GameSettings.ReleaseDate);
          break;

        case 101:
          message = string.Format(message, DateTime.Now, Profile.Instance.NetworkTime.DateTime.ToLocalTime());
          break;

        case 102:
          message = string.Format(message, DateTime.Now, Profile.Instance.TickTime.DateTime.ToLocalTime());
          break;

        default:
          message = "???";
          break;
      }

      GamePanel.SetActive(false);
      ErrorPanel.SetActive(true);
      ErrorPanel.GetComponent<ErrorPanel>().Message.SetLocalizedText("%TimeProtection.IncorrectDate%", message);
      // Disabling the component stops Update and makes Save return early, so the profile is not
      // written after this point.
      enabled = false;
    }

    private void Save()
    {
      // No saves happen once StopGame has run.
      if (!enabled || ErrorPanel.activeSelf)
      {
        return;
      }

      Profile.Instance.Save();
    }

    private static void Load()
    {
      Profile.Load();
      
      if (DateTime.UtcNow < GameSettings.ReleaseDate)
        throw new TimeCheckException(100);
      
      // Fails when the device clock is more than TimeCheckDeltaHours behind the network time
      // stored earlier. For example, with a delta of 2, a stored network time of 12:00 rejects
      // device times before 10:00.
      if (DateTime.UtcNow.AddHours(GameSettings.TimeCheckDeltaHours) < Profile.Instance.NetworkTime.DateTime)
        throw new TimeCheckException(101);

      // A device clock behind the last save means the clock was set back.
      if (DateTime.UtcNow < Profile.Instance.TickTime.DateTime)
        throw new TimeCheckException(102);

      // The network check stores the fresh network time first, then throws if the gap in either
      // direction exceeds the delta; that exception reaches StopGame through HandleLog.
      NetworkTime.GetAsync(networkTime =>
      {
        Profile.Instance.NetworkTime = networkTime;
        var totalHours = Math.Abs((DateTime.UtcNow - networkTime).TotalHours);

        if (totalHours > GameSettings.TimeCheckDeltaHours)
          throw new TimeCheckException(101);
      }, true);
    }

    private static void DetectLanguage()
    {
      // Loads three localization sheets from Resources and feeds their joined bytes to
      // Localization as one CSV.
      var bytes = new[] { "Common", "Powers", "Enemies" }.Select(i => Resources.Load<TextAsset>("Localization/Superhero Clicker - Localization - " + i).bytes).ToArray();
      Localization.LoadCSV(bytes.Join(), false);

      // Belarusian and Ukrainian systems get the Russian text; every other language gets English.
      switch (Application.systemLanguage)
      {
        case SystemLanguage.Belarusian:
        case SystemLanguage.Russian:
        case SystemLanguage.Ukrainian:
          Localization.language = "Russian";
          break;

        default:
          Localization.language = "English";
          break;
      }
    }

    private void HandleLog(string message, string stackTrace, LogType type)
    {
      // Only errors and exceptions are inspected, and the match is made on the message text.
      if (type != LogType.Exception && type != LogType.Error)
      {
        return;
      }

      if (message.Contains("TimeCheckException"))
      {
        StopGame();
      }
    }
  }
}
