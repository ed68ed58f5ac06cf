namespace LANTAFEN.Apps.SensorTest.UI
{
    partial class usSetpointEdit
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblRangeHead = new LANTAFEN.Windows.Forms.ucLabel();
            this.btnRangeLow = new LANTAFEN.Windows.Forms.ucButton();
            this.btnRangeHigh = new LANTAFEN.Windows.Forms.ucButton();
            this.lblTilde = new LANTAFEN.Windows.Forms.ucLabel();
            this.lblUnit = new LANTAFEN.Windows.Forms.ucLabel();
            this.lblSetpointHead = new LANTAFEN.Windows.Forms.ucLabel();
            this.lblToleranceHead = new LANTAFEN.Windows.Forms.ucLabel();
            this.pnlSetpoints = new LANTAFEN.Windows.Forms.ucPanel();
            this.btnSetpointAdd = new LANTAFEN.Windows.Forms.ucButton();
            this.btnSetpointDelete = new LANTAFEN.Windows.Forms.ucButton();
            this.btnSort = new LANTAFEN.Windows.Forms.ucButton();
            this.btnTolerance = new LANTAFEN.Windows.Forms.ucButton();
            this.btnTempSource = new LANTAFEN.Windows.Forms.ucButton();
            this.btnAssignRef = new LANTAFEN.Windows.Forms.ucButton();
            this.pnlSetpoints.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblRangeHead
            // 
            this.lblRangeHead.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleCenter;
            this.lblRangeHead.LocalizableTextKeyword = "LANTAFEN_Apps_SensorTest_CalibrationRange";
            this.lblRangeHead.Location = new System.Drawing.Point(0, 0);
            this.lblRangeHead.Name = "lblRangeHead";
            this.lblRangeHead.Size = new System.Drawing.Size(1150, 45);
            this.lblRangeHead.TabIndex = 0;
            this.lblRangeHead.Text = "Calibration Range";
            this.lblRangeHead.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // btnRangeLow
            // 
            this.btnRangeLow.Location = new System.Drawing.Point(150, 55);
            this.btnRangeLow.Name = "btnRangeLow";
            this.btnRangeLow.Size = new System.Drawing.Size(270, 80);
            this.btnRangeLow.TabIndex = 1;
            this.btnRangeLow.Text = "0";
            this.btnRangeLow.TextHeight = 80;
            this.btnRangeLow.TransParent = false;
            this.btnRangeLow.Tapped += new System.EventHandler(this.btnRangeLow_Tapped);
            // 
            // btnRangeHigh
            // 
            this.btnRangeHigh.Location = new System.Drawing.Point(520, 55);
            this.btnRangeHigh.Name = "btnRangeHigh";
            this.btnRangeHigh.Size = new System.Drawing.Size(270, 80);
            this.btnRangeHigh.TabIndex = 1;
            this.btnRangeHigh.Text = "419.527";
            this.btnRangeHigh.TextHeight = 80;
            this.btnRangeHigh.TransParent = false;
            this.btnRangeHigh.Tapped += new System.EventHandler(this.btnRangeHigh_Tapped);
            // 
            // lblTilde
            // 
            this.lblTilde.Location = new System.Drawing.Point(430, 70);
            this.lblTilde.Name = "lblTilde";
            this.lblTilde.Size = new System.Drawing.Size(80, 50);
            this.lblTilde.TabIndex = 2;
            this.lblTilde.Text = "~";
            this.lblTilde.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblUnit
            // 
            this.lblUnit.Location = new System.Drawing.Point(795, 65);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(60, 55);
            this.lblUnit.TabIndex = 3;
            this.lblUnit.Text = "℃";
            this.lblUnit.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblSetpointHead
            // 
            this.lblSetpointHead.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleCenter;
            this.lblSetpointHead.Location = new System.Drawing.Point(0, 0);
            this.lblSetpointHead.Name = "lblSetpointHead";
            this.lblSetpointHead.Size = new System.Drawing.Size(1150, 45);
            this.lblSetpointHead.TabIndex = 0;
            this.lblSetpointHead.Text = "Setpoints";
            this.lblSetpointHead.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblToleranceHead
            // 
            this.lblToleranceHead.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleCenter;
            this.lblToleranceHead.LocalizableTextKeyword = "LANTAFEN_Apps_Tolerance";
            this.lblToleranceHead.Location = new System.Drawing.Point(0, 140);
            this.lblToleranceHead.Name = "lblToleranceHead";
            this.lblToleranceHead.Size = new System.Drawing.Size(1150, 45);
            this.lblToleranceHead.TabIndex = 0;
            this.lblToleranceHead.Text = "Tolerance";
            this.lblToleranceHead.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // pnlSetpoints
            // 
            this.pnlSetpoints.AutoScroll = true;
            this.pnlSetpoints.Controls.Add(this.btnSetpointAdd);
            this.pnlSetpoints.Controls.Add(this.btnTempSource);
            this.pnlSetpoints.Controls.Add(this.btnSort);
            this.pnlSetpoints.Controls.Add(this.btnSetpointDelete);
            this.pnlSetpoints.Controls.Add(this.lblSetpointHead);
            this.pnlSetpoints.Controls.Add(this.btnAssignRef);
            this.pnlSetpoints.Location = new System.Drawing.Point(0, 255);
            this.pnlSetpoints.Name = "pnlSetpoints";
            this.pnlSetpoints.Size = new System.Drawing.Size(1150, 385);
            // 
            // btnSetpointAdd
            // 
            this.btnSetpointAdd.Location = new System.Drawing.Point(885, 50);
            this.btnSetpointAdd.Name = "btnSetpointAdd";
            this.btnSetpointAdd.Size = new System.Drawing.Size(260, 70);
            this.btnSetpointAdd.TabIndex = 1;
            this.btnSetpointAdd.TextHeight = 80;
            this.btnSetpointAdd.TransParent = false;
            this.btnSetpointAdd.Tapped += new System.EventHandler(this.btnSetpointAdd_Tapped);
            // 
            // btnSetpointDelete
            // 
            this.btnSetpointDelete.Location = new System.Drawing.Point(885, 125);
            this.btnSetpointDelete.Name = "btnSetpointDelete";
            this.btnSetpointDelete.Size = new System.Drawing.Size(260, 70);
            this.btnSetpointDelete.TabIndex = 1;
            this.btnSetpointDelete.TextHeight = 80;
            this.btnSetpointDelete.TransParent = false;
            this.btnSetpointDelete.Tapped += new System.EventHandler(this.btnSetpointDelete_Tapped);
            // 
            // btnSort
            // 
            this.btnSort.Location = new System.Drawing.Point(885, 200);
            this.btnSort.Name = "btnSort";
            this.btnSort.Size = new System.Drawing.Size(260, 70);
            this.btnSort.TabIndex = 1;
            this.btnSort.TextHeight = 80;
            this.btnSort.TransParent = false;
            this.btnSort.Tapped += new System.EventHandler(this.btnSort_Tapped);
            // 
            // btnTolerance
            // 
            this.btnTolerance.Location = new System.Drawing.Point(5, 190);
            this.btnTolerance.Name = "btnTolerance";
            this.btnTolerance.Size = new System.Drawing.Size(1140, 60);
            this.btnTolerance.TabIndex = 4;
            this.btnTolerance.TextHeight = 80;
            this.btnTolerance.TransParent = false;
            this.btnTolerance.Tapped += new System.EventHandler(this.btnTolerance_Tapped);
            // 
            // btnTempSource
            // 
            this.btnTempSource.Location = new System.Drawing.Point(885, 275);
            this.btnTempSource.Name = "btnTempSource";
            this.btnTempSource.Size = new System.Drawing.Size(260, 70);
            this.btnTempSource.TabIndex = 1;
            this.btnTempSource.TextHeight = 80;
            this.btnTempSource.TransParent = false;
            this.btnTempSource.Tapped += new System.EventHandler(this.btnTempSource_Tapped);
            // 
            // btnAssignRef
            // 
            this.btnAssignRef.Location = new System.Drawing.Point(885, 350);
            this.btnAssignRef.Name = "btnAssignRef";
            this.btnAssignRef.Size = new System.Drawing.Size(260, 70);
            this.btnAssignRef.Text = LANTAFEN.Resources.StringsManager.GetString("Apps_SensorTest_AssignStandardRef");
            this.btnAssignRef.TextHeight = 80;
            this.btnAssignRef.TransParent = false;
            this.btnAssignRef.Tapped += new System.EventHandler(this.btnAssignRef_Tapped);
            // 
            // usSetpointEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnTolerance);
            this.Controls.Add(this.pnlSetpoints);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblTilde);
            this.Controls.Add(this.btnRangeHigh);
            this.Controls.Add(this.btnRangeLow);
            this.Controls.Add(this.lblToleranceHead);
            this.Controls.Add(this.lblRangeHead);
            this.Name = "usSetpointEdit";
            this.Size = new System.Drawing.Size(1150, 720);
            this.pnlSetpoints.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private LANTAFEN.Windows.Forms.ucLabel lblRangeHead;
        private LANTAFEN.Windows.Forms.ucButton btnRangeLow;
        private LANTAFEN.Windows.Forms.ucButton btnRangeHigh;
        private LANTAFEN.Windows.Forms.ucLabel lblTilde;
        private LANTAFEN.Windows.Forms.ucLabel lblUnit;
        private LANTAFEN.Windows.Forms.ucLabel lblSetpointHead;
        private LANTAFEN.Windows.Forms.ucLabel lblToleranceHead;
        private LANTAFEN.Windows.Forms.ucPanel pnlSetpoints;
        private LANTAFEN.Windows.Forms.ucButton btnTolerance;
        private LANTAFEN.Windows.Forms.ucButton btnSetpointDelete;
        private LANTAFEN.Windows.Forms.ucButton btnSetpointAdd;
        private LANTAFEN.Windows.Forms.ucButton btnSort;
        private LANTAFEN.Windows.Forms.ucButton btnTempSource;
        private LANTAFEN.Windows.Forms.ucButton btnAssignRef;
    }
}
