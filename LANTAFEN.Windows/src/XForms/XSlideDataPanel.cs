/*
 * Shows pages of tabular row data in a vertically sliding panel. It keeps a frame bitmap up to
 * three pages tall, and startPageNO is the page drawn in the top slot. GetData supplies the rows
 * for a page number, and TotalPageNum decides how many page slots the frame holds. As the user
 * slides, OnFrameSlideChanged works out the visible page and updates CurrentPageNum, which raises
 * PageNumChanged. Once the slide passes the top or bottom of the frame, it shifts startPageNO by
 * one, redraws all three slots and moves the frame back to the middle slot. OnReFrameSize must run
 * before paging, because it sets the cell and page sizes that every drawing step uses.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LANTAFEN.Windows.XForms
{
    public class XSlideDataPanel : XSlidePanel
    {
        #region Constructor
        public XSlideDataPanel()
            : base()
        {
            this.distanceFactor = 1000;
        }

        /// <summary>
        /// Disposes the font and every non-null row, then clears and drops the list. Any exception
        /// is swallowed, and base.Dispose always runs in finally.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (null != this.font)
                    {
                        this.font.Dispose();
                        this.font = null;
                    }

                    //安全释放RowList的内容
                    if (null != this.rowList)
                    {
                        foreach (XSlideDataPanelRowData row in this.rowList)
                        {
                            if (null != row)
                            {
                                row.Dispose();
                            }
                        }
                        this.rowList.Clear();
                        this.rowList = null;
                    }                 
                }
            }
            catch
            {                
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Proterty
        private Font font = new Font("Lucida Sans Unicode", (float)10, FontStyle.Regular);
        public Font Font1
        {
            get { return font; }
            set { font = value; }
        }        

        int _Columns = 5;
        public int Columns
        {
            get { return _Columns; }
            set
            {
                _Columns = value;
            }
        }

        int _Rows = 15;
        public int Rows
        {
            get { return _Rows; }
            set
            {
                _Rows = value;
            }
        }

        int _TotalPageNum;
        /// <summary>
        /// Sizes the frame to one, two or three pages. With Rows 15 and cellHeight 30, a value of 2
        /// gives height 900, 1 or less gives 450, and 3 or more gives 1350. cellHeight is set only
        /// by OnReFrameSize, so a value set before that yields a zero-height frame.
        /// </summary>
        public int TotalPageNum
        {
            get { return _TotalPageNum; }
            set
            {
                this._TotalPageNum = value;             

                // 假如页面是小于或等于2页，则修正Frame的高度
                if (this._TotalPageNum < 3 && this._TotalPageNum >= 2)
                    this.FrameSize = new Size(this.Width, this.cellHeight * _Rows * 2);
                else if (this._TotalPageNum < 2)
                    this.FrameSize = new Size(this.Width, this.cellHeight * _Rows);
                else
                    this.FrameSize = new Size(this.Width, this.cellHeight * _Rows * 3);
            }
        }

        int _CurrentPageNum;
        public int CurrentPageNum
        {
            get { return _CurrentPageNum; }
            // PageNumChanged is raised only when the page number actually changes.
            set
            {
                if (_CurrentPageNum != value)
                {
                    this._CurrentPageNum = value;
                    if (this.PageNumChanged != null)
                    {
                        this.PageNumChanged(this._CurrentPageNum);
                    }
                }
            }
        }

        private List<XSlideDataPanelRowData> rowList = new List<XSlideDataPanelRowData>();        
        public List<XSlideDataPanelRowData> RowList
        {
            get { return rowList; }
            set
            {
                rowList = value;
            }
        }

        /// <summary>
        /// Returning false keeps the WinForms designer from writing RowList into generated code.
        /// </summary>
        private bool ShouldSerializeRowList()
        {
            return false;
        }
        #endregion

        #region Event
        public delegate List<XSlideDataPanelRowData> GetPageDataHandler(int pageNo);
        /// <summary>
        /// Called with a page number and expected to return that page's rows. Each returned row
        /// needs at least Columns entries in ColDatas.
        /// </summary>
        public GetPageDataHandler GetData;

        public delegate void PageNumChangedHandler(int currentPage);
        public PageNumChangedHandler PageNumChanged;
        #endregion

        int cellWidth;
        int cellHeight;

        int pageHeight;
        int startPageNO;

        #region Method
        /// <summary>
        /// Uses integer division, so leftover pixels are dropped. For example, Width 500 with 5
        /// columns gives cellWidth 100, and Height 460 with 15 rows gives cellHeight 30 and
        /// pageHeight 450. The frame defaults to three pages only when no size has been set yet.
        /// </summary>
        protected override void OnReFrameSize()
        {
            this.cellWidth = this.Width / Columns;
            this.cellHeight = this.Height / Rows;
            this.pageHeight = cellHeight * Rows;

            if (this.FrameSize.IsEmpty)
                this.FrameSize = new Size(this.Width, this.cellHeight * _Rows * 3);
        }
        
        protected override void OnFrameSlideChanged(Point mousePoint, Point slidePoint)
        {
            bool refreshPageFlag = false;
            int refreshDirection = 0;
            // The visible slot is chosen by half-page bands of the negative slide offset. With
            // pageHeight 450, Y above -225 means slot 0, Y above -675 means slot 1, and anything
            // lower means slot 2.
            if (slidePoint.Y > -pageHeight / 2)
            {
                this.CurrentPageNum = this.startPageNO;
            }
            else if (slidePoint.Y > -pageHeight * 3 / 2)
            {
                this.CurrentPageNum = this.startPageNO + 1;
            }
            else
            {
                this.CurrentPageNum = this.startPageNO + 2;
            }

            // 当Location的页码滚动到最大或最小时，仍保持刷新
            if (this.CurrentPageNum == 0)
            {
                if (AnimatedScroll != true)
                {
                    AnimatedScroll = true;
                }
            }
            else if (this.CurrentPageNum >= this.TotalPageNum)
            {
                // 防止跳页时仍然是滚动的。
                this.CurrentPageNum = this.TotalPageNum - 1;

                if (AnimatedScroll != true)
                {
                    AnimatedScroll = true;
                }
            }
            else
            {
                if (AnimatedScroll != false)
                {
                    AnimatedScroll = false;
                }
            }

            // Sliding more than 4 pixels below the top shifts the window back one page. Sliding
            // more than two pages plus 2 pixels upward (below -902 with cellHeight 30 and 15 rows)
            // shifts it forward. The page-range conditions keep CurrentPageNum - 1 and
            // CurrentPageNum + 1 inside 0 to TotalPageNum - 1 for the redraw.
            if (this.CurrentPageNum > 0 && slidePoint.Y > 4)
            {
                refreshPageFlag = true;
                refreshDirection = -1;
            }
            else if (this.CurrentPageNum < this.TotalPageNum - 1 && slidePoint.Y < -(cellHeight * _Rows * 2) - 2)
            {
                refreshPageFlag = true;
                refreshDirection = 1;
            }


            if (refreshPageFlag)
            {
                Graphics g = Graphics.FromImage(Frame);

                //Actually refresh page
                if (refreshDirection > 0)
                {
                    // After the increment, startPageNO equals CurrentPageNum - 1, so the three
                    // slots hold the pages around the current one. The frame is then moved so the
                    // middle slot is in view.
                    startPageNO++;
                    DrawPage(0, GetData(this.CurrentPageNum - 1));
                    DrawPage(1, GetData(this.CurrentPageNum));
                    DrawPage(2, GetData(this.CurrentPageNum + 1));

                    this.FrameLocation = new Point(this.FrameLocation.X, -1 * pageHeight);
                }
                else
                {
                    // Going backward, the visible page was the old startPageNO, so decrementing
                    // makes the current page the middle slot again.
                    startPageNO--;
                    DrawPage(2, GetData(this.CurrentPageNum + 1));
                    DrawPage(1, GetData(this.CurrentPageNum));
                    DrawPage(0, GetData(this.CurrentPageNum - 1));

                    this.FrameLocation = new Point(this.FrameLocation.X, -1 * pageHeight);
                }

                g.Dispose();
                g = null;

                ResetFrameLocation(mousePoint);
            }
        }
        
        protected static System.Drawing.Color textColor = LANTAFEN.Resources.ThemesManager.Theme.KeyPadTextBackColor;
        /// <summary>
        /// Allocates a new frame bitmap, 5 pixels taller than FrameSize and filled with BackColor.
        /// It then draws up to three consecutive pages from startPageNO, and fills slots 1 and 2
        /// only when those pages exist.
        /// </summary>
        protected override void OnDrawFrameBuffer(Graphics gBuffer)
        {
            this.Frame = new Bitmap(this.FrameSize.Width, this.FrameSize.Height+5);
            Graphics g = Graphics.FromImage(this.Frame);
            g.Clear(this.BackColor);
            g.Dispose();
            g = null;

            if (this.GetData != null)
                DrawPage(0, this.GetData(this.startPageNO));

            if (this.startPageNO + 1 < this.TotalPageNum)
                DrawPage(1, this.GetData(this.startPageNO + 1));

            if (this.startPageNO + 2 < this.TotalPageNum)
                DrawPage(2, this.GetData(this.startPageNO + 2));
        }

        /// <summary>
        /// OnDrawFrameBuffer here draws only into Frame and never reads its argument, so null is
        /// passed.
        /// </summary>
        public void ReDrawPanel()
        {
            Graphics g = null;
            this.OnDrawFrameBuffer(g);
        }

        private void DrawPage(int pageIndexInFrame, List<XSlideDataPanelRowData> rowDataList)
        {
            Graphics g = Graphics.FromImage(this.Frame);

            Brush bkBrush = new SolidBrush(this.BackColor);            
            Color borderColor = this.BorderColor;

            int pagePointY = pageIndexInFrame * pageHeight;
            Rectangle pageRect = new Rectangle(0, pagePointY, cellWidth * Columns, pageHeight);
            g.FillRectangle(bkBrush, pageRect);
            
            int i = 0;
            int prePointY = 0;
            for (; i < Rows && i < rowDataList.Count ; i++)
            {
                prePointY = pagePointY + i * cellHeight-1;
                if (prePointY < 0)
                    prePointY = 0;  
                g.DrawLine(new Pen(borderColor), 0, prePointY, cellWidth * Columns - 1, prePointY);

                for (int j = 0; j < Columns; j++)
                {
                    string cellData = rowDataList[i].ColDatas[j];                    
                    if (!string.IsNullOrEmpty(cellData))
                    {                        
                        SizeF cellDataSize = g.MeasureString(cellData, this.Font1);
                        // Text is centred in the cell. For example, with cellWidth 100 and text 40
                        // wide in column j, x = 100 * j + 30.
                        g.DrawString(cellData, this.Font1, new SolidBrush(textColor), 
                            cellWidth * j + (cellWidth - cellDataSize.Width) / 2, prePointY + (cellHeight - cellDataSize.Height) / 2);

                    }
                }
            }
            prePointY = pagePointY + i * cellHeight-1;
            g.DrawLine(new Pen(borderColor), 0, prePointY, cellWidth * Columns - 1, prePointY);

            g.Dispose();
            g = null;
        }
        #endregion

        #region Process Scroll Bar
        protected override void RenderScrollBar(ref Graphics g)
        {
            if (SlideDirection == XSlideDirections.Vertical || SlideDirection == XSlideDirections.Both)
            {
                if (this.FrameSize.Height > this.Height && TotalPageNum > 0)
                {
                    int BackX = Width - sbBackWidth;
                    int BackY = this.Height;
                    // The handle position is the absolute scroll offset, -SlidePt.Y + startPageNO
                    // * pageHeight, taken as a whole percentage of all pages and scaled to the
                    // control height. With pageHeight 450, 10 pages, startPageNO 3 and SlidePt.Y
                    // -450, this gives 1800 * 100 / 4500 = 40, and 40 * 450 / 100 = 180.
                    int handleTop = (((SlidePt.Y * -1 + this.startPageNO * this.pageHeight) * 100) / (this.pageHeight * TotalPageNum)) * BackY / 100;
                    // The handle length is the viewport's share of all pages, also in whole
                    // percent. With the same numbers, 450 * 100 / 4500 = 10, which gives a handle
                    // 45 pixels tall.
                    int Height = (this.Height * 100 / (this.pageHeight * TotalPageNum)) * BackY / 100;

                    //Draw the scroll bar back
                    g.FillRectangle(this.sbBack, new Rectangle(BackX, 0, sbBackWidth, BackY));

                    //Draw the scroll bar handle rectangle
                    g.FillRectangle(this.sbHandle, new Rectangle(BackX + sbHandleWidth / 2, handleTop, sbHandleWidth, Height));
                }
            }
        }
        #endregion
    }
}
