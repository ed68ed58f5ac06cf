using System.ComponentModel;

namespace LANTAFEN.Apps.SensorTest.UI.Settings
{
    partial class TCCJCConfigForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.liCJCType = new LANTAFEN.Windows.Forms.ucListOptionsItem();
            this.liCJCFixedValue = new LANTAFEN.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.BottomBorder = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liCJCType
            // 
            this.liCJCType.Border = true;
            this.liCJCType.HeadText = "CJC Type";
            this.liCJCType.LocalizableHeadTextKeyword = "LANTAFEN_Sensor_TCCJCType";
            this.liCJCType.LocalizeableOptionsTextKeywords = new string[] {
        "LANTAFEN_Sensor_TCAuto",
        "LANTAFEN_Sensor_TCFixed"};
            this.liCJCType.Location = new System.Drawing.Point(5, 80);
            this.liCJCType.Name = "liCJCType";
            this.liCJCType.OptionsTexts = new string[] {
        "",
        ""};
            this.liCJCType.Size = new System.Drawing.Size(1150, 80);
            this.liCJCType.TabIndex = 2;
            this.liCJCType.Text = "ucListOptionsItem1";
            this.liCJCType.OnOptionsSelectedChanged += new LANTAFEN.Windows.Forms.OnOptionsSelectedChangedHandler(this.liCJCType_OnOptionsSelectedChanged);
            // 
            // liCJCFixedValue
            // 
            this.liCJCFixedValue.HeadText = "Fixed value";
            this.liCJCFixedValue.LocalizableHeadTextKeyword = "LANTAFEN_Sensor_TCFixedValue";
            this.liCJCFixedValue.Location = new System.Drawing.Point(5, 160);
            this.liCJCFixedValue.Name = "liCJCFixedValue";
            this.liCJCFixedValue.Size = new System.Drawing.Size(1150, 80);
            this.liCJCFixedValue.TabIndex = 3;
            this.liCJCFixedValue.Text = "ucListItem1";
            this.liCJCFixedValue.Tapped += new System.EventHandler(this.liCJCFixedValue_Tapped);
            // 
            // TCCJCConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.liCJCFixedValue);
            this.Controls.Add(this.liCJCType);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TCCJCConfigForm";
            this.Text = "TCCJCConfigForm";
            this.ResumeLayout(false);

        }

        #endregion

        private LANTAFEN.UI.Components.ucTitleBar titleBar;
        private LANTAFEN.UI.Components.ucToolBar toolBar;

        private LANTAFEN.Windows.Forms.ucListOptionsItem liCJCType;
        private LANTAFEN.Windows.Forms.ucListItem liCJCFixedValue;
    }
}
