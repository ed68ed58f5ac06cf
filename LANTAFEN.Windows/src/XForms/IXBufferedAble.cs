using System.Drawing;

namespace LANTAFEN.Windows.XForms
{
    /// <summary>
    /// 可提供双缓冲的能力
    /// </summary>
    public interface IXBufferedAble
    {
        /// <summary>
        /// 显示的内容
        /// </summary>
        Bitmap Frame { get; }

        /// <summary>
        /// 缓存是否无效，当缓存无效时需要 Frame 生成
        /// </summary>
        bool FrameInvalidated { get; set; }

        /// <summary>
        /// 是否将 Frame 绘制到 Parent 的 TopFrame 上
        /// </summary>
        bool IsRenderToParent { get; set; }

        /// <summary>
        /// 是否通知 Parent Frame 进行相应更新
        /// </summary>
        bool IsNotifyParent { get; set; }
    }
}
