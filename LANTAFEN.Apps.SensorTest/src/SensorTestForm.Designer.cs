namespace LANTAFEN.Apps.SensorTest
{
    partial class SensorTestForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnView = new LANTAFEN.Windows.Forms.ucToolButton();
            this.btnAccept = new LANTAFEN.Windows.Forms.ucToolButton();
            this.btnNextPoint = new LANTAFEN.Windows.Forms.ucToolButton();
            this.btnPrevPoint = new LANTAFEN.Windows.Forms.ucToolButton();
            this.pnlCurve = new LANTAFEN.Windows.Forms.ucPanel();
            this.logChartRef = new ucLogChart();
            this.btnClear = new LANTAFEN.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.pnlCurve.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnView);
            this.toolBar.Controls.Add(this.btnAccept);
            this.toolBar.Controls.Add(this.btnNextPoint);
            this.toolBar.Controls.Add(this.btnPrevPoint);
            this.toolBar.Location = new System.Drawing.Point(1160, 80);
            this.toolBar.Name = "toolBar";
            this.toolBar.Style = LANTAFEN.UI.Components.ToolBarStyle.Right;
            // 
            // btnView
            // 
            this.btnView.IsDownBorder = true;
            this.btnView.Location = new System.Drawing.Point(10, 35);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(100, 100);
            this.btnView.TabIndex = 6;
            this.btnView.TransParent = true;
            this.btnView.Tapped += new System.EventHandler(this.btnView_Tapped);
            // 
            // btnAccept
            // 
            this.btnAccept.IsUpBorder = true;
            this.btnAccept.Location = new System.Drawing.Point(10, 510);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(100, 100);
            this.btnAccept.TabIndex = 4;
            this.btnAccept.TransParent = true;
            this.btnAccept.Tapped += new System.EventHandler(this.btnAccept_Tapped);
            // 
            // btnNextPoint
            // 
            this.btnNextPoint.IsUpBorder = true;
            this.btnNextPoint.Location = new System.Drawing.Point(10, 410);
            this.btnNextPoint.Name = "btnNextPoint";
            this.btnNextPoint.Size = new System.Drawing.Size(100, 100);
            this.btnNextPoint.TabIndex = 3;
            this.btnNextPoint.TransParent = true;
            this.btnNextPoint.Tapped += new System.EventHandler(this.btnNextPoint_Tapped);
            // 
            // btnPrevPoint
            // 
            this.btnPrevPoint.IsUpBorder = true;
            this.btnPrevPoint.Location = new System.Drawing.Point(10, 310);
            this.btnPrevPoint.Name = "btnPrevPoint";
            this.btnPrevPoint.Size = new System.Drawing.Size(100, 100);
            this.btnPrevPoint.TabIndex = 3;
            this.btnPrevPoint.TransParent = true;
            this.btnPrevPoint.Tapped += new System.EventHandler(this.btnPrevPoint_Tapped);
            // 
            // pnlCurve
            // 
            this.pnlCurve.AutoScroll = true;
            this.pnlCurve.Controls.Add(this.btnClear);
            this.pnlCurve.Controls.Add(this.logChartRef);
            this.pnlCurve.Location = new System.Drawing.Point(0, 80);
            this.pnlCurve.Name = "pnlCurve";
            this.pnlCurve.Size = new System.Drawing.Size(1160, 720);
            // 
            // logChartRef
            // 
            this.logChartRef.BottomBorder = true;
            this.logChartRef.Location = new System.Drawing.Point(0, 220);
            this.logChartRef.Name = "logChartRef";
            this.logChartRef.Size = new System.Drawing.Size(1060, 500);
            this.logChartRef.TabIndex = 0;
            // 
            // btnClear
            // 
            this.btnClear.IsDownBorder = true;
            this.btnClear.IsUpBorder = true;
            this.btnClear.Location = new System.Drawing.Point(1065, 245);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(80, 80);
            this.btnClear.TabIndex = 1;
            this.btnClear.TransParent = true;
            this.btnClear.Tapped += new System.EventHandler(this.btnClear_Tapped);
            // 
            // SensorTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.pnlCurve);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorTestForm";
            this.Text = "SensorTestForm";
            this.Load += new System.EventHandler(this.SensorTestForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SensorTestForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.pnlCurve.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private LANTAFEN.Windows.Forms.ucToolButton btnNextPoint;
        private LANTAFEN.Windows.Forms.ucToolButton btnAccept;
        private LANTAFEN.Windows.Forms.ucToolButton btnPrevPoint;
        private LANTAFEN.Windows.Forms.ucToolButton btnView;
        private LANTAFEN.Windows.Forms.ucPanel pnlCurve;
        private ucLogChart logChartRef;
        private LANTAFEN.Windows.Forms.ucToolButton btnClear;
    }
}
