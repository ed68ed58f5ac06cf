namespace LANTAFEN.UI.Components
{
    using System.Windows.Forms;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// A small dialog with a frame, shown in the middle of the screen.
    /// </summary>
    public class ucTinyForm : ucForm
    {
        public ucTinyForm()
        {
            this.Border = true;
            this.StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
