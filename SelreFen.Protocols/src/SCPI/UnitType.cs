using System;
namespace SelreFen.Protocols.SCPI
{
  /// <summary>
  /// 支持的数值类型
  /// </summary>
  public enum UnitType
  {
    /// <summary>
    /// 缺省无类型
    /// </summary>
    None = -1,

    /// <summary>
    /// 压力
    /// </summary>
    Pressure,

    /// <summary>
    /// 电压
    /// </summary>
    Voltage,

    /// <summary>
    /// 电流
    /// </summary>
    Current,

    /// <summary>
    /// 电阻
    /// </summary>
    Resistance,

    /// <summary>
    /// 电感
    /// </summary>
    Inductance,

    /// <summary>
    /// 电容
    /// </summary>
    Capacitance,

    /// <summary>
    /// 功率
    /// </summary>
    Power,

    /// <summary>
    /// 能量
    /// </summary>
    Energy,

    /// <summary>
    /// 频率
    /// </summary>
    Frequency,

    /// <summary>
    /// 时间(秒为单位)
    /// </summary>
    Second,

    /// <summary>
    /// 温度
    /// </summary>
    Temperature
  }

    /// <summary>
    /// 事件返回值类型
    /// </summary>
    /// <param name="commandInfo">命令信息</param>
    /// <returns>成功返回true；失败返回false</returns>
    public delegate bool OnCommandEventHandler(CommandInfo commandInfo);

    /// <summary>
    /// 响应事件
    /// </summary>
    /// <param name="commandInfo">命令信息</param>
    public delegate void OnResponseEventHandler(CommandInfo commandInfo);

    #region 各种枚举以及高级版本中需要的标准的仪表参数

    /// <summary>
    /// 数据寄存器
    /// </summary>
    [Flags]
    public enum QuestionableDataStatusRegister
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        #region 寄存器

        /// <summary>
        /// 电压
        /// </summary>
        Voltage = 0x1,

        /// <summary>
        /// 电流
        /// </summary>
        Current = 0x2,

        /// <summary>
        /// 时间
        /// </summary>
        Time = 0x4,

        /// <summary>
        /// 功率
        /// </summary>
        Power = 0x8,

        /// <summary>
        /// 温度
        /// </summary>
        Temperature = 0x10,

        /// <summary>
        /// 频率
        /// </summary>
        Frequency = 0x20,

        /// <summary>
        /// 相位
        /// </summary>
        Phase = 0x40,

        /// <summary>
        /// 调制
        /// </summary>
        Modulation = 0x80,

        /// <summary>
        /// 校准
        /// </summary>
        Calibration = 0x100,

        /// <summary>
        /// 用户定义1
        /// </summary>
        UserDefined1 = 0x200,

        /// <summary>
        /// 用户定义2
        /// </summary>
        UserDefined2 = 0x400,

        /// <summary>
        /// 用户定义3
        /// </summary>
        UserDefined3 = 0x800,

        /// <summary>
        /// 用户定义4
        /// </summary>
        UserDefined4 = 0x1000,

        /// <summary>
        /// 仪器总结
        /// </summary>
        InstrumentSummary = 0x2000,

        /// <summary>
        /// 命令警告
        /// </summary>
        CommandWarning = 0x4000

