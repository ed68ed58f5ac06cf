/*
 * Persists a power-on count and total running seconds in the General section of a
 * TimeStatistics.config profile under the startup path. Both values are loaded once in the static
 * constructor, and each is written back whenever its setter receives a different value.
 */
using SelreFen.OS;
using SelreFen.IO.Profile;

namespace LANTAFEN.Core.TimeStatistics
{
  public class TimeStatisticsConfig
  {
    private static string _configPath = string.Format(@"{0}\Profiles\Config\TimeStatistics.config", Utility.StartupPath);
    private static string _section = "General";
    private static iProfile _profile = null;

    private static iProfile Profile
    {
      get
      {
        // The profile object is created on first access and then reused for every later read and
        // write.
        if (_profile == null)
          _profile = new iProfile(_configPath);
        return _profile;
      }
    }

    private static int _numberOfPowerOn;
    public static int NumberOfPowerOn
    {
      get
      {
        return _numberOfPowerOn;
      }
      set
      {
        if (_numberOfPowerOn != value)
        {
          _numberOfPowerOn = value;
          Profile.SetValue(_section, "NumberOfPowerOn", _numberOfPowerOn);
        }
      }
    }

    private static double _runningSeconds;
    public static double RunningSeconds
    {
      get
      {
        return _runningSeconds;
      }
      set
      {
        if (_runningSeconds != value)
        {
          _runningSeconds = value;
          Profile.SetValue(_section, "RunningSeconds", _runningSeconds);
        }
      }
    }

    static TimeStatisticsConfig()
    {
      try
      {
        // Missing keys read as "0". A parse failure is swallowed, leaving that value and any value
        // not yet read at 0.
        _numberOfPowerOn = int.Parse(Profile.GetValue(_section, "NumberOfPowerOn", "0"));
        _runningSeconds = double.Parse(Profile.GetValue(_section, "RunningSeconds", "0"));
      }
      catch { }
    }
  }
}
