namespace LANTAFEN.Apps.SensorTest.UI.Running
{
	partial class SPRTTestForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
			this.btnIndexing = new LANTAFEN.Windows.Forms.ucToolButton();
			this.btnTempSave = new LANTAFEN.Windows.Forms.ucToolButton();
			this.lblSetpoint = new LANTAFEN.Windows.Forms.ucLabel();
			this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
			this.lblStartHead = new LANTAFEN.Windows.Forms.ucLabel();
			this.btnCompareStart = new LANTAFEN.Windows.Forms.ucToolButton();
			this.toolBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolBar
			// 
			this.toolBar.AutoScroll = true;
			this.toolBar.Controls.Add(this.btnIndexing);
			this.toolBar.Controls.Add(this.btnTempSave);
			this.toolBar.Location = new System.Drawing.Point(1160, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.Size = new System.Drawing.Size(120, 800);
			this.toolBar.TitleButtons = LANTAFEN.UI.Components.TitleButtons.OK;
			// 
			// btnIndexing
			// 
			this.btnIndexing.IsDownBorder = true;
			this.btnIndexing.IsUpBorder = true;
			this.btnIndexing.Location = new System.Drawing.Point(10, 685);
			this.btnIndexing.Name = "btnIndexing";
			this.btnIndexing.Size = new System.Drawing.Size(100, 100);
			this.btnIndexing.TabIndex = 2;
			this.btnIndexing.TextHeight = 80;
			this.btnIndexing.TransParent = true;
			this.btnIndexing.Tapped += new System.EventHandler(this.btnIndexing_Tapped);
			// 
			// btnTempSave
			// 
			this.btnTempSave.IsDownBorder = true;
			this.btnTempSave.Location = new System.Drawing.Point(10, 120);
			this.btnTempSave.Name = "btnTempSave";
			this.btnTempSave.Size = new System.Drawing.Size(100, 100);
			this.btnTempSave.TabIndex = 3;
			this.btnTempSave.TransParent = true;
			this.btnTempSave.Tapped += new System.EventHandler(this.btnTempSave_Tapped);
			// 
			// lblSetpoint
			// 
			this.lblSetpoint.Location = new System.Drawing.Point(5, 75);
			this.lblSetpoint.Name = "lblSetpoint";
			this.lblSetpoint.Size = new System.Drawing.Size(285, 60);
			this.lblSetpoint.TabIndex = 1;
			this.lblSetpoint.Text = "Setpoints";
			this.lblSetpoint.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Default;
			// 
			// titleBar
			// 
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "LANTAFEN_Apps_SensorTest_SPRTCalibration";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.Size = new System.Drawing.Size(1160, 70);
			this.titleBar.TabIndex = 3;
			this.titleBar.Title = "SPRT Calibration";
			// 
			// lblStartHead
			// 
			this.lblStartHead.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleCenter;
			this.lblStartHead.Location = new System.Drawing.Point(300, 75);
			this.lblStartHead.Name = "lblStartHead";
			this.lblStartHead.Size = new System.Drawing.Size(800, 45);
			this.lblStartHead.TabIndex = 5;
			this.lblStartHead.Text = "Select probe to start";
			this.lblStartHead.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Default;
			// 
			// btnCompareStart
			// 
			this.btnCompareStart.IsDownBorder = true;
			this.btnCompareStart.IsLeftBorder = true;
			this.btnCompareStart.IsUpBorder = true;
			this.btnCompareStart.Location = new System.Drawing.Point(1050, 685);
			this.btnCompareStart.Name = "btnCompareStart";
			this.btnCompareStart.Size = new System.Drawing.Size(100, 100);
			this.btnCompareStart.TabIndex = 7;
			this.btnCompareStart.TransParent = true;
			this.btnCompareStart.Tapped += new System.EventHandler(this.btnCompareStart_Tapped);
			// 
			// SPRTTestForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(1280, 800);
			this.Controls.Add(this.btnCompareStart);
			this.Controls.Add(this.lblStartHead);
			this.Controls.Add(this.titleBar);
			this.Controls.Add(this.lblSetpoint);
			this.Controls.Add(this.toolBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SPRTTestForm";
			this.Text = "SPRTTestForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SPRTTestForm_Closing);
			this.toolBar.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		LANTAFEN.UI.Components.ucToolBar toolBar;
		LANTAFEN.Windows.Forms.ucLabel lblSetpoint;
		LANTAFEN.Windows.Forms.ucToolButton btnIndexing;
		LANTAFEN.UI.Components.ucTitleBar titleBar;
		LANTAFEN.Windows.Forms.ucLabel lblStartHead;
		LANTAFEN.Windows.Forms.ucToolButton btnCompareStart;
	}
}
