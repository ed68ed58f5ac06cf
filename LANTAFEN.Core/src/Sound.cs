/*
 * Plays the application's four sound cues and drives a repeating over-range alarm. Initialize
 * loads the wave files. Each play method skips a cue that is null, and only Prompt and Touch also
 * check their enable setting. Start and StopOverRangeAlarm keep a nesting count under a lock, so
 * the shared timer beeps while at least one start is still unmatched by a stop.
 */
using System;
using SelreFen.OS;
using SelreFen.Media.Audios;
using LANTAFEN.Core.Settings;

namespace LANTAFEN.Core
{
  public class Sound
  {
    private const int OverRangeAlarmInterval = 1300;


    /// <summary>
    /// Created with an infinite due time, so it stays idle until StartOverRangeAlarm; its callback
    /// runs on a thread-pool thread.
    /// </summary>
    private static System.Threading.Timer _OverRangeAlarmTimer =
      new System.Threading.Timer(OverRangeAlarmTick, null, System.Threading.Timeout.Infinite, OverRangeAlarmInterval);

    private static int _OverRangeAlarmCalledCount = 0;

    private static object syncObject = new object();

    private static IAudio touchSound = null;
    private static IAudio alarmSound = null;
    private static IAudio promptSound = null;
    private static IAudio errorSound = null;

    public Sound()
    {
    }

    public static void Initialize()
    {
      // Any load failure is swallowed: cues assigned before the failing file keep their wave, and
      // the rest stay null and play nothing.
      try
      {
        TouchSound = new SelreFen.Media.Audios.Wave(Utility.StartupPath + @"\Waves\menusel.wav");
        AlarmSound = new SelreFen.Media.Audios.Wave(Utility.StartupPath + @"\Waves\infbeg.wav");
        PromptSound = new SelreFen.Media.Audios.Wave(Utility.StartupPath + @"\Waves\question.wav");
        ErrorSound = new SelreFen.Media.Audios.Wave(Utility.StartupPath + @"\Waves\exclam.wav");
      }
      catch (Exception ex)
      {
      }
    }

    public static IAudio TouchSound
    {
      get
      {
        return touchSound;
      }
      set
      {
        touchSound = value;
      }
    }

    public static IAudio AlarmSound
    {
      get
      {
        return alarmSound;
      }
      set
      {
        alarmSound = value;
      }
    }

    public static IAudio PromptSound
    {
      get
      {
        return promptSound;
      }
      set
      {
        promptSound = value;
      }
    }

    public static IAudio ErrorSound
    {
      get
      {
        return errorSound;
      }
      set
      {
        errorSound = value;
      }
    }

    public static void Error()
    {
      if (ErrorSound != null) ErrorSound.PlaySound();
    }

    public static void Alarm()
    {
      if (AlarmSound != null) AlarmSound.PlaySound();
    }

    public static void Prompt()
    {
      if (SystemSettings.PromptBeepEnable && PromptSound != null) PromptSound.PlaySound();
    }

    public static void Touch()
    {
      if (SystemSettings.TouchBeepEnable && TouchSound != null) TouchSound.PlaySound();
    }

    public static void StartOverRangeAlarm()
    {
      lock (syncObject)
      {
        // The first start beeps at once and then every 1300 ms; later starts only raise the count.
        // For example, start, start, stop keeps beeping, and a second stop silences it.
        if (_OverRangeAlarmCalledCount <= 0)
        {
          _OverRangeAlarmCalledCount = 1;
          _OverRangeAlarmTimer.Change(0, OverRangeAlarmInterval);
        }
        else
          _OverRangeAlarmCalledCount++;
      }
    }

    public static void StopOverRangeAlarm()
    {
      lock (syncObject)
      {
        // A stop with the count at 0 or 1 resets it to 0 and disables the timer, so extra stops
        // never drive it negative.
        if (_OverRangeAlarmCalledCount <= 1)
        {
          _OverRangeAlarmCalledCount = 0;
          _OverRangeAlarmTimer.Change(System.Threading.Timeout.Infinite, 0);
        }
        else
        {
          _OverRangeAlarmCalledCount--;
        }
      }
    }

    private static void OverRangeAlarmTick(object state)
    {
      // The setting is checked on every tick, so turning it off mutes the alarm without stopping
      // the timer.
      if (SystemSettings.OverRangeBeepEnable)
        Alarm();
    }
  }
}
