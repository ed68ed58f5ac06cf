namespace LANTAFEN.UI.Components
{
    using System;
    using System.Threading;
    using System.Windows.Forms;
    using LANTAFEN.Resources;

    /// <summary>
    /// A message box shown while a piece of work runs on another thread; it closes with the
    /// DialogResult the work returns (Abort when the work throws). Its button, when shown,
    /// closes it at once with Abort.
    /// </summary>
    public class IWaitingMessageBox : IMessageBox
    {
        private readonly Func<IWaitingMessageBox, DialogResult> work;

        private IWaitingMessageBox(string text, string caption, Func<IWaitingMessageBox, DialogResult> work)
            : base(text, caption, ImagesManager.Wait)
        {
            this.work = work;
        }

        public static DialogResult Show(string text, string caption, Func<IWaitingMessageBox, DialogResult> work)
        {
            using (IWaitingMessageBox box = new IWaitingMessageBox(text, caption, work))
            {
                return box.ShowDialog();
            }
        }

        /// <summary>
        /// buttonText names the button's string key (or is its text); showButton shows it.
        /// </summary>
        public static DialogResult Show(string text, string caption, string buttonText, bool showButton, Func<IWaitingMessageBox, DialogResult> work)
        {
            using (IWaitingMessageBox box = new IWaitingMessageBox(text, caption, work))
            {
                if (showButton)
                    box.AddButton(FormParts.Text(buttonText), DialogResult.Abort);
                return box.ShowDialog();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Thread thread = new Thread(delegate()
            {
                DialogResult result;
                try
                {
                    result = work(this);
                }
                catch (Exception)
                {
                    result = DialogResult.Abort;
                }
                try
                {
                    BeginInvoke(new MethodInvoker(delegate { if (Visible) DialogResult = result; }));
                }
                catch (InvalidOperationException)
                {
                    // closed by its button before the work ended
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
