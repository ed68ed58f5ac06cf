using System;
using System.Drawing;

using SelreFen.OS;

using LANTAFEN.Core;
using LANTAFEN.Resources.Themes;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Encapsulates a Cell in a WindowTable.
    /// </summary>
    public abstract class BaseTableCell : IDisposable
    {
        /// <summary>
        /// Constructor, instantiating a BaseTableCell with the specified values.
        /// </summary>
        /// <param name="text">The text to be displayed in this Cell.</param>
        /// <param name="rowNum">The current Row number this Cell will be located on the table.</param>
        /// <param name="colNum">The Column number to assign to this Cell.</param>
        /// <param name="x">The X-Coordinates of this Cell's Rectangle.</param>
        /// <param name="y">The Y-Coordinates of this Cell's Rectangle.</param>
        /// <param name="w">The Width of this Cell's Rectangle.</param>
        /// <param name="h">The Height of this Cell's Rectangle.</param>
        /// <param name="font">The Font used to draw text in the Cell.</param>
        /// <param name="foreColor">The ForeColor used to draw text in a Cell.</param>
        /// <param name="align">The Alignment of this Cell.</param>
        /// <param name="backColor">The BackColor of this Cell.</param>
        /// <param name="borderColor">The Color of the Border, along this Cell's bounding rectangle.</param>
        /// <param name="borderWidth">The width of the Border, along this Cell's bounding rectangle.</param>
        public BaseTableCell(string text, int rowNum, int colNum,
            int x, int y, int w, int h, Font font, Color foreColor, Alignment align,
            Color backColor, Color borderColor, int borderWidth)
        {
            // This constructor stores the colours exactly as given, with no fallback to defaults.
            // The copy constructor chains here, so a copy keeps Color.Empty if the source had it.
            this.text = text;
            this.RowNumber = rowNum;
            this.ColumnNumber = colNum;
            this.X = x;
            this.Y = y;
            this.Width = w;
            this.Height = h;
            this.alignment = align;
            this.font = font;
            this.foreColor = foreColor;
            this.backColor = backColor;
            this.borderColor = borderColor;
            this.borderWidth = borderWidth;
        }

        /// <summary>
        /// Constructor, instantiating a BaseTableCell with the specified values.
        /// </summary>
        /// <param name="text">The text to be displayed in this Cell.</param>
        /// <param name="rowNum">The current Row number this Cell will be located on the table.</param>
        /// <param name="colNum">The Column number to assign to this Cell.</param>
        /// <param name="x">The X-Coordinates of this Cell's Rectangle.</param>
        /// <param name="y">The Y-Coordinates of this Cell's Rectangle.</param>
        /// <param name="w">The Width of this Cell's Rectangle.</param>
        /// <param name="h">The Height of this Cell's Rectangle.</param>
        /// <param name="font">The Font used to draw text in the Cell.</param>
        /// <param name="align">The Alignment of this Cell.</param>
        /// <param name="borderColor">The Color of the Border, along this Cell's bounding rectangle.</param>
        /// <param name="borderWidth">The width of the Border, along this Cell's bounding rectangle.</param>
        public BaseTableCell(string text, int rowNum, int colNum,
            int x, int y, int w, int h, Font font, Alignment align, Color borderColor, int borderWidth)
            : this(text, rowNum, colNum, x, y, w, h, font, align,
            borderColor, borderWidth, Color.Empty, Color.Empty)
        {
        }

        /// <summary>
        /// Constructor, instantiating a BaseTableCell with the specified values.
        /// </summary>
        /// <param name="text">The text to be displayed in this Cell.</param>
        /// <param name="rowNum">The current Row number this Cell will be located on the table.</param>
        /// <param name="colNum">The Column number to assign to this Cell.</param>
        /// <param name="x">The X-Coordinates of this Cell's Rectangle.</param>
        /// <param name="y">The Y-Coordinates of this Cell's Rectangle.</param>
        /// <param name="w">The Width of this Cell's Rectangle.</param>
        /// <param name="h">The Height of this Cell's Rectangle.</param>
        /// <param name="font">The Font used to draw text in the Cell.</param>
        /// <param name="align">The Alignment of this Cell.</param>
        /// <param name="borderColor">The Color of the Border, along this Cell's bounding rectangle.</param>
        /// <param name="borderWidth">The width of the Border, along this Cell's bounding rectangle.</param>
        /// <param name="textColor">The Color in which the text is drawn onto the Cell.</param>
        /// <param name="backColor">The Background Color of the Cell.</param>
        public BaseTableCell(string text, int rowNum, int colNum,
            int x, int y, int w, int h, Font font, Alignment align, Color borderColor, int borderWidth,
            Color textColor, Color backColor)
        {
            this.text = text;
            this.RowNumber = rowNum;
            this.ColumnNumber = colNum;
            this.X = x;
            this.Y = y;
            this.Width = w;
            this.Height = h;
            this.alignment = align;
            this.font = font;
            // An empty text colour falls back to TableCell.DefaultForeColor, so the
            // two-colour-less constructor always ends up with a visible colour.
            this.foreColor = (textColor.IsEmpty ?
                TableCell.DefaultForeColor : textColor);
            // Likewise, an empty background colour becomes TableCell.DefaultBackColor. Only this
            // constructor applies these fallbacks.
            this.backColor = (backColor.IsEmpty ?
                TableCell.DefaultBackColor : backColor);
            this.borderColor = borderColor;
            this.borderWidth = borderWidth;
        }

        /// <summary>
        /// Creates a new Instance of a BaseTableCell from the specified BaseTableCell.
        /// </summary>
        /// <param name="cell">The base BaseTableCell.</param>
        public BaseTableCell(BaseTableCell cell)
        : this(cell.Text, cell.RowNumber, cell.ColumnNumber, cell.X, cell.Y,
        cell.Width, cell.Height, cell.Font, cell.ForeColor, cell.Alignment,
        cell.BackColor, cell.BorderColor, cell.BorderWidth)
        {
        }

        /// <summary>
        /// X-Coordinates of this Cell's bounding Rectangle.
        /// </summary>
        public virtual int X
        {
            get { return _X; }
            // The bounds can only be set by the constructors. Subclasses may override the getters
            // but cannot assign new values.
            private set { _X = value; }
        }
        int _X;

        /// <summary>
        /// Y-Coordinates of this Cell's bounding Rectangle.
        /// </summary>
        public virtual int Y
        {
            get { return _Y; }
            private set { _Y = value; }
        }
        int _Y;

        /// <summary>
        /// Widht of this Cell's bounding Rectangle.
        /// </summary>
        public virtual int Width
        {
            get { return _Width; }
            private set { _Width = value; }
        }
        int _Width;

        /// <summary>
        /// Height of this Cell's bounding Rectangle.
        /// </summary>
        public virtual int Height
        {
            get { return _Height; }
            private set { _Height = value; }
        }
        int _Height;

        /// <summary>
        /// Contains the Row number in the table
        /// where this cell is located.
        /// </summary>
        public virtual int RowNumber
        {
            get { return _RowNumber; }
            // Unlike the bounds, the row and column may be reassigned by subclasses.
            protected set { _RowNumber = value; }
        }
        /// <summary>
        /// Every constructor overwrites this -1, so it is never observed after construction.
        /// </summary>
        int _RowNumber = -1;

        /// <summary>
        /// Contains the Column number where
        /// this cell is located.
        /// </summary>
        public virtual int ColumnNumber
        {
            get { return _ColumnNumber; }
            protected set { _ColumnNumber = value; }
        }
        int _ColumnNumber = -1;

        /// <summary>
        /// Gets or Sets the Font for this Cell.
        /// </summary>
        public Font Font
        {
            get { return font; }
            set { font = value; }
        }
        private Font font;

        /// <summary>
        /// Gets or Sets the BackColor for this Cell.
        /// </summary>
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }
        /// <summary>
        /// The constructors always assign this, so the Color.Empty initializer only matters for
        /// code that bypasses them.
        /// </summary>
        Color backColor = Color.Empty;

        /// <summary>
        /// Gets or Sets the ForeColor for this Cell.
        /// </summary>
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }
        Color foreColor = Color.Empty;

        /// <summary>
        /// Gets or Sets the BorderColor for this Cell.
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }
        Color borderColor = Color.Empty;

        /// <summary>
        /// Gets or Sets the BorderWidth for this Cell.
        /// </summary>
        public int BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; }
        }
        int borderWidth;

        /// <summary>
        /// Gets or Sets the Alignment for this Cell.
        /// </summary>
        public Alignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }
        Alignment alignment;

        /// <summary>
        /// Gets or Sets the Text on this Cell.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        string text;

        /// <summary>
        /// Gets or Sets the Image (if this Cell contains an Image) on this Cell.
        /// </summary>
        public Image Image { get; set; }

        /// <summary>
        /// Disposes resources that are currenlty being used by this Object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The managed resources are already released, so the finalizer is not needed after an
            // explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizes this Object.
        /// </summary>
        ~BaseTableCell() { Dispose(false); }

        /// <summary>
        /// Disposes resources that are currently being used by this Object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls return here, so the work is done at most once.
            if (disposed) { return; }
            // When called from the finalizer, managed objects such as the font are not touched,
            // because they may already have been finalized.
            if (disposing)
            {
                // Dispose managed Objects
                if (font != null)
                {
                    // The font is only dropped, not disposed: the caller, the other cells of the
                    // row and copies made with the copy constructor may still draw with it.
                    font = null;
                }
                // The image reference is only dropped, not disposed.
                Image = null;
                // Text reads as an empty string, not null, after disposal.
                text = string.Empty;
            }
            // This is set on both paths, so neither an explicit Dispose nor the finalizer repeats
            // the work.
            disposed = true;
        }

        private bool disposed = false; // to detect redundant calls

        internal virtual Rectangle OnDraw(Graphics g, IntPtr handle) {
            // This draws with a container origin of (0, 0), so no offset is added to the cell's
            // own X and Y.
            return OnDraw(g, handle, 0, 0);
        }

        /// <summary>
        /// Implicitly Called to Render this Cell on the specified Graphics
        /// Context at a specified Location.
        /// </summary>
        /// <param name="g">The Grpahics context to render this Cell in.</param>
        /// <param name="handle">The Hardware handle for the relative VMachine.</param>
        /// <param name="x0">The x-Coordinates of the container for this Cell.</param>
        /// <param name="y0">The Y-Coordinates of the container for this Cell.</param>
        internal virtual Rectangle OnDraw(Graphics g, IntPtr handle, int x0, int y0)
        {
            // The base cell draws nothing and reports an empty area. Subclasses override this to
            // render and return the area they drew.
            return Rectangle.Empty;
        }

        /// <summary>
        /// Sets the Text of this TableCell at the specified Lcoation
        /// with the specified Font and Colors.
        /// </summary>
        /// <param name="g">The Graphics Context used to measure the Drawing Size.</param>
        /// <param name="handle">The VMachine Hardware Handle.</param>
        /// <param name="text">The Text to be displayed on this Cell.</param>
        /// <param name="font">The Font used to draw the text.</param>
        /// <param name="textColor">The Foreground Color used to draw the text.</param>
        /// <param name="backColor">The Background Color behind the text.</param>
        public virtual Rectangle SetText(Graphics g, IntPtr handle, string text,
            Font font, Color textColor, Color backColor)
        {
            // The base implementation ignores all arguments, including the text, and returns
            // Rectangle.Empty. Subclasses override it to set and measure the text.
            return Rectangle.Empty;
        }
    }
}
