using System.Drawing;
using System.Collections.Generic;

namespace LANTAFEN.Windows.Forms.ListView
{
    /// <summary>
    /// ucListView 的子項目，物件可使用此項目配合 ucListView.DrawItem事件做進一步描繪的延伸。
    /// </summary>
    public class ListViewItem :System.IDisposable
    {
        private DrawHandle _Draw;
        private bool disposed;
        /// <summary>
        /// 一個描繪事件，在OnDraw函式被觸發時將一併觸發此事件。
        /// </summary>
        public DrawHandle Draw
        {
            get { return _Draw; }
            set { _Draw = value; }
        }
        /// <summary>
        /// 取得所屬 ucListView 物件，即預設的描繪容器。
        /// </summary>
        public LANTAFEN.Windows.Forms.ListView.ucListView ListView { get; private set; }
        /// <summary>
        /// 取得該項目於主目錄中的方形座標。
        /// </summary>
        public Rectangle Rect { get; internal set; }
        /// <summary>
        /// 取得該項目於主容器中的X座標。
        /// </summary>
        public int X { get { return Rect.X; } }
        /// <summary>
        /// 取得該項目於主容器中的Y座標。
        /// </summary>
        public int Y { get { return Rect.Y; } }
        /// <summary>
        /// 取得該項目的高度。
        /// </summary>
        public int Height { get { return Rect.Height; } }
        /// <summary>
        /// 取得該項目的寬度。
        /// </summary>
        public int Width { get { return Rect.Width; } }
        /// <summary>
        /// 此項目於主容器中的編號。
        /// </summary>
        public int RowIndex { get; internal set; }
        /// <summary>
        /// 此項目的背景色，預設為容器中定義的。
        /// </summary>
        internal Brush BackBrush { get; set; }
        /// <summary>
        /// 此項目的前景色，預設為容器中定義的。
        /// </summary>
        private System.Drawing.Color ForeColor { get; set; }
        /// <summary>
        /// 此項目所關聯的資料。
        /// </summary>
        public object BindingData { get; set; }
        /// <summary>
        /// 建立一個ucListView物件的子項目，預填rowTexts為每一行的資料。
        /// </summary>
        /// <param name="listView"></param>
        /// <param name="rowIdx"></param>
        /// <param name="rect"></param>
        /// <param name="foreClr"></param>
        /// <param name="backBrush"></param>
        /// <param name="rowTexts"></param>
        internal ListViewItem(LANTAFEN.Windows.Forms.ListView.ucListView listView,int rowIdx ,Rectangle rect ,Color foreClr ,Brush backBrush, string[] rowTexts):this(listView,rowIdx,rect,foreClr,backBrush,(object)rowTexts)
        {
            
        }
        /// <summary>
        /// 建立一個ucListView物件的子項目。
        /// </summary>
        /// <param name="listView"></param>
        /// <param name="itemIdx"></param>
        /// <param name="rect"></param>
        /// <param name="foreClr"></param>
        /// <param name="backBrush"></param>
        /// <param name="itemData"></param>
        internal ListViewItem(LANTAFEN.Windows.Forms.ListView.ucListView listView, int itemIdx, Rectangle rect, Color foreClr, Brush backBrush,  object itemData)
        {
            ListView = listView;
            Rect = rect;
            RowIndex = itemIdx;
            ForeColor = foreClr;
            BackBrush = backBrush;
            BindingData = itemData;
        }
        /// <summary>
        /// 當BindingData時，可使用此函式直接制定項目並更新資訊於方型座標中。
        /// </summary>
        /// <param name="g"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public Rectangle SetItemData(Graphics g, object data)
        {
            BindingData = data;
            OnDraw(g);
            return Rect;
        }
        /// <summary>
        /// 覆寫之函式，可自訂子項目的描繪項目，使用Draw事件的代理者能更純熟的控制描繪欲影響範圍。
        /// </summary>
        /// <param name="g"></param>
        public virtual void OnDraw(Graphics g)
        {
            if (Draw != null)
            {
                Draw(g);
                return;
            }
            DefaultDraw(g);
        }
        private void DefaultDraw(Graphics g)
        {
            if(g == null)return;
            g.FillRectangle(BackBrush, Rect);
            string[] items = null;
            if(BindingData is List<string>){
                items = (BindingData as List<string>).ToArray();
            }
            else
            {
                items = BindingData as string[];
            }
            if (items != null)
            {
                int len = items.Length;

                for (int i = 0, count = ListView.ColumnCount; i < count; i++)
                {
                    ListViewColumn col = ListView.Columns[i];
                    if (col as OperationListViewColumn != null)
                    {
                        (col as OperationListViewColumn).DrawOperations(g ,false, new Rectangle(col.Rect.Left, Rect.Top, col.Rect.Width, Rect.Height));
                    }
                    else if (i < len && items[i] != null)
                    {
                        GraphicsHelper.DrawString(g, items[i], ListView.RowFont, ForeColor, new Rectangle(col.Rect.Left, Rect.Top, col.Rect.Width, Rect.Height), col.Alignment, true);
                    }
                }
            }
        }
        ~ListViewItem()
        {
#if DEBUG
            System.Diagnostics.Debug.WriteLine(this.GetType().Name + " Dest");
#endif
            Dispose(false);
        }
        public void Dispose()
        {
#if DEBUG
            System.Diagnostics.Debug.WriteLine(this.GetType().Name + " Dispose");
#endif
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;
            if (disposing)
            {
                BindingData = null;
                ListView = null;
                Draw = null;
            }
            disposed = true;
        }
        /// <summary>
        /// 該項目描繪函式的處理器。
        /// </summary>
        /// <param name="g"></param>
        public delegate void DrawHandle(System.Drawing.Graphics g);
    }
}
