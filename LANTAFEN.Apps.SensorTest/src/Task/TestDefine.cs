/*
 * Callbacks raised by a running reference channel when its value, stability state or configured
 * function changes.
 */
using LANTAFEN.Module.Channels;

namespace LANTAFEN.Apps.SensorTest.Task
{
    /// <summary>
    /// 运行时参考通道当前值改变后触发
    /// </summary>
    public delegate void OnRunningRefValueReceivedEventHandler(RunningRefChannel ch);

    /// <summary>
    /// 运行时参考通道稳定状态发生变化后触发
    /// </summary>
    public delegate void OnRunningStableChangedEventHandler(RunningRefChannel ch, bool stable);

    public delegate void OnConfigFunctionChangedEventHandler(RunningRefChannel ch);

}