        #endregion 寄存器
    }

    /// <summary>
    /// 数据使能寄存器
    /// </summary>
    [Flags]
    public enum QuestionableDataStatusEnableRegister
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        #region 寄存器

        /// <summary>
        /// 电压
        /// </summary>
        Voltage = 0x1,

        /// <summary>
        /// 电流
        /// </summary>
        Current = 0x2,

        /// <summary>
        /// 时间
        /// </summary>
        Time = 0x4,

        /// <summary>
        /// 功率
        /// </summary>
        Power = 0x8,

        /// <summary>
        /// 温度
        /// </summary>
        Temperature = 0x10,

        /// <summary>
        /// 频率
        /// </summary>
        Frequency = 0x20,

        /// <summary>
        /// 相位
        /// </summary>
        Phase = 0x40,

        /// <summary>
        /// 调制
        /// </summary>
        Modulation = 0x80,

        /// <summary>
        /// 校准
        /// </summary>
        Calibration = 0x100,

        /// <summary>
        /// 用户定义1
        /// </summary>
        UserDefined1 = 0x200,

        /// <summary>
        /// 用户定义2
        /// </summary>
        UserDefined2 = 0x400,

        /// <summary>
        /// 用户定义3
        /// </summary>
        UserDefined3 = 0x800,

        /// <summary>
        /// 用户定义4
        /// </summary>
        UserDefined4 = 0x1000,

        /// <summary>
        /// 仪器总结
        /// </summary>
        InstrumentSummary = 0x2000,

        /// <summary>
        /// 命令警告
        /// </summary>
        CommandWarning = 0x4000

        #endregion 寄存器
    }

    /// <summary>
    /// 设备状态字节寄存器
    /// </summary>
    [Flags]
    public enum StatusByteRegister
    {
      /// <summary>
      /// 无
      /// </summary>
      None = 0,

      /// <summary>
      /// 用户定义1
      /// </summary>
      UserDefined1 = 0x1,

      /// <summary>
      /// 用户定义2
      /// </summary>
      UserDefined2 = 0x2,

      /// <summary>
      /// 错误入队列
      /// </summary>
      ErrorQueue = 0x4,

      /// <summary>
      /// 数据标志寄存器
      /// </summary>
      QuestionableData = 0x8,

      /// <summary>
      /// 队列消息存在寄存器
      /// </summary>
      MessageAvailable = 0x10,

      /// <summary>
      /// 测试标志寄存器
      /// </summary>
      StandardEvent = 0x20,

      /// <summary>
      /// 请求服务器寄存器
      /// </summary>
      RequestService = 0x40,

      /// <summary>
      /// 操作状态寄存器
      /// </summary>
      OperationStatus = 0x80,
    }


    /// <summary>
    /// 设备状态字节使能寄存器
    /// </summary>
    [Flags]
    public enum StatusByteEnableRegister
    {
      /// <summary>
      /// 无
      /// </summary>
      None = 0,

      /// <summary>
      /// 用户定义1
      /// </summary>
      UserDefined1 = 0x1,

      /// <summary>
      /// 用户定义2
      /// </summary>
      UserDefined2 = 0x2,

      /// <summary>
      /// 错误入队列
      /// </summary>
      ErrorQueue = 0x4,

      /// <summary>
      /// 数据标志寄存器
      /// </summary>
      QuestionableData = 0x8,

      /// <summary>
      /// 队列消息存在寄存器
      /// </summary>
      MessageAvailable = 0x10,

      /// <summary>
      /// 测试标志寄存器
      /// </summary>
      StandardEvent = 0x20,

      /// <summary>
      /// 请求服务器寄存器
      /// </summary>
      RequestService = 0x40,

      /// <summary>
      /// 操作状态寄存器
      /// </summary>
      OperationStatus = 0x80,
    }


    /// <summary>
    /// 标准事件寄存器
    /// </summary>
    [Flags]
    public enum StandardEventStatusRegister
    {
      /// <summary>
      /// 无
      /// </summary>
      None = 0,

      /// <summary>
      /// 操作完成
      /// </summary>
      OperationComplete = 0x1,

      /// <summary>
      /// 请求控制器
      /// </summary>
      RequestControl = 0x2,

      /// <summary>
      /// 查询错误
      /// </summary>
      QueryError = 0x4,

      /// <summary>
      /// 设备特定错误
      /// </summary>
      DeviceSpecificError = 0x8,

      /// <summary>
      /// 执行错误
      /// </summary>
      ExecutionError = 0x10,

      /// <summary>
      /// 命令错误
      /// </summary>
      CommandError = 0x20,

      /// <summary>
      /// 用户请求
      /// </summary>
      UserRequest = 0x40,

      /// <summary>
      /// 上电
      /// </summary>
      PowerOn = 0x80
    }

    /// <summary>
    /// 标准事件使能寄存器
    /// </summary>
    [Flags]
    public enum StandardEventStatusEnableRegister
    {
      /// <summary>
      /// 无
      /// </summary>
      None = 0,

      /// <summary>
      /// 操作完成
      /// </summary>
      OperationComplete = 0x1,

      /// <summary>
      /// 请求控制器
      /// </summary>
      RequestControl = 0x2,

      /// <summary>
      /// 查询错误
      /// </summary>
      QueryError = 0x4,

      /// <summary>
      /// 设备特定错误
      /// </summary>
      DeviceSpecificError = 0x8,

      /// <summary>
      /// 执行错误
      /// </summary>
      ExecutionError = 0x10,

      /// <summary>
      /// 命令错误
      /// </summary>
      CommandError = 0x20,

      /// <summary>
      /// 用户请求
      /// </summary>
      UserRequest = 0x40,

      /// <summary>
      /// 上电
      /// </summary>
      PowerOn = 0x80
    }

    /// <summary>
    /// 操作状态寄存器
    /// </summary>
    [Flags]
    public enum OperationStatusRegister
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        #region 寄存器

        /// <summary>
        /// 校准
        /// </summary>
        Calibrating = 0x1,

        /// <summary>
        /// 设置
        /// </summary>
        Setting = 0x2,

        /// <summary>
        /// 量程
        /// </summary>
        Ranging = 0x4,

        /// <summary>
        /// 扫描
        /// </summary>
        Sweeping = 0x8,

        /// <summary>
        /// 测量
        /// </summary>
        Measuring = 0x10,

        /// <summary>
        /// 等待触发
        /// </summary>
        WaitingForTrigger = 0x20,

        /// <summary>
        /// 等待ARM
        /// </summary>
        WaitingForARM = 0x40,

        /// <summary>
        /// 校正
        /// </summary>
        Correcting = 0x80,

        /// <summary>
        /// 用户定义1
        /// </summary>
        UserDefined1 = 0x100,

        /// <summary>
        /// 用户定义2
        /// </summary>
        UserDefined2 = 0x200,

        /// <summary>
        /// 用户定义3
        /// </summary>
        UserDefined3 = 0x400,

        /// <summary>
        /// 用户定义4
        /// </summary>
        UserDefined4 = 0x800,

        /// <summary>
        /// 用户定义5
        /// </summary>
        UserDefined5 = 0x1000,

        /// <summary>
        /// 仪器总结
        /// </summary>
        InstrumentSummary = 0x2000,

        /// <summary>
        /// 程序正在运行
        /// </summary>
        ProgramRunning = 0x4000

        #endregion 寄存器
    }

    /// <summary>
    /// 操作状态使能寄存器
    /// </summary>
    [Flags]
    public enum OperationStatusEnableRegister
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        #region 寄存器

        /// <summary>
        /// 校准
        /// </summary>
        Calibrating = 0x1,

        /// <summary>
        /// 设置
        /// </summary>
        Setting = 0x2,

        /// <summary>
        /// 量程
        /// </summary>
        Ranging = 0x4,

        /// <summary>
        /// 扫描
        /// </summary>
        Sweeping = 0x8,

        /// <summary>
        /// 测量
        /// </summary>
        Measuring = 0x10,

        /// <summary>
        /// 等待触发
        /// </summary>
        WaitingForTrigger = 0x20,

        /// <summary>
        /// 等待ARM
        /// </summary>
        WaitingForARM = 0x40,

        /// <summary>
        /// 校正
        /// </summary>
        Correcting = 0x80,

        /// <summary>
        /// 用户定义1
        /// </summary>
        UserDefined1 = 0x100,

        /// <summary>
        /// 用户定义2
        /// </summary>
        UserDefined2 = 0x200,

        /// <summary>
        /// 用户定义3
        /// </summary>
        UserDefined3 = 0x400,

        /// <summary>
        /// 用户定义4
        /// </summary>
        UserDefined4 = 0x800,

        /// <summary>
        /// 用户定义5
        /// </summary>
        UserDefined5 = 0x1000,

        /// <summary>
        /// 仪器总结
        /// </summary>
        InstrumentSummary = 0x2000,

        /// <summary>
        /// 程序正在运行
        /// </summary>
        ProgramRunning = 0x4000

        #endregion 寄存器
    }

    /// <summary>
    /// 查询错误
    /// </summary>
    public enum QueryError
    {
        /// <summary>
        /// 查询错误
        /// </summary>
        Query_error = -400,

        /// <summary>
        /// 查询中断
        /// </summary>
        Query_Interrupted = -410,

        /// <summary>
        /// 查询未终止
        /// </summary>
        Query_unterminated = -420,

        /// <summary>
        /// 查询死锁
        /// </summary>
        Query_deadlocked = -430,

        /// <summary>
        /// 响应数据未定义之后 的查询未终止
        /// </summary>
        Query_unterminated_after_indefinite_response = -440
    }

    /// <summary>
    /// 数值类型
    /// </summary>
    public enum NumericSubType
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        /// <summary>
        /// 整数
        /// </summary>
        Integer,

        /// <summary>
        /// 实数
        /// </summary>
        Real
    }

    /// <summary>
    /// 参数类型
    /// </summary>
    public enum ParameterType
    {
      /// <summary>
      /// 无
      /// </summary>
      None = 0,

      /// <summary>
      /// 只支持数字
      /// </summary>
      Numeric,

      /// <summary>
      /// 只支持Boolean
      /// </summary>
      Boolean,

      /// <summary>
      /// 指定字符串，不支持空格和特殊字符
      /// </summary>
      Character,

      /// <summary>
      /// 字符中，使用单引号或双引号
      /// </summary>
      QuoteStr,

      /// <summary>
      /// 不带引号的字符串，可使用空格和特殊字符
      /// </summary>
      UnquoStr,

      /// <summary>
      /// 数字列表，多个数值使用逗号(,)或制表符比(\t)分割
      /// </summary>
      NumericList,

      /// <summary>
      /// 块数据
      /// </summary>
      BlockData,
    }
    #endregion 各种枚举以及高级版本中需要的标准的仪表参数
}
