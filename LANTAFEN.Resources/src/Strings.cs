namespace LANTAFEN.Resources
{
  /// <summary>
  /// Keys of strings for <see cref="StringsManager.GetString(string)"/>; each constant is its own
  /// key.
  /// </summary>
  public class Strings
  {
    public const string LANTAFEN_Apps_SensorTest = "LANTAFEN_Apps_SensorTest";
    public const string LANTAFEN_Apps_Msg_ExitApp = "LANTAFEN_Apps_Msg_ExitApp";
    public const string LANTAFEN_Apps_MsgModuleNotOnlie = "LANTAFEN_Apps_MsgModuleNotOnlie";
    public const string LANTAFEN_Apps_MsgAskToContinueCache = "LANTAFEN_Apps_MsgAskToContinueCache";
    public const string LANTAFEN_Apps_MsgConfimDeleteCache = "LANTAFEN_Apps_MsgConfimDeleteCache";
    public const string LANTAFEN_Sensor_Delete = "LANTAFEN_Sensor_Delete";
    public const string LANTAFEN_Setup_MsgAskDataDelete = "LANTAFEN_Setup_MsgAskDataDelete";
    public const string LANTAFEN_Setup_MsgDeleteFailed = "LANTAFEN_Setup_MsgDeleteFailed";
  }
}
