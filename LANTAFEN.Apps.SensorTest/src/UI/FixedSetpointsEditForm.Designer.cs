namespace LANTAFEN.Apps.SensorTest.UI
{
    partial class FixedSetpointsEditForm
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

        private void InitializeComponent()
        {
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnDelete = new LANTAFEN.Windows.Forms.ucToolButton();
            this.btnAdd = new LANTAFEN.Windows.Forms.ucToolButton();
            this.btnSort = new LANTAFEN.Windows.Forms.ucToolButton();
            this.btnPrev = new LANTAFEN.Windows.Forms.ucToolButton();
            this.btnSelfHeat = new LANTAFEN.Windows.Forms.ucIndexButton();
            this.btnZeroPower = new LANTAFEN.Windows.Forms.ucIndexButton();
            this.lblMessage = new LANTAFEN.Windows.Forms.ucLabel();
            this.liSelfStabilityTime = new LANTAFEN.Windows.Forms.ucListItem();
            this.lblFixedSetpointHead = new LANTAFEN.Windows.Forms.ucLabel();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.BottomBorder = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(1160, 70);
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Controls.Add(this.btnAdd);
            this.toolBar.Controls.Add(this.btnSort);
            this.toolBar.Controls.Add(this.btnPrev);
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            // 
            // btnDelete
            // 
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(10, 320);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(100, 100);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.TransParent = true;
            this.btnDelete.Tapped += new System.EventHandler(this.btnFixedDelete_Tapped);
            // 
            // btnAdd
            // 
            this.btnAdd.IsDownBorder = true;
            this.btnAdd.Location = new System.Drawing.Point(10, 220);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(100, 100);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.TransParent = true;
            this.btnAdd.Tapped += new System.EventHandler(this.btnFixedAdd_Tapped);
            // 
            // btnSort
            // 
            this.btnSort.IsDownBorder = true;
            this.btnSort.Location = new System.Drawing.Point(10, 120);
            this.btnSort.Name = "btnSort";
            this.btnSort.Size = new System.Drawing.Size(100, 100);
            this.btnSort.TabIndex = 3;
            this.btnSort.TransParent = true;
            this.btnSort.Tapped += new System.EventHandler(this.btnSort_Tapped);
            // 
            // btnPrev
            // 
            this.btnPrev.IsUpBorder = true;
            this.btnPrev.Location = new System.Drawing.Point(10, 580);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(100, 100);
            this.btnPrev.TabIndex = 2;
            this.btnPrev.TextHeight = 80;
            this.btnPrev.TransParent = true;
            // 
            // btnSelfHeat
            // 
            this.btnSelfHeat.ButtonStyle = LANTAFEN.Windows.Forms.IndexButtonStyle.CheckBox;
            this.btnSelfHeat.Checked = true;
            this.btnSelfHeat.IndexText = null;
            this.btnSelfHeat.LocalizableTextKeyword = "LANTAFEN_Apps_SelfHeatEffect";
            this.btnSelfHeat.Location = new System.Drawing.Point(5, 725);
            this.btnSelfHeat.Name = "btnSelfHeat";
            this.btnSelfHeat.Size = new System.Drawing.Size(380, 70);
            this.btnSelfHeat.TabIndex = 12;
            this.btnSelfHeat.Text = "Self heat effect";
            this.btnSelfHeat.TextHeight = 80;
            this.btnSelfHeat.TransParent = false;
            this.btnSelfHeat.Tapped += new System.EventHandler(this.btnSelfHeat_Tapped);
            // 
            // btnZeroPower
            // 
            this.btnZeroPower.ButtonStyle = LANTAFEN.Windows.Forms.IndexButtonStyle.CheckBox;
            this.btnZeroPower.Checked = true;
            this.btnZeroPower.IndexText = null;
            this.btnZeroPower.LocalizableTextKeyword = "LANTAFEN_Apps_SensorTest_ZeroPower";
            this.btnZeroPower.Location = new System.Drawing.Point(775, 725);
            this.btnZeroPower.Name = "btnZeroPower";
            this.btnZeroPower.Size = new System.Drawing.Size(380, 70);
            this.btnZeroPower.TabIndex = 12;
            this.btnZeroPower.Text = "Zero power results";
            this.btnZeroPower.TextHeight = 80;
            this.btnZeroPower.TransParent = false;
            this.btnZeroPower.Tapped += new System.EventHandler(this.btnZeroPower_Tapped);
            // 
            // lblMessage
            // 
            this.lblMessage.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleLeft;
            this.lblMessage.Location = new System.Drawing.Point(250, 75);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(905, 60);
            this.lblMessage.TabIndex = 5;
            this.lblMessage.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblMessage.Visible = false;
            // 
            // liSelfStabilityTime
            // 
            this.liSelfStabilityTime.HeadText = "Self-heating Stabilizing Time";
            this.liSelfStabilityTime.LocalizableHeadTextKeyword = "LANTAFEN_Apps_SensorTest_SelfHeatStabilizing";
            this.liSelfStabilityTime.Location = new System.Drawing.Point(390, 725);
            this.liSelfStabilityTime.Name = "liSelfStabilityTime";
            this.liSelfStabilityTime.Size = new System.Drawing.Size(380, 70);
            this.liSelfStabilityTime.TabIndex = 13;
            this.liSelfStabilityTime.TailAdditionalText = "s";
            this.liSelfStabilityTime.Text = "ucListItem1";
            this.liSelfStabilityTime.Tapped += new System.EventHandler(this.liSelfStabilityTime_Tapped);
            // 
            // lblFixedSetpointHead
            // 
            this.lblFixedSetpointHead.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleLeft;
            this.lblFixedSetpointHead.Location = new System.Drawing.Point(5, 75);
            this.lblFixedSetpointHead.Name = "lblFixedSetpointHead";
            this.lblFixedSetpointHead.Size = new System.Drawing.Size(245, 60);
            this.lblFixedSetpointHead.TabIndex = 5;
            this.lblFixedSetpointHead.Text = "Setpoints";
            this.lblFixedSetpointHead.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblFixedSetpointHead.Visible = false;
            // 
            // FixedSetpointsEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.liSelfStabilityTime);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblFixedSetpointHead);
            this.Controls.Add(this.btnZeroPower);
            this.Controls.Add(this.btnSelfHeat);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FixedSetpointsEditForm";
            this.Text = "FixedSetpointsEditForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FixedSetpointsEditForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private LANTAFEN.UI.Components.ucTitleBar titleBar;
        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private LANTAFEN.Windows.Forms.ucIndexButton btnSelfHeat;
        private LANTAFEN.Windows.Forms.ucIndexButton btnZeroPower;
        private LANTAFEN.Windows.Forms.ucToolButton btnPrev;
        private LANTAFEN.Windows.Forms.ucLabel lblMessage;
        private LANTAFEN.Windows.Forms.ucListItem liSelfStabilityTime;
        private LANTAFEN.Windows.Forms.ucToolButton btnSort;
        private LANTAFEN.Windows.Forms.ucLabel lblFixedSetpointHead;
        private LANTAFEN.Windows.Forms.ucToolButton btnAdd;
        private LANTAFEN.Windows.Forms.ucToolButton btnDelete;
    }
}
