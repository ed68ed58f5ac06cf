using System.Drawing;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// An item of a ucGridView: its text, the object it stands for and, while it is drawn, its
    /// rectangle on the grid.
    /// </summary>
    public class GVItem
    {
        internal GVItem(string text, object bindingContext)
        {
            Text = text;
            BindingContext = bindingContext;
        }

        public string Text { get; set; }

        public object BindingContext { get; private set; }

        public Rectangle Rect { get; internal set; }

        public bool Selected { get; set; }
    }
}
