/*
 * Shows a full-screen dialog for choosing the SPRT device on one test channel. The constructor
 * clones the given channel and keeps only candidates that are unassigned (index 0) or already on
 * this channel. Tapping the SN button lists the candidates' serial numbers and replaces the
 * working object with a clone of the pick, stamped with this channel's index. SetConfigs redraws
 * the buttons from the working object, forcing two-wire wiring when it is not the master. The
 * bottom button sets OK only when CheckParams accepts the working object, and callers read the
 * result through ChannelInfo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LANTAFEN.Module.Electric;
using LANTAFEN.Resources;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;

namespace LANTAFEN.Apps.SensorTest.UI.Settings
{
    public class DUTSprtChannelConfigForm : ucForm
    {
        //=================================================
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// Returns the working object, which is either the copy made in the constructor or a copy
        /// of the device picked from the list.
        /// </summary>
        public TestChannelInfo ChannelInfo
        { get { return _channelInfo; } }

        /// <param name="channelInfo"></param>
        /// <param name="alternateDuts"></param>
        public DUTSprtChannelConfigForm(TestChannelInfo channelInfo, List<TestChannelInfo> alternateDuts)
        {
            InitializeComponent();
            // Working on a clone means changes such as the two-wire override in SetConfigs land on
            // the copy, not on the object the caller passed in.
            _channelInfo = channelInfo.Clone();
            // For a channel with index 3, entries with index 0 or 3 are kept and one with index 2
            // is dropped. The new list replaces the field's empty initial list.
            _alternateDuts = alternateDuts.FindAll(x => x.ChannelIndex == 0 || x.ChannelIndex == channelInfo.ChannelIndex);

            SuspendLayout();
            Title = StringsManager.GetString("LANTAFEN_Apps_SensorTest_AddDUTTitle");

            ucInfoButton[] btnList =
            {
                btnModel,
                btnSensorType,
                btnSN,
            };
            // One Font instance is shared by the wires button and the three buttons in btnList.
            Font font = btnWires.Font = new System.Drawing.Font("Lucida Sans Unicode", 18F, FontStyle.Bold);
            foreach (var btn in btnList)
            {
                btn.Font = font;
            }
            //输入配置
            SetConfigs();

            // The wire field is read only by the fallback branch of SetConfigs, which runs when
            // there is no working object or EConfig.
            wire = Wires.Four;
            // With DialogResult None, a tap does not close the form by itself, so
            // BottomButton_Tapped can validate first and set OK only on success.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
           
            ResumeLayout(false);
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // After a pick, this checks the cloned list entry, not the channel first passed in.
            if (CheckParams(_channelInfo))
                DialogResult = DialogResult.OK;
            else
                IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_DUTConfigAbnormal"),
                            StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #region //========== engine select event ==========
        private void btnSN_Tapped(object sender, EventArgs e)
        {
            List<string> sns = _alternateDuts.ConvertAll(x => x.SensorSN);
            // When a serial number is set, its position in the list is passed so the current
            // device can be shown as selected. IndexOf gives -1 if that serial is not among the
            // candidates.
            if (_channelInfo != null && !string.IsNullOrEmpty(_channelInfo.SensorSN))
            {
                int currentIndex = sns.IndexOf(_channelInfo.SensorSN);
                using (RadioListForm cpf = new RadioListForm(StringsManager.GetString("LANTAFEN_SN"), sns.ToArray(), currentIndex))
                {
                    if (cpf.ShowDialog() == DialogResult.OK)
                    {
                        // SelectedIndex can index _alternateDuts directly because ConvertAll built
                        // sns from it in the same order.
                        TestChannelInfo temp = _alternateDuts[cpf.SelectedIndex].Clone();
                        // Writes this channel's index into a copy of the chosen entry, so the
                        // caller's shared entry is left as it is until the caller stores the copy
                        // with SetTestChannelInfo.
                        temp.ChannelIndex = _channelInfo.ChannelIndex;
                        _channelInfo = temp;
                        // Applies this channel's wiring to the picked device and shows it.
                        SetConfigs();

                        btnSN.Text = GetItemDescription("LANTAFEN_SN", _channelInfo.SensorSN);
                        btnModel.Text = GetItemDescription("Model", _channelInfo.Model);
                    }
                }
            }
            else
            {
                using (RadioListForm cpf = new RadioListForm(StringsManager.GetString("LANTAFEN_SN"), sns.ToArray()))
                {
                    if (cpf.ShowDialog() == DialogResult.OK)
                    {
                        TestChannelInfo temp = _alternateDuts[cpf.SelectedIndex].Clone();
                        temp.ChannelIndex = _channelInfo.ChannelIndex;
                        _channelInfo = temp;
                        // Applies this channel's wiring to the picked device and shows it.
                        SetConfigs();

                        btnSN.Text = GetItemDescription("LANTAFEN_SN", _channelInfo.SensorSN);
                        btnModel.Text = GetItemDescription("Model", _channelInfo.Model);
                    }
                }
            }
        }
        #endregion

        #region //======控件初始化======
        /// <summary>
        /// 设置显示项
        /// </summary>
        private void SetConfigs()
        {
            // The wires, SN and model buttons are made visible only when a working config exists.
            // Otherwise only the wires text is refreshed, using the form's wire field.
            if (_channelInfo != null && _channelInfo.EConfig != null)
            {
                btnWires.Visible = true;
                btnSN.Visible = true;
                btnModel.Visible = true;

                btnSensorType.Text = GetItemDescription("LANTAFEN_Param_Type", StringsManager.GetString("LANTAFEN_Sensor_SPRT"));
                btnSN.Text = GetItemDescription("LANTAFEN_SN", _channelInfo.SensorSN);

                // A non-master channel is locked to two-wire. The button is disabled and
                // EConfig.Wire is overwritten, so a picked device's own wiring is replaced.
                if (!_channelInfo.IsMaster)
                {
                    btnWires.Enabled = false;
                    _channelInfo.EConfig.Wire = Wires.Two;
                }
                else btnWires.Enabled = true;
                // The label is looked up by the Wires value's integer. Two, Three and Four must be
                // 0, 1 and 2 for the labels to match, and any value above 2 throws
                // ArgumentOutOfRangeException.
                btnWires.Text = GetItemDescription("LANTAFEN_Param_Wire", wiresText[(int)_channelInfo.EConfig.Wire]);

                btnModel.Text = GetItemDescription("Model", _channelInfo.Model);
            }
            else
            {
                btnWires.Text = GetItemDescription("LANTAFEN_Param_Wire", wiresText[(int)wire]);
            }
        }

        /// <summary>
        /// 对SPRT配置进行判定
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private static bool CheckParams(TestChannelInfo info)
        {
            // Fails on a missing object or config, or on a null or empty SensorName or SensorSN.
            // No other field is checked.
            if (info == null || info.EConfig == null)
                return false;

            if (string.IsNullOrEmpty(info.SensorName) || string.IsNullOrEmpty(info.SensorSN))
                return false;
            return true;
        }

        /// <summary>
        /// 获取项目配置的显示说明
        /// </summary>
        /// <param name="headKey"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        private static string GetItemDescription(string headKey, string info)
        {
            // With header key "Model" and info "X", this gives the localized header, then " : ",
            // then "X".
            return string.Format("{0} : {1}", StringsManager.GetString(headKey), info);
        }
        #endregion

        #region //==================界面及窗体布局======================
        /// <summary>
        /// btnWires starts disabled, and SetConfigs enables it only for a master channel. btnModel
        /// and btnSensorType stay disabled and only show text. btnSN is the only button given a
        /// Tapped handler here.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnWires = new LANTAFEN.Apps.SensorTest.UI.ucInfoButton();
            this.btnModel = new LANTAFEN.Apps.SensorTest.UI.ucInfoButton();
            this.btnSN = new LANTAFEN.Apps.SensorTest.UI.ucInfoButton();
            this.btnSensorType = new LANTAFEN.Apps.SensorTest.UI.ucInfoButton();
            this.SuspendLayout();
            // 
            // titleBar
            // 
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
            // 
            // btnWires
            // 
            this.btnWires.Enabled = false;
            this.btnWires.Location = new System.Drawing.Point(260, 220);
            this.btnWires.Name = "btnWires";
            this.btnWires.Size = new System.Drawing.Size(640, 80);
            this.btnWires.TabIndex = 2;
            // 
            // btnModel
            // 
            this.btnModel.Enabled = false;
            this.btnModel.Location = new System.Drawing.Point(260, 440);
            this.btnModel.Name = "btnModel";
            this.btnModel.Size = new System.Drawing.Size(640, 80);
            this.btnModel.TabIndex = 2;
            // 
            // btnSN
            // 
            this.btnSN.Location = new System.Drawing.Point(260, 330);
            this.btnSN.Name = "btnSN";
            this.btnSN.Size = new System.Drawing.Size(640, 80);
            this.btnSN.TabIndex = 2;
            this.btnSN.Tapped += new System.EventHandler(this.btnSN_Tapped);
            // 
            // btnSensorType
            // 
            this.btnSensorType.Enabled = false;
            this.btnSensorType.Location = new System.Drawing.Point(260, 110);
            this.btnSensorType.Name = "btnSensorType";
            this.btnSensorType.Size = new System.Drawing.Size(640, 80);
            this.btnSensorType.TabIndex = 2;
            this.btnSensorType.Text = "SPRT";
            // 
            // DUTSprtChannelConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.btnSN);
            this.Controls.Add(this.btnModel);
            this.Controls.Add(this.btnWires);
            this.Controls.Add(this.btnSensorType);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DUTSprtChannelConfigForm";
            this.Text = "DUTSprtChannelConfigForm";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Releases the designer component container, if one exists, before the base form disposes
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        private System.ComponentModel.IContainer components = null;

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucInfoButton btnSensorType;

        private ucInfoButton btnWires;
        private ucInfoButton btnModel;
        private ucInfoButton btnSN;

        private TestChannelInfo _channelInfo;
        private Wires wire = Wires.Four;
        /// <summary>
        /// The labels are in the order Two, Three, Four to match the integer index used in
        /// SetConfigs.
        /// </summary>
        List<string> wiresText = new List<string>(3)
        {
            StringsManager.GetString("Documenting_TwoWires"),
            StringsManager.GetString("Documenting_ThreeWires"),
            StringsManager.GetString("Documenting_FourWires"),
        };

        /// <summary>
        /// The constructor overwrites this empty list with the filtered candidate list.
        /// </summary>
        private readonly List<TestChannelInfo> _alternateDuts = new List<TestChannelInfo>();
    }
}
