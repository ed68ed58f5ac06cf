using LANTAFEN.Windows.Forms;
namespace LANTAFEN.Apps.SensorTest.UI
{
    partial class ProbeTypeSelectForm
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnSPRT = new LANTAFEN.Windows.Forms.ucButton();
            this.btnPRT = new LANTAFEN.Windows.Forms.ucButton();
            this.btnTC = new LANTAFEN.Windows.Forms.ucButton();
            this.btnThermister = new LANTAFEN.Windows.Forms.ucButton();
            this.btnTransmitter = new LANTAFEN.Windows.Forms.ucButton();
            this.btnStandardTC = new LANTAFEN.Windows.Forms.ucButton();
            this.btnCombination = new LANTAFEN.Windows.Forms.ucButton();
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
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            this.toolBar.TitleButtons = LANTAFEN.UI.Components.TitleButtons.Close;
            // 
            // btnSPRT
            // 
            this.btnSPRT.LocalizableTextKeyword = "SPRT";
            this.btnSPRT.Location = new System.Drawing.Point(210, 90);
            this.btnSPRT.Name = "btnSPRT";
            this.btnSPRT.Size = new System.Drawing.Size(700, 75);
            this.btnSPRT.TabIndex = 1;
            this.btnSPRT.Text = "SPRT";
            this.btnSPRT.TextHeight = 80;
            this.btnSPRT.TransParent = false;
            this.btnSPRT.Tapped += new System.EventHandler(this.btnSPRT_Tapped);
            // 
            // btnPRT
            // 
            this.btnPRT.LocalizableTextKeyword = "LANTAFEN_Sensor_RTDPRT";
            this.btnPRT.Location = new System.Drawing.Point(210, 180);
            this.btnPRT.Name = "btnPRT";
            this.btnPRT.Size = new System.Drawing.Size(700, 75);
            this.btnPRT.TabIndex = 2;
            this.btnPRT.Text = "PRT";
            this.btnPRT.TextHeight = 80;
            this.btnPRT.TransParent = false;
            this.btnPRT.Tapped += new System.EventHandler(this.btnPRT_Tapped);
            // 
            // btnTC
            // 
            this.btnTC.LocalizableTextKeyword = "LANTAFEN_Sensor_TC";
            this.btnTC.Location = new System.Drawing.Point(210, 270);
            this.btnTC.Name = "btnTC";
            this.btnTC.Size = new System.Drawing.Size(700, 75);
            this.btnTC.TabIndex = 3;
            this.btnTC.Text = "TC";
            this.btnTC.TextHeight = 80;
            this.btnTC.TransParent = false;
            this.btnTC.Tapped += new System.EventHandler(this.btnTC_Tapped);
            // 
            // btnThermister
            // 
            this.btnThermister.LocalizableTextKeyword = "LANTAFEN_Sensor_Thermistor";
            this.btnThermister.Location = new System.Drawing.Point(210, 450);
            this.btnThermister.Name = "btnThermister";
            this.btnThermister.Size = new System.Drawing.Size(700, 75);
            this.btnThermister.TabIndex = 4;
            this.btnThermister.Text = "Thermistor";
            this.btnThermister.TextHeight = 80;
            this.btnThermister.TransParent = false;
            this.btnThermister.Tapped += new System.EventHandler(this.btnThermister_Tapped);
            // 
            // btnTransmitter
            // 
            this.btnTransmitter.LocalizableTextKeyword = "Documenting_Instrument_Transmitter";
            this.btnTransmitter.Location = new System.Drawing.Point(210, 540);
            this.btnTransmitter.Name = "btnTransmitter";
            this.btnTransmitter.Size = new System.Drawing.Size(700, 75);
            this.btnTransmitter.TabIndex = 5;
            this.btnTransmitter.Text = "Transmitter";
            this.btnTransmitter.TextHeight = 80;
            this.btnTransmitter.TransParent = false;
            this.btnTransmitter.Tapped += new System.EventHandler(this.btnTransmitter_Tapped);
            // 
            // btnStandardTC
            // 
            this.btnStandardTC.LocalizableTextKeyword = "LANTAFEN_Sensor_StandardTC";
            this.btnStandardTC.Location = new System.Drawing.Point(210, 360);
            this.btnStandardTC.Name = "btnStandardTC";
            this.btnStandardTC.Size = new System.Drawing.Size(700, 75);
            this.btnStandardTC.TabIndex = 3;
            this.btnStandardTC.Text = "Standard TC";
            this.btnStandardTC.TextHeight = 80;
            this.btnStandardTC.TransParent = false;
            this.btnStandardTC.Tapped += new System.EventHandler(this.btnStandardTC_Tapped);
            // 
            // btnCombination
            // 
            this.btnCombination.LocalizableTextKeyword = "LANTAFEN_Apps_SensorTest_Combination";
            this.btnCombination.Location = new System.Drawing.Point(210, 630);
            this.btnCombination.Name = "btnCombination";
            this.btnCombination.Size = new System.Drawing.Size(700, 75);
            this.btnCombination.TabIndex = 5;
            this.btnCombination.Text = "Combination";
            this.btnCombination.TextHeight = 80;
            this.btnCombination.TransParent = false;
            this.btnCombination.Tapped += new System.EventHandler(this.btnCombination_Tapped);
            this.btnCombination.Visible = true;
            // 
            // ProbeTypeSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.btnSPRT);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.btnPRT);
            this.Controls.Add(this.btnStandardTC);
            this.Controls.Add(this.btnTC);
            this.Controls.Add(this.btnThermister);
            this.Controls.Add(this.btnCombination);
            this.Controls.Add(this.btnTransmitter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ProbeTypeSelectForm";
            this.Text = "ProbeTypeSelectForm";
            this.ResumeLayout(false);

        }

        #endregion

        private LANTAFEN.UI.Components.ucTitleBar titleBar;
        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private ucButton btnSPRT;
        private ucButton btnPRT;
        private ucButton btnTC;
        private ucButton btnThermister;
        private ucButton btnTransmitter;
        private ucButton btnStandardTC;
        private ucButton btnCombination;
 
    }

    public partial class ProbeTypeSelectForm
    {
        public LANTAFEN.Apps.SensorTest.Enum.TestSensorType ProbeType
        {
            get { return _probeType; }
            private set { _probeType = value; }
        }

        private LANTAFEN.Apps.SensorTest.Enum.TestSensorType _probeType = LANTAFEN.Apps.SensorTest.Enum.TestSensorType.RTD;
    }
}
