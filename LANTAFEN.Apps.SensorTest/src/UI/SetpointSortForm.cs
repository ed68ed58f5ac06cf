/*
 * Lets the user reorder setpoints while seeing each value converted from Celsius into the system
 * temperature unit. The constructor copies the given list, selects the first entry and builds a
 * four-column grid. Tapping a grid item moves the selection to that item. The previous and next
 * buttons swap the selected entry with its neighbour and rebuild the grid. The caller reads the
 * resulting order through AllSetpoints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Core.Settings;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace LANTAFEN.Apps.SensorTest.UI
{
   
    /// <summary>
    /// 设定值的排序窗口
    /// </summary>
    public partial class SetpointSortForm : ucForm
    {
        /// <summary>
        /// Created here but placed, sized and wired up in the constructor, so it has no designer
        /// entry.
        /// </summary>
        private ucGridView grid = new ucGridView();


        /// <summary>
        /// Stays null only when the form is given an empty list; while it is null, both move
        /// buttons do nothing.
        /// </summary>
        private SetpointInfo selectedSetpoint = null;
        /// <summary>
        /// 通道设定值
        /// </summary>
        private SetpointInfo[] allSetpoints = new SetpointInfo[] { };


        /// <summary>
        /// 当前的系统温度单位
        /// </summary>
        private readonly TemperatureUnit sysUnit = TemperatureUnit.C;


        /// <summary>
        /// Colour of the position number on entries that are not selected.
        /// </summary>
        private Color IndexColor = Color.FromArgb(0, 128, 255);

        /// <summary>
        /// Background fill of the selected entry.
        /// </summary>
        private Color ActiveBackColor = Color.FromArgb(0, 176, 80);

        /// <summary>
        /// Colour of the position number on the selected entry.
        /// </summary>
        private Color ActiveIndexColor = Color.FromArgb(234, 112, 13);
        /// <summary>
        /// 构造函数
        /// </summary>
        public SetpointSortForm(List<SetpointInfo> setpoints)
        {
            this.InitializeComponent();

            // Read once here, so a later change to the system unit does not alter this form's
            // title or values.
            this.sysUnit = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit;
            this.allSetpoints = new SetpointInfo[setpoints.Count];
            // Swaps act on this array, so the caller's list keeps its original order until
            // AllSetpoints is read back.
            Array.Copy(setpoints.ToArray(), this.allSetpoints, this.allSetpoints.Length);
            if (this.allSetpoints.Length > 0)
            {
                this.selectedSetpoint = this.allSetpoints[0];
            }

            this.SuspendLayout();

            // The unit name is appended in parentheses, e.g. a title followed by "(°F)" when the
            // system unit is Fahrenheit.
            this.Title = $"{StringsManager.GetString("LANTAFEN_Apps_SetpointSorting")}({this.sysUnit.Name})";

            this.btnPre.Image = ImagesManager.Module_Previous;
            this.btnNext.Image = ImagesManager.Module_Next;

            this.grid.Location = new Point(5, 75);
            this.grid.Parent = this;
            this.grid.Size = new Size(1150, 610);
            this.grid.Style = GVStyle.List;
            this.grid.OnDrawGrid += grid_OnDrawGrid;

            this.grid.ItemHeight = 80;
            this.grid.Columns = 4;
            this.grid.ItemWidth = 275;
            this.grid.MarginBottom = 5;
            this.grid.MarginTop = 5;
            this.grid.MarginLeft = 10;
            this.grid.MarginRight = 10;
            this.grid.OnSingleSelectedChanged += this.grid_OnSingleSelectedChanged;

            this.RefreshGridItems();

            this.ResumeLayout(false);
        }



        #region grid

        private void grid_OnDrawGrid(Graphics g, GVItem item, bool isActive, Color textClr)
        {
            var si = item.BindingContext as SetpointInfo;
            if (si != null)
            {
                if (si == this.selectedSetpoint)
                {
                    Brush brush = new SolidBrush(this.ActiveBackColor);
                    g.FillRectangle(brush, item.Rect);
                }
                // Position is 1-based, so the third entry in the current order is drawn as "(3)".
                // AllSetpoints builds a new list on every draw.
                var index = this.AllSetpoints.IndexOf(si) + 1;
                Rectangle indexRect = new Rectangle(item.Rect.X, item.Rect.Top, 80, item.Rect.Height);
                GraphicsHelper.DrawString(g, $"({index})", this.grid.Font, si == selectedSetpoint ? this.ActiveIndexColor : this.IndexColor, indexRect, Alignment.Center);

                // The value is drawn to the right of the 80-pixel number area, leaving a 10-pixel
                // gap.
                GraphicsHelper.DrawString(g, this.sysUnit.ConvertFromCelsius(si.Setpoint).Format(), this.grid.Font, textClr, new Rectangle(item.Rect.X + 90, item.Rect.Top, item.Rect.Width - 90, item.Rect.Height), Alignment.Middle);


            }

        }

        private void RefreshGridItems()
        {
            var strSetpoint = new List<string>();
            var objSetpoint = new List<object>();
            foreach (var si in this.allSetpoints)
            {
                objSetpoint.Add(si);
                strSetpoint.Add(this.sysUnit.ConvertFromCelsius(si.Setpoint).Format());
            }
            // Display strings and bound objects are passed as parallel lists, so the two must stay
            // in the same order.
            this.grid.Initialize(strSetpoint, objSetpoint, 0);
            this.grid.Invalidate();
        }

        private void grid_OnSingleSelectedChanged(ucGridView sender, GVItem selItem, GVItem prevItem)
        {
            var si = selItem.BindingContext as SetpointInfo;
            if (si != null)
            {
                // The selection follows the object, not the row, so after a move the highlight
                // goes with the entry to its new position.
                this.selectedSetpoint = si;
                this.grid.Update();
            }
        }

        #endregion

        /// <summary>
        /// 下移
        /// </summary>
        private void btnDown_Tapped(object sender, EventArgs e)
        {
            if (this.selectedSetpoint != null)
            {
                int index = this.AllSetpoints.IndexOf(this.selectedSetpoint);
                // With five entries and the last one selected, index is 4 and 4 + 1 < 5 fails, so
                // the bottom entry cannot move further down.
                if (index + 1 < allSetpoints.Length)
                {
                    SwapInfo(ref this.allSetpoints, index, index + 1);
                    this.RefreshGridItems();
                }
            }
        }
        /// <summary>
        /// 上移
        /// </summary>
        private void btnUp_Tapped(object sender, EventArgs e)
        {
            if (this.selectedSetpoint != null)
            {
                int index = this.AllSetpoints.IndexOf(this.selectedSetpoint);
                // The top entry, at index 0, cannot move up.
                if (index - 1 >= 0)
                {
                    SwapInfo(ref this.allSetpoints, index, index - 1);
                    this.RefreshGridItems();
                }
            }
        }
        /// <summary>
        /// Exchanges two elements of the array in place.
        /// </summary>
        private static void SwapInfo(ref SetpointInfo[] list, int sIndex, int p)
        {
            var si = list[sIndex];
            list[sIndex] = list[p];
            list[p] = si;
        }


        #region property

        /// <summary>
        /// 所有的设定值
        /// </summary>
        public List<SetpointInfo> AllSetpoints
        {
            get
            {
                // Returns a new list each time, so changing it does not change the order held by
                // the form.
                return this.allSetpoints.ToList();
            }
        }

        public string Title
        {
            get
            {
                return this.titleBar.Title;
            }
            set
            {
                this.titleBar.Title = value;
            }
        }
        #endregion
    }
}
