/*
 * Holds one row as an array of column strings, built only through Parse, which splits
 * comma-separated text; Dispose empties and drops that array.
 */
using System;
using System.Windows.Forms;

using SelreFen.OS;

using LANTAFEN.Resources;
using LANTAFEN.Windows.XForms;

namespace LANTAFEN.Windows.XForms
{
    public class XSlideDataPanelRowData : IDisposable
    {
        private string[] colDatas;
        public string[] ColDatas
        {
            get { return this.colDatas; }
            set { this.colDatas = value; }
        }

        private XSlideDataPanelRowData(string[] colDatas)
        {
            this.colDatas = colDatas;
        }

        private bool disposed = false;
        ~XSlideDataPanelRowData()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            // Only an explicit Dispose clears the array; the finalizer passes false and leaves it
            // alone.
            if (disposing)
            {
                if (this.colDatas != null)
                {
                    // Nulls each element first, so any other holder of the same array sees it
                    // emptied.
                    Array.Clear(this.colDatas, 0, this.colDatas.Length);
                    this.colDatas = null;
                }
            }

            this.disposed = true;
        }

        public static XSlideDataPanelRowData Parse(string data)
        {
            // No trimming or quote handling: "a, b,,c" yields "a", " b", "" and "c".
            string[] colDatas = data.Split(',');
            return new XSlideDataPanelRowData(colDatas);
        }
    }
}
