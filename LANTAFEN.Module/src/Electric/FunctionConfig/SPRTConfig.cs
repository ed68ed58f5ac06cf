namespace LANTAFEN.Module.Electric.FunctionConfig
{
    /// <summary>
    /// Standard platinum resistance thermometer.
    /// </summary>
    public class SPRTConfig : RTDConfig
    {
    }
}
