using System;
using System.Drawing;

using SelreFen.Comm;
using SelreFen.Comm.Dispatcher;
using SelreFen.Protocols.Cppi;
using SelreFen.Application.Core;
using SelreFen.Conversion;



namespace LANTAFEN.Core.Module
{
    /// <summary>
    /// 模块状态
    /// </summary>
    public enum  ModuleStatus
    {
        /// <summary>
        /// 状态未知
        /// </summary>
        None = -1, 
        /// <summary>
        /// 初始化完成
        /// </summary>
        Initialized,
        /// <summary>
        /// 离线
        /// </summary>
        Offline,
        /// <summary>
        /// 已连接
        /// </summary>
        Connected,
        /// <summary>
        /// 在线
        /// </summary>
        Online,
        /// <summary>
        /// 已启动
        /// </summary>
        Started
    }

    /// <summary>
    /// 源表模块
    /// 1.包含一个或多个通道(IChannel)
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// 通讯程序实例
        /// </summary>
        IDispatcher Dispatcher { get; }
        
        /// <summary>
        /// 模块中文名称
        /// </summary>
        String Name { get; }
        /// <summary>
        /// 用于显示的小图标
        /// </summary>
        Image Image { get; }
        /// <summary>
        /// 一个模块必定包含以下信息
        /// </summary>
        String SN { get; }
        /// <summary>
        /// 软件版本
        /// </summary>
        iVersion SWVersion { get; }
        /// <summary>
        /// 硬件版本
        /// </summary>
        iVersion HWVersion { get; }
        /// <summary>
        /// 模块状态
        /// </summary>
        ModuleStatus ModuleStatus { get; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        Boolean Initialize();
        /// <summary>
        /// 是否在线
        /// </summary>
        Boolean IsOnline { get; }
        
        /// <summary>
        /// 表、源通道列表
        /// <para>多个通道通道，一个模块必定具备至少一个源通道，用于显示和供用户实时操控</para>
        /// </summary>
        IChannel[] Channels { get; }
    }
}
