/*
 * Delegates for progress and reading-update events during a test run, plus the run-stage,
 * view-mode and order enums those events and views use.
 */
using LANTAFEN.Apps.SensorTest.Config;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.Data;


namespace LANTAFEN.Apps.SensorTest
{
    #region Event Handler

    /// <summary>
    /// 读数进度改变后触发
    /// </summary>
    public delegate void OnReadingProgressChangedEventHandler(ReadingProgress progress);

    /// <summary>
    /// Ref读数显示数据有更新时触发
    /// </summary>
    public delegate void OnRefReadingDataReceivedEventHandler(int currentSetpointIndex, int loopIndex, LANTAFEN.Module.Channels.FunctionChannel chRef, DataCell value);

    /// <summary>
    /// 测试通道读数显示数据有更新时触发
    /// </summary>
    public delegate void OnTestReadingDataReceivedEventHandler(int currentSetpointIndex, int loopIndex, int tripIndex, LANTAFEN.Module.Channels.FunctionChannel chTest, DataCell value);

    /// <summary>
    /// Like the test reading handler but carries a RunningRefChannel rather than a FunctionChannel.
    /// </summary>
    public delegate void OnTestRefReadingDataReceivedEventHandler(int currentSetpointIndex, int loopIndex, int tripIndex, LANTAFEN.Apps.SensorTest.Task.RunningRefChannel chRef, DataCell value);

    /// <summary>
    /// 运行进度改变后触发
    /// </summary>
    public delegate void OnRunningProgressChangedEventHandler(RunningProgress progress);

    /// <summary>
    /// 当前运行索引发生变化后触发
    /// </summary>
    public delegate void OnRunningIndexChangedEventHandler(int currentSetpointIndex, int currentRepeat, int tripIndex);

    /// <summary>
    /// Reports the temperature controller now driving the run.
    /// </summary>
    public delegate void OnRunningControllerChangedEventHandler(TempControllers.ITempController controller);

    #endregion



#region enum
    /// <summary>
    /// Stages in run order: stopped, reference reading, test reading, complete.
    /// </summary>
    public enum RunningProgress
    {
        Stop,
        RefReading,
        TestReading,
        Complete,
    }

    public enum ViewMode
    {
        Curve,
        Table,
    }

    /// <summary>
    /// Descriptions are resource keys for the linear and bidirectional setpoint order labels.
    /// </summary>
    public enum OrderType
    {
        [SelreFen.Application.Core.EnumDescription("LANTAFEN_Apps_SensorTest_OrderLinear")]
        Linear,
        [SelreFen.Application.Core.EnumDescription("LANTAFEN_Apps_SensorTest_OrderBidirectional")]
        Bidirectional,
    }

    #endregion enum
}
