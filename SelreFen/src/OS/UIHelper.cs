using System;
using System.Windows.Forms;

namespace SelreFen.OS
{
    public delegate void UIThreadDelegate();

    /// <summary>
    /// Runs code on the thread that owns a control.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// Runs code at once when no invoke is required, else posts it to the owner thread and
        /// returns without waiting: a caller raising an event from a worker thread finishes its own
        /// work (e.g. a run manager's reset after a completed pass) before the form's handler runs.
        /// </summary>
        public static void UIThread(this Control control, UIThreadDelegate code)
        {
            if (control.InvokeRequired)
                control.BeginInvoke(code);
            else
                code();
        }

        /// <summary>
        /// As UIThread; once the control is disposed, disposedCode runs instead, on the calling
        /// thread.
        /// </summary>
        public static void UIThread(this Control control, UIThreadDelegate code, UIThreadDelegate disposedCode)
        {
            try
            {
                if (control.IsDisposed || control.Disposing)
                    disposedCode();
                else
                    UIThread(control, code);
            }
            catch (ObjectDisposedException)
            {
                disposedCode();
            }
        }

        /// <summary>
        /// As UIThread, but does nothing for a control that is disposed or has no window yet.
        /// </summary>
        public static void UIThreadSafe(this Control control, UIThreadDelegate code)
        {
            try
            {
                if (!control.IsDisposed && !control.Disposing && control.IsHandleCreated)
                    UIThread(control, code);
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
