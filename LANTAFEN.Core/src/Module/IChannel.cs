using System;
using System.Drawing;

using SelreFen.Application.Core;
using SelreFen.Protocols.Cppi;

namespace LANTAFEN.Core.Module
{
    /// <summary>
    /// 源/表类型
    /// </summary>
    public enum ChannelType
    {
        /// <summary>
        /// 未知类型
        /// </summary>
        None = -1,
        /// <summary>
        /// 示值（普通指针）
        /// </summary>
        Indication,
        /// <summary>
        /// 电源
        /// </summary>
        Electricity,

        /// <summary>
        /// 抽象压力源
        /// </summary>
        AbstractPressure = 100,
        /// <summary>
        /// 内正压力源
        /// </summary>
        InternalPressure,
        /// <summary>
        /// 外负压力源
        /// </summary>
        ExternalPressure,

        /// <summary>
        /// 抽象温度源
        /// </summary>
        AbstractTemperature = 200,
        /// <summary>
        /// 内热温度源
        /// </summary>
        InternalTemperature,
        /// <summary>
        /// 外冷温度源
        /// </summary>
        ExternalTemperature,

        /// <summary>
        /// 抽象虚拟模块
        /// </summary>
        AbstractVirtualModule = 1000,
        /// <summary>
        /// 虚拟模块
        /// </summary>
        VirtualModule,
    }

    /// <summary>
    /// 双字显示器小数点格式
    /// </summary>
    public enum DoubleDisplayStyle : byte
    {
        /// <summary>
        /// 科学计数
        /// </summary>
        ScientificNotation,
        /// <summary>
        /// 小数格式
        /// </summary>
        Decimal,
        /// <summary>
        /// 科学计数（同 ScientificNotation）
        /// </summary>
        Science = ScientificNotation,
    }

