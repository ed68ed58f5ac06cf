using System;

using SelreFen.Comm;
using SelreFen.Protocols.Cppi;
using SelreFen.Application.Core;

namespace LANTAFEN.Core.Module
{
    /// <summary>
    /// 开盖状态
    /// </summary>
    public enum SwitchStatus
    {
        /// <summary>
        /// 关闭 - 打开了盖子
        /// </summary>
        Open,
        /// <summary>
        /// 开启 - 盖好了盖子
        /// </summary>
        Closed,
        /// <summary>
        /// 开启（同 Closed）
        /// </summary>
        On = Closed,
    }

    #region 事件及处理程序

    /// <summary>
    /// 添加开关动作处理程序
    /// </summary>
    /// <param name="swStatus">开关状态</param>
    public delegate void AddSwitchActionHandler(SwitchStatus swStatus);
    /// <summary>
    /// 命令执行失败处理
    /// </summary>
    /// <param name="sender">cppi程序解析器</param>
    /// <param name="gram">失败的命令</param>
    public delegate void OnCommandExcuteFailedHandler(CppiCommands sender, iCppiTelegram gram);
    /// <summary>
    /// 开关状态改变事件处理程序
    /// </summary>
    /// <param name="swAction">开关动作</param>
    public delegate void OnSwitchStatusChangedEventHandler(object sender, ref SwitchAction swAction);
    /// <summary>
    /// PV值更改事件处理程序
    /// </summary>
    /// <param name="value">PV值</param>
    public delegate void OnPVValueChangedEventHandler(IChannel ch, params Double[] value);
    /// <summary>
    /// 单位改变事件处理程序
    /// </summary>
    /// <param name="unit"></param>
    public delegate void OnPVUnitChangedEventHandler(IChannel ch, Unit unit);
    /// <summary>
    /// 量程超出事件处理程序
    /// <para>SetTargetValue时候可能也会触发此事件，</para>
    /// <para>提示源值输入AD超量程</para>
    /// </summary>
    /// <param name="isOverrange"></param>
    public delegate void OnPVValueOverrangedEventHandler(IChannel ch, Boolean isOverrange);
    /// <summary>
    /// 分辨率改变事件处理程序
    /// </summary>
    /// <param name="digits"></param>
    public delegate void OnResolutionChangedEventHandler(IChannel ch, Int32 digits, Int32 decimials);
    /// <summary>
    /// 数据刷新状态改变事件处理程序
    /// </summary>
    /// <param name="bStabled"></param>
    public delegate void OnPVStabledChangedEventHandler(IChannel ch, Boolean bStabled);

    /// <summary>
    /// 新设定目标值
    /// </summary>
    /// <param name="ch"></param>
    /// <param name="target"></param>
    public delegate void OnTargerValueChangedEventHandler(IChannel ch, Double target);
    /// <summary>
    /// 目标值到达状态改变事件处理程序
    /// </summary>
    /// <param name="isArrival"></param>
    public delegate void OnTargetArrivalChangedEventHandler(BaseChannel ch, Boolean isArrival);
    /// <summary>
    /// 目标值到达时延处理程序
    /// </summary>
    /// <param name="newTickFunc"></param>
    public delegate void OnTargetDelayArrivedTickChangedEventHandler(BaseChannel ch, Delegate newTickFunc);
    
    #endregion
}