    /// <summary>
    /// 控制器状态
    /// </summary>
    public enum ControlFurnaceStatus
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknow = -1,
        /// <summary>
        /// 测量中
        /// </summary>
        Measuring,
        /// <summary>
        /// 控制中
        /// </summary>
        Controlling,
        /// <summary>
        /// 加热中
        /// </summary>
        Heating, 
        /// <summary>
        /// 制冷中
        /// </summary>
        Refrigerating,
    }
    
    /// <summary>
    /// 通道接口
    /// <para>一个具体模块可以包含一个或多个通道（一般1个以上模块只有1个测量通道，用于主动源功能模块）。</para>
    /// <para>具有表或源功能的通道都必须实现此接口，</para>
    /// <para>如：电流通道、电压通道、温度通道、压力通道，电源通道等</para>
    /// <para>电源在理论上是一种特殊的源通道，但由于其性质不同，不及通用源功能实现，故单独实现</para>
    /// </summary>
    public interface IChannel
    {
        #region 属性

        /// <summary>
        /// 唯一ID
        /// </summary>
        Guid Id { get; }
        /// <summary>
        /// 通道的中文显示名
        /// </summary>
        String Name { get; }
        /// <summary>
        /// 源/表类型
        /// </summary>
        ChannelType ChannelType { get; }
        /// <summary>
        /// 用于显示通道的图片
        /// </summary>
        Image Image { get; }
        /// <summary>
        /// 用于显示通道的高亮图片
        /// </summary>
        Image ActiveImage { get; }

        /// <summary>
        /// 获取当前源/表支持的最低量程
        /// </summary>
        Double LRV { get; }
        /// <summary>
        /// 获取当前源/表支持的最高量程
        /// </summary>
        Double URV { get; }
        /// <summary>
        /// 获取当带单位的长量程格式 例如 "7 V" / "1"   
        /// </summary>
        String RangeText { get; }
        /// <summary>
        /// 获取当不带量纲的长量程格式 例如 "[0, 5]" / "[1, 2]"
        /// </summary>
        String RangeTextWithoutUnit { get; }

        /// <summary>
        /// 获取当前单位
        /// </summary>
        Unit Unit { get; set; }
        /// <summary>
        /// 获取当前单位名称
        /// </summary>
        String UnitName { get; }

        /// <summary>
        /// 获取当前通道现实的最低值
        /// </summary>
        Double LowerLimit { get; }
        /// <summary>
        /// 获取当前通道现实的最大值
        /// </summary>
        Double UpperLimit { get; }
        /// <summary>
        /// 获取当前通道支持的界下显示位数，例如 “0.1234”界下为“0.0000”，界下显示位数即界下的小数点后的显示位数
        /// </summary>
        Int32 DigitsLowerLimit { get; }
        /// <summary>
        /// 获取当前通道支持的界上显示位数，如下显示位数即界上的小数点后的显示位数
        /// </summary>
        Int32 DigitsUpperLimit { get; }
        /// <summary>
        /// 获取当前下限值小数位数
        /// </summary>
        Int32 DigitsLower { get; }
        /// <summary>
        /// 获取当前上限值小数位数
        /// </summary>
        Int32 DigitsUpper { get; }
        /// <summary>
        /// 获取当前上下限值中小数位数最大的
        /// </summary>
        Int32 Digits { get; }
        /// <summary>
        /// 获取当前显示位数
        /// </summary>
        Int32 Decimals { get; }
        /// <summary>
        /// 获取当前通道的PV字符串
        /// </summary>
        String PVText { get; }
        /// <summary>
        /// 获取通道PV值是否超处当前量程
        /// </summary>
        Boolean IsPVOverRange { get; }
        /// <summary>
        /// 获取准确度，格式为 “0.01%” or "0.02"
        /// </summary>
        String Accuracy { get; }

        /// <summary>
        /// 获取是否可以手动测量（主动读取并更新PV值）
        /// </summary>
        Boolean IsCanMeasure { get; }
        /// <summary>
        /// 是否可以输出作为源譬如直流电压/直流电流，温度等有源通道。
        /// </summary>
        Boolean IsCanSource { get; }
        /// <summary>
        /// 是否具备自动输出的能力
        /// </summary>
        Boolean IsCanAutoSource { get; }

        /// <summary>
        /// 是否可以调零
        /// </summary>
        Boolean ZeroEnabled { get; }
        /// <summary>
        /// 是否是指示示值
        /// </summary>
        Boolean IsIndication { get; }

        /// <summary>
        /// 当前通道是否稳定
        /// </summary>
        Boolean PVStabled { get; }
        /// <summary>
        /// 是否支持稳定状态改变事件触发
        /// <para>true：支持，当稳定状态改变时发出事件通知。前提条件是频繁的发出PV值被动刷新</para>
        /// <para>false：不支持，用户必须手动查询</para>
        /// </summary>
        Boolean IsSupportPVStableChangedEvent { get; }
        
        /// <summary>
        /// 当前通道目标值
        /// </summary>
        Double TargetValue { get; }
        /// <summary>
        /// 当前通道目标值文本
        /// </summary>
        String TargetValueText { get; }


        #endregion

        #region 方法

        /// <summary>
        /// 初始化/加载通道
        /// 初始化加载通道的当前单位、上下限范围、目标值、是否为源表
        /// 至少需要五条命令集
        /// </summary>
        Boolean Initialize();
        /// <summary>
        /// 加载
        /// </summary>
        Boolean Load();
        /// <summary>
        /// 卸载
        /// </summary>
        Boolean UnLoad();

        /// <summary>
        /// 设置目标值
        /// <para>不延时</para>
        /// </summary>
        /// <param name="targetValue">待设定目标值</param>
        /// <returns></returns>
        Boolean SetTargetValue(Double targetValue);
        /// <summary>
        /// 设置目标值
        /// </summary>
        /// <param name="targetValue">待设置的目标值</param>
        /// <param name="delaySec">即将延迟的秒数</param>
        /// <param name="targetDelayArrivedTick">每秒节拍事件处理程序</param>
        /// <returns></returns>
        Boolean SetTargetValue(Double targetValue, Int32 delaySec, Action<Double, Int32> targetDelayArrivedTick);
        /// <summary>
        /// <para>设置目标值</para>
        /// <para>设置的模块内值或设置的目标值或设置的目标值</para>
        /// <para>不延时</para>
        /// </summary>
        /// <param name="targetValue"></param>
        /// <param name="isRawValue"></param>
        /// <returns></returns>
        Boolean SetTargetValue(Double targetValue, Boolean isRawValue);

        /// <summary>
        /// 停止所有的输出/恢复到上电默认值或禁止输出
        /// </summary>
        /// <returns></returns>
        Boolean StopSource();

        /// <summary>
        /// 设置PV值
        /// </summary>
        /// <returns></returns>
        Boolean SetProcessValues(params Double[] processValues);

        /// <summary>
        /// 实际测量值变化事件
        /// </summary>
        event OnPVValueChangedEventHandler OnPVValueChanged;
        /// <summary>
        /// PV值单位发生变化触发事件。成功发出脉冲量程切换命令后触发【实际量程切换并不会立马生效】
        /// </summary>
        event OnPVUnitChangedEventHandler OnPVUnitChanged;
        /// <summary>
        /// PV值超出量程信息触发事件
        /// </summary>
        event OnPVValueOverrangedEventHandler OnPVValueOverranged;
        /// <summary>
        /// PV及SV值显示分辨率变化触发事件。成功发出脉冲分辨率切换命令后触发【PV值的分辨率切换并不会立马生效，SV的会】
        /// </summary>
        event OnResolutionChangedEventHandler OnResolutionChanged;
        /// <summary>
        /// 稳定状态改变事件
        /// <para>前提应该先设定自动刷新PV值</para>
        /// </summary>
        event OnPVStabledChangedEventHandler OnPVStabledChanged;

        /// <summary>
        /// SetTargetValue的即时生效事件
        /// <para>每设定成功不管有没有变化</para>
        /// </summary>
        event OnTargerValueChangedEventHandler OnTargetValueChanged;

        /// <summary>
        /// TargetValue值到达事件
        /// </summary>
        event OnTargetArrivalChangedEventHandler OnTargetArrivalChanged;
        #endregion
    }
}
