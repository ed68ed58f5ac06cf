/*
 * Presents a borderless full-screen dialog that edits one sensor channel, either a device under
 * test or a reference, working on a copy of the caller's TestChannelInfo. Each info button opens a
 * sub-dialog (sensor type selection, wire-count list, keypads for model and serial number,
 * cold-junction settings) and writes the result back into the copy or its electrical
 * configuration. Button labels and positions are then refreshed by SetConfigs or by setting the
 * button text directly. The field wire mirrors the chosen wire mode and drives both dialog
 * preselection and the channel-count limit of the apply-to action. The bottom toolbar button and
 * the apply-to button both run CheckParams first and set DialogResult.OK only when the sensor name
 * and serial number are filled; the caller then reads ChannelInfo and ApplyToCount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Resources;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;
using LANTAFEN.Module.Electric;

using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Core.Settings;
using SelreFen.Application.Core;
using LANTAFEN.Apps.SensorTest.UI.Settings;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public class DUTChannelConfigForm : ucForm
    {
        /// <summary>
        /// Copy of the channel passed to the constructor; every edit goes here, so the caller's
        /// object is untouched until it reads ChannelInfo after OK.
        /// </summary>
        private TestChannelInfo _channelInfo;
        /// <summary>
        /// Number of channels to apply the settings to; stays 1 unless the apply-to keypad is
        /// confirmed.
        /// </summary>
        private byte _applyToCount = 1;
        private ArrangeType _type = ArrangeType.DUT;

        /// <summary>
        /// Test sensor category chosen by the caller; it decides which wire choices are offered and
        /// the upper limit of the apply-to count.
        /// </summary>
        private TestSensorType sensorType = TestSensorType.RTD;
        /// <summary>
        /// Replaced in the constructor by the caller's list, which is handed unchanged to the
        /// sensor type selection dialog.
        /// </summary>
        private List<SelectedSensorType> alternate = new List<SelectedSensorType>();
        /// <summary>
        /// Current wire mode, used to preselect list entries and to pick the apply-to limit; it
        /// defaults to four-wire when the channel has no configuration.
        /// </summary>
        private Wires wire = Wires.FourWire;
        /// <summary>
        /// Labels in the order two, three, four wires, which the code indexes directly with
        /// (int)Wires values.
        /// </summary>
        private List<String> wiresText = new List<string>(3);
        /// <summary>
        /// Two-wire and four-wire labels only, offered for thermistors.
        /// </summary>
        private List<String> wiresTwoText = new List<string>(2);
        /// <summary>
        /// Three-wire and four-wire labels only, offered for voltage transmitters.
        /// </summary>
        private List<String> wiresVolTransText = new List<string>(2);

        #region 组件
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private LANTAFEN.UI.Components.ucTitleBar titleBar;
        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private ucInfoButton btnSensorType;
        private ucInfoButton btnWires;
        private ucInfoButton btnSN;
        private ucInfoButton btnModel;
        private ucToolButton btnApplyTo;
        private ucInfoButton btnCJC;

        #endregion

        public String Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// Returns the edited copy, not the instance given to the constructor.
        /// </summary>
        public TestChannelInfo ChannelInfo
        {
            get
            {
                return _channelInfo;
            }
        }
        public Byte ApplyToCount
        {
            get { return _applyToCount; }
            set { _applyToCount = value; }
        }

        /// <summary>
        /// Fills the wire label lists before anything reads them, builds the controls, then copies
        /// the channel and fills the labels from its configuration.
        /// </summary>
        public DUTChannelConfigForm(TestChannelInfo channelInfo, ArrangeType type, TestSensorType testSensorType, List<SelectedSensorType> alternates)
        {
            wiresText.Add(StringsManager.GetString("Documenting_TwoWires"));
            wiresText.Add(StringsManager.GetString("Documenting_ThreeWires"));
            wiresText.Add(StringsManager.GetString("Documenting_FourWires"));
            wiresTwoText.Add(StringsManager.GetString("Documenting_TwoWires"));
            wiresTwoText.Add(StringsManager.GetString("Documenting_FourWires"));
            wiresVolTransText.Add(StringsManager.GetString("Documenting_ThreeWires"));
            wiresVolTransText.Add(StringsManager.GetString("Documenting_FourWires"));
            InitializeComponent();
            _channelInfo = channelInfo.Clone();
            _type = type;
            sensorType = testSensorType;
            alternate = alternates;
            SuspendLayout();
            // Reference channels get the reference heading; all other arrangement types get the
            // add-DUT heading.
            Title = type == ArrangeType.Reference ? StringsManager.GetString("LANTAFEN_Apps_SensorTest_HeadRef") : StringsManager.GetString("LANTAFEN_Apps_SensorTest_AddDUTTitle");
            btnApplyTo.Image = ImagesManager.File_SelectAll;
            // One bold 18-point font is shared by all five info buttons and replaces the font set
            // in InitializeComponent.
            Font testFont = this.btnModel.Font = this.btnSensorType.Font = this.btnSN.Font = this.btnWires.Font = this.btnCJC.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
            // Applying settings to several channels is offered only for DUT channels.
            btnApplyTo.Visible = _type == ArrangeType.DUT;
            // SetConfigs runs before wire is read, so a non-master channel's forced two-wire
            // setting is the value wire picks up.
            SetConfigs();
            wire = ChannelInfo != null && ChannelInfo.EConfig != null ? ChannelInfo.EConfig.Wire : Wires.FourWire;

            // For a thermocouple DUT that already has a sensor name, the sensor type cannot be
            // changed here.
            if (testSensorType == TestSensorType.TC && _type == ArrangeType.DUT && !string.IsNullOrEmpty(_channelInfo.SensorName))
            {
                this.btnSensorType.Enabled = false;
            }

            // With DialogResult None the bottom button no longer closes the form by itself;
            // BottomButton_Tapped sets OK only after validation.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(this.BottomButton_Tapped);

            ResumeLayout(false);
        }
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            List<String> errorInfo = new List<string>();
            // CheckParams replaces errorInfo through its out parameter, so the list created just
            // above is discarded.
            if (CheckParams(_channelInfo, out errorInfo))
            {
                DialogResult = DialogResult.OK;
                return;
            }
            else
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(StringsManager.GetString("LANTAFEN_Sensor_MsgItemsNotNull"));
                // Each missing item goes on its own line, numbered from 0; for example, a missing
                // name and serial give "0 <name>" and "1 <serial>" under the heading.
                for (int i = 0; i < errorInfo.Count; i++)
                {
                    builder.Append("\r\n");
                    builder.Append(String.Format("{0} {1}", i, errorInfo[i]));
                }

                IMessageBox.Show(builder.ToString(), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Lets the user type the model text, up to 50 characters; Cancel leaves the model
        /// unchanged.
        /// </summary>
        void btnModel_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox dlg = new KeypadBox())
            {
                dlg.Title = StringsManager.GetString("Model");
                dlg.IsEmptyable = false;
                dlg.PadText = _channelInfo.Model;
                dlg.MaxLength = 50;
                // This later assignment is the one the keypad sees, so an empty model can be
                // confirmed.
                dlg.IsEmptyable = true;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    _channelInfo.Model = dlg.PadText;
                    btnModel.Text = GetItemDescription("Model", _channelInfo.Model);
                }
            }
        }

        void btnWires_Tapped(object sender, EventArgs e)
        {
            // Wire selection acts only for DUT channels that are not SPRT; for reference channels
            // and SPRT sensors tapping the button does nothing.
            if (_type == ArrangeType.DUT && sensorType != TestSensorType.SPRT)
            {
                switch (sensorType)
                {
                    case TestSensorType.SPRT://二线、三线、四线
                    case TestSensorType.RTD:
                        // The preselected index is (int)wire, and the chosen index is cast back to
                        // Wires, relying on the list order two, three, four matching the enum
                        // values.
                        using (RadioListForm radioListFrom = new RadioListForm(StringsManager.GetString("LANTAFEN_Param_Wire"), wiresText.ToArray(), (int)wire))
                        {
                            if (radioListFrom.ShowDialog() == DialogResult.OK)
                            {
                                _channelInfo.EConfig.Wire = (Wires)radioListFrom.SelectedIndex;
                                wire = (Wires)radioListFrom.SelectedIndex;
                                btnWires.Text = GetItemDescription("LANTAFEN_Param_Wire", wiresText[(int)wire]);
                            }
                        }
                        break;
                    case TestSensorType.Thermistor:
                        // Only four-wire preselects the second entry; a three-wire setting
                        // preselects the two-wire entry.
                        using (RadioListForm radioListFrom = new RadioListForm(StringsManager.GetString("LANTAFEN_Param_Wire"), wiresTwoText.ToArray(), (wire == Wires.FourWire) ? 1 : 0))
                        {
                            if (radioListFrom.ShowDialog() == DialogResult.OK)
                            {
                                // Index 0 maps to two-wire and 1 to four-wire; the label then
                                // looks up the three-entry list, because wire holds the enum value
                                // and not the short-list position.
                                _channelInfo.EConfig.Wire = radioListFrom.SelectedIndex == 0 ? Wires.TwoWire : Wires.FourWire;
                                wire = _channelInfo.EConfig.Wire;
                                btnWires.Text = GetItemDescription("LANTAFEN_Param_Wire", wiresText[(int)wire]);
                            }
                        }
                        break;
                    // Voltage transmitters choose between three and four wires; other transmitters
                    // get the full list of three choices.
                    case TestSensorType.Transmitter:
                        if (_channelInfo.EConfig.ElectricalFuncType == ElectricalFunctionType.VoltageTransmitter)
                        {
                            using (RadioListForm radioListFrom = new RadioListForm(StringsManager.GetString("LANTAFEN_Param_Wire"), wiresVolTransText.ToArray(), (wire == Wires.FourWire) ? 1 : 0))
                            {
                                if (radioListFrom.ShowDialog() == DialogResult.OK)
                                {
                                    // Adding 1 maps list index 0 to (Wires)1 and index 1 to
                                    // (Wires)2, which are three-wire and four-wire in the order
                                    // the label lists assume.
                                    _channelInfo.EConfig.Wire = (Wires)(radioListFrom.SelectedIndex + 1);
                                    wire = _channelInfo.EConfig.Wire;
                                    btnWires.Text = GetItemDescription("LANTAFEN_Param_Wire", wiresText[(int)wire]);
                                }
                            }
                        }
                        else
                        {
                            using (RadioListForm radioListFrom = new RadioListForm(StringsManager.GetString("LANTAFEN_Param_Wire"), wiresText.ToArray(), (int)wire))
                            {
                                if (radioListFrom.ShowDialog() == DialogResult.OK)
                                {
                                    _channelInfo.EConfig.Wire = (Wires)radioListFrom.SelectedIndex;
                                    wire = (Wires)radioListFrom.SelectedIndex;
                                    btnWires.Text = GetItemDescription("LANTAFEN_Param_Wire", wiresText[(int)wire]);
                                }
                            }
                        }
                        break;
                    // Combination sensors offer a wire choice only when their current function is
                    // RTD or SPRT; other functions leave the wire unchanged.
                    case TestSensorType.Combination:
                        if (_channelInfo.EConfig.ElectricalFuncType == ElectricalFunctionType.RTD
                            || _channelInfo.EConfig.ElectricalFuncType == ElectricalFunctionType.SPRT)
                        {
                            using (RadioListForm radioListFrom = new RadioListForm(StringsManager.GetString("LANTAFEN_Param_Wire"), wiresText.ToArray(), (int)wire))
                            {
                                if (radioListFrom.ShowDialog() == DialogResult.OK)
                                {
                                    _channelInfo.EConfig.Wire = (Wires)radioListFrom.SelectedIndex;
                                    wire = (Wires)radioListFrom.SelectedIndex;
                                    btnWires.Text = GetItemDescription("LANTAFEN_Param_Wire", wiresText[(int)wire]);
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// Lets the user pick a new sensor function, rebuilds the electrical configuration from the
        /// choice, and copies name, serial and model into the channel.
        /// </summary>
        void btnSensorType_Tapped(object sender, EventArgs e)
        {
            // The indexing method passed to the dialog is SPRT for SPRT sensors, NoIndex for
            // combination sensors and None for all others.
            IndexingMethod method = IndexingMethod.None;
            if (sensorType == TestSensorType.SPRT)
            {
                method = IndexingMethod.SPRT;
            }
            else if (sensorType == TestSensorType.Combination)
            {
                method = IndexingMethod.NoIndex;
            }
            using (DissectFunctionSelectForm dlg = new DissectFunctionSelectForm(alternate, method))
            {
                dlg.lblTitle.Text = _type == ArrangeType.Reference ? StringsManager.GetString("LANTAFEN_Apps_SensorTest_HeadRef") : StringsManager.GetString("LANTAFEN_Apps_SensorTest_HeadDut"); 
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Starts from an empty configuration of the mapped electrical type, which the
                    // dialog then fills through the ref parameter and may replace.
                    ElectricalFuncConfig config = ElectricalFuncConfig.GetEmtryConfig(GetElectricType(dlg.CurrentFunctionType));
                    dlg.SetFunctionConfigInfo(ref config);
                    switch (config.ElectricalFuncType)
                    {
                        case ElectricalFunctionType.RTD:
                        case ElectricalFunctionType.Thermistor:
                        case ElectricalFunctionType.SPRT:
                        case ElectricalFunctionType.CVD:
                            ElectricalFuncConfig cfg = config;
                            // Resistance-type reference channels are always four-wire, and wire is
                            // updated with them; DUT channels keep the wire mode chosen before.
                            if (_type == ArrangeType.Reference)
                            {
                                wire = cfg.Wire = Wires.FourWire;
                            }
                            else
                            {
                                cfg.Wire = wire;
                            }
                            // Resistance-type functions always start in auto range with range
                            // index 1.
                            cfg.IsAutoRange = true;
                            cfg.ElectricalRangeIndex = 1;
                            break;
                        case ElectricalFunctionType.VoltageTransmitter:
                        case ElectricalFunctionType.CurrentTransmitter:
                            // Transmitter functions are always set to four-wire, whatever was
                            // chosen before.
                            wire = config.Wire = Wires.FourWire;

                            break;
                        case ElectricalFunctionType.TC:
                        case ElectricalFunctionType.StandardTC:
                            // Keeps the cold-junction type and fixed temperature from the previous
                            // thermocouple configuration, so changing the thermocouple type does
                            // not reset them.
                            if (_channelInfo.EConfig != null && _channelInfo.EConfig is TCConfig)
                            {
                                (config as TCConfig).CjcType = (_channelInfo.EConfig as TCConfig).CjcType;
                                (config as TCConfig).FixCJCCelsius = (_channelInfo.EConfig as TCConfig).FixCJCCelsius;
                            }
                            break;
                        default:
                            break;
                    }
                    
                    this.ChannelInfo.EConfig = config;
                    // SetConfigs runs before the name, serial and model are copied below, so the
                    // labels it writes show the old values until the branch at the end rewrites
                    // them; it also forces two-wire on the new configuration for a non-master
                    // channel.
                    this.SetConfigs();
                    if ((config) is TemperatureConfig)
                    {
                        TemperatureConfig templConfig = (config) as TemperatureConfig;
                        this.ChannelInfo.SensorName = templConfig.SensorName;
                        // An empty serial from the configuration keeps the serial the channel
                        // already had.
                        this.ChannelInfo.SensorSN = !string.IsNullOrEmpty(templConfig.SensorSN) ? templConfig.SensorSN : ChannelInfo.SensorSN;
                        if (dlg.CurrentFunctionType != SelectedSensorType.PRT)
                        {
                            // For every choice except PRT the model becomes the sensor name.
                            this.ChannelInfo.Model = (config as TemperatureConfig).SensorName;
                        }
                    }
                    else if ((config) is TransmitterConfig)
                    {
                        this.ChannelInfo.SensorName = (config as TransmitterConfig).TransducerName;
                        // The transducer serial is always taken, even when it is empty.
                        this.ChannelInfo.SensorSN = (config as TransmitterConfig).TransducerSN;
                        if (dlg.CurrentFunctionType != SelectedSensorType.PRT)
                            this.ChannelInfo.Model = (config as TransmitterConfig).TransducerName;
                    }

                    // PRT channels are labelled by their indexing method; all other choices reset
                    // the method to None and are labelled by sensor name, serial and model.
                    if (dlg.CurrentFunctionType == SelectedSensorType.PRT)
                    {
                        this.ChannelInfo.IndexMethod = dlg.Method;
                        btnSensorType.Text = GetItemDescription("LANTAFEN_Param_Type", StringsManager.GetString(EnumDescription.GetEnumDescription(this.ChannelInfo.IndexMethod)));
                    }
                    else
                    {
                        this.ChannelInfo.IndexMethod = IndexingMethod.None;
                        btnSensorType.Text = GetItemDescription("LANTAFEN_Param_Type", _channelInfo.SensorName);
                        btnSN.Text = GetItemDescription("LANTAFEN_SN", _channelInfo.SensorSN);
                        btnModel.Text = GetItemDescription("Model", _channelInfo.Model);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a user-facing sensor choice to the electrical measurement function: PRT and RTD
        /// give RTD, CVD and CustomRTD give CVD, and TC, STC_S and STC_B give TC.
        /// </summary>
        internal static ElectricalFunctionType GetElectricType(SelectedSensorType selectedSensorType)
        {
            switch (selectedSensorType)
            {
                case SelectedSensorType.PRT:
                    return ElectricalFunctionType.RTD;
                case SelectedSensorType.RTD:
                    return ElectricalFunctionType.RTD;
                case SelectedSensorType.CVD:
                    return ElectricalFunctionType.CVD;
                case SelectedSensorType.SPRT:
                    return ElectricalFunctionType.SPRT;
                case SelectedSensorType.StandardResistance:
                    return ElectricalFunctionType.StandardResistance;
                case SelectedSensorType.CustomRTD:
                    return ElectricalFunctionType.CVD;
                case SelectedSensorType.StandardTC:
                    return ElectricalFunctionType.StandardTC;
                case SelectedSensorType.TC:
                    return ElectricalFunctionType.TC;
                case SelectedSensorType.STC_S:
                    return ElectricalFunctionType.TC;
                case SelectedSensorType.STC_B:
                    return ElectricalFunctionType.TC;
                case SelectedSensorType.Thermistor:
                    return ElectricalFunctionType.Thermistor;
                case SelectedSensorType.VoltageTransmitter:
                    return ElectricalFunctionType.VoltageTransmitter;
                case SelectedSensorType.CurrentTransmitter:
                    return ElectricalFunctionType.CurrentTransmitter;
                default:
                    break;
            }
            // Any choice without its own case falls back to RTD.
            return ElectricalFunctionType.RTD;
        }
        /// <summary>
        /// Lets the user edit the serial number, up to 50 characters; Cancel leaves it unchanged.
        /// </summary>
        void btnSN_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox dlg = new KeypadBox())
            {
                dlg.Title = StringsManager.GetString("LANTAFEN_SN");
                dlg.PadText = _channelInfo.SensorSN;
                dlg.MaxLength = 50;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    _channelInfo.SensorSN = dlg.PadText;
                    btnSN.Text = GetItemDescription("LANTAFEN_SN", _channelInfo.SensorSN);
                }
            }
        }

        /// <summary>
        /// Builds a button label such as "&lt;localized head&gt; : PT100" from a resource key and a
        /// raw value.
        /// </summary>
        private static string GetItemDescription(string headKey, String info)
        {
            return String.Format("{0} : {1}", StringsManager.GetString(headKey), info);
        }

        /// <summary>
        /// Validates the channel, then asks how many channels should receive the same settings;
        /// confirming also closes the form with OK.
        /// </summary>
        void btnApplyTo_Tapped(object sender, EventArgs e)
        {
            List<String> errorInfo = new List<string>();
            if (CheckParams(ChannelInfo, out errorInfo))
            {
                using (NumericBox pad = new NumericBox())
                {
                    pad.Title = StringsManager.GetString("LANTAFEN_Apps_SensorTest_ApplyNumberChannels");
                    pad.Style = TextStyle.Integer;
                    pad.Value = ApplyToCount;
                    pad.LowLimit = 1;
                    // The default range is 1 to 9 and applies to every sensor type not listed
                    // below.
                    pad.HighLimit = 9;
                    switch (sensorType)
                    {
                        case TestSensorType.SPRT:
                        case TestSensorType.RTD:
                        case TestSensorType.Thermistor:
                            // A two-wire resistance or thermistor channel allows 1 to 18 channels;
                            // three-wire and four-wire allow 1 to 9.
                            pad.HighLimit = (Double)(wire == Wires.TwoWire ? 18 : 9);
                            break;
                        case TestSensorType.TC:
                        case TestSensorType.StandardTC:
                            // Thermocouple types always allow 1 to 18.
                            pad.HighLimit = 18;
                            break;
                        default:
                            break;
                    }
                    // Shows the allowed range to the user, for example "(1~18)".
                    pad.Message = "(" + pad.LowLimit + "~" + pad.HighLimit + ")";
                    pad.Decimals = 0;
                    if (pad.ShowDialog() == DialogResult.OK)
                    {
                        // The value lies between 1 and 18, so it always fits in a byte.
                        ApplyToCount = Convert.ToByte(pad.Value);
                        DialogResult = DialogResult.OK;
                    }
                }
            }
            else
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(StringsManager.GetString("LANTAFEN_Sensor_MsgItemsNotNull"));
                for (int i = 0; i < errorInfo.Count; i++)
                {
                    builder.Append("\r\n");
                    builder.Append(String.Format("{0} {1}", i, errorInfo[i]));
                }

                IMessageBox.Show(builder.ToString(), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Returns false with at least one reason when the channel lacks a configuration, a
        /// configuration-level name, or a channel-level name or serial.
        /// </summary>
        private static Boolean CheckParams(TestChannelInfo info, out List<String> errorInfo)
        {
            errorInfo = new List<string>();
            // A missing channel or configuration yields a single entry and stops further checks.
            if (info == null || info.EConfig == null)
            {
                errorInfo.Add(StringsManager.GetString("LANTAFEN_SensorInfo"));
                return false;
            }
            // An empty name inside a temperature or transmitter configuration returns at once, so
            // a missing serial is not reported in the same pass.
            if (info.EConfig is TemperatureConfig)
            {
                if (string.IsNullOrEmpty((info.EConfig as TemperatureConfig).SensorName))
                {
                    errorInfo.Add(StringsManager.GetString("LANTAFEN_Sensor_Name"));
                    return false;
                }
            }
            else if (info.EConfig is TransmitterConfig)
            {
                if (string.IsNullOrEmpty((info.EConfig as TransmitterConfig).TransducerName))
                {
                    errorInfo.Add(StringsManager.GetString("LANTAFEN_Sensor_Name"));
                    return false;
                }
            }
            // Here both a missing name and a missing serial can be listed together.
            if (string.IsNullOrEmpty(info.SensorName) || string.IsNullOrEmpty(info.SensorSN))
            {
                if (string.IsNullOrEmpty(info.SensorName)) errorInfo.Add(StringsManager.GetString("LANTAFEN_Sensor_Name"));
                if (string.IsNullOrEmpty(info.SensorSN)) errorInfo.Add(StringsManager.GetString("LANTAFEN_SN"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Syncs button visibility, labels and vertical positions with the current configuration;
        /// it must run again whenever EConfig is replaced.
        /// </summary>
        private void SetConfigs()
        {
            if (this._channelInfo != null && this._channelInfo.EConfig != null)
            {
                btnWires.Visible = true;
                btnSN.Visible = true;
                btnModel.Visible = true;
                btnCJC.Visible = true;
                // When an indexing method is set, the type label shows its localized description
                // instead of the sensor name.
                if (_channelInfo.IndexMethod != IndexingMethod.None)
                {
                    btnSensorType.Text = GetItemDescription("LANTAFEN_Param_Type", StringsManager.GetString(EnumDescription.GetEnumDescription(_channelInfo.IndexMethod)));
                }
                else
                {
                    btnSensorType.Text = GetItemDescription("LANTAFEN_Param_Type", _channelInfo.SensorName);
                }
                btnSN.Text = GetItemDescription("LANTAFEN_SN", _channelInfo.SensorSN);

                // A non-master channel is locked to two-wire and its configuration is overwritten
                // here, so that value reaches the caller on OK.
                if (!_channelInfo.IsMaster)
                {
                    btnWires.Enabled = false;
                    _channelInfo.EConfig.Wire = Wires.TwoWire;
                }
                else { btnWires.Enabled = true; }
                btnWires.Text = GetItemDescription("LANTAFEN_Param_Wire", wiresText[(int)_channelInfo.EConfig.Wire]);
                btnModel.Text = GetItemDescription("Model", _channelInfo.Model);
                // Rows are laid out at 220, 330 and 440; the constructor places the model at 440
                // and the serial at 550, and both move up one row here.
                switch (_channelInfo.EConfig.ElectricalFuncType)
                {
                    case ElectricalFunctionType.RTD:
                    case ElectricalFunctionType.Thermistor:
                    case ElectricalFunctionType.SPRT:
                    case ElectricalFunctionType.VoltageTransmitter:
                    case ElectricalFunctionType.CurrentTransmitter:
                    case ElectricalFunctionType.CVD:
                        btnWires.Visible = true;
                        btnCJC.Visible = false;
                        btnSN.Top = 440;
                        btnModel.Top = 330;
                        break;
                    case ElectricalFunctionType.TC:
                    case ElectricalFunctionType.StandardTC:
                        // The CJC button takes the wire button's row at 220, because thermocouples
                        // have no wire selection.
                        btnCJC.Visible = true;
                        btnWires.Visible = false;
                        btnCJC.Top = 220;
                        btnSN.Top = 440;
                        btnModel.Top = 330;
                        TCConfig cfg = _channelInfo.EConfig as TCConfig;
                        btnCJC.Text = GetItemDescription("LANTAFEN_Sensor_TCCJCType", GetCjcText(cfg));
                        break;
                    // Other functions keep the positions they already have, and the CJC button
                    // stays visible.
                    default:
                        break;
                }
            }
            else
            {
                // With no configuration only the sensor type button is shown, with an empty value,
                // so a function must be chosen first.
                btnSensorType.Visible = true;
                btnSensorType.Text = GetItemDescription("LANTAFEN_Param_Type", string.Empty);
                btnWires.Visible = false;
                btnSN.Visible = false;
                btnModel.Visible = false;
                btnCJC.Visible = false;
            }
        }

        /// <summary>
        /// Edits the cold-junction settings only when the channel's configuration is a thermocouple
        /// configuration.
        /// </summary>
        private void btnCJC_Tapped(object sender, EventArgs e)
        {
            if (this.ChannelInfo.EConfig != null && this.ChannelInfo.EConfig is TCConfig)
            {
                TCConfig cfg = this.ChannelInfo.EConfig as TCConfig;
                // The third argument is true only for channel indexes above 100.
                using (TCCJCConfigForm cjcCfgDlg = new TCCJCConfigForm(cfg.CjcType, cfg.FixCJCCelsius, (this.ChannelInfo.ChannelIndex > 100)))
                {
                    if (cjcCfgDlg.ShowDialog() == DialogResult.OK)
                    {
                        // Writes straight into the configuration object held by the channel copy,
                        // so no reassignment of EConfig is needed.
                        cfg.CjcType = cjcCfgDlg.CjcType;
                        cfg.FixCJCCelsius = cjcCfgDlg.FixedValue;
                        btnCJC.Text = GetItemDescription("LANTAFEN_Sensor_TCCJCType", GetCjcText(cfg));
                    }
                }
            }
        }

        /// <summary>
        /// Auto yields the localized auto text; Fixed yields the fixed text followed by the value
        /// and unit name; any other type yields an empty string.
        /// </summary>
        private static String GetCjcText(TCConfig config)
        {
            switch (config.CjcType)
            {
                case CJCType.Auto:
                    return StringsManager.GetString("LANTAFEN_Sensor_TCAuto");
                case CJCType.Fixed:
                    // The fixed value is stored in Celsius and converted to the system temperature
                    // unit only for display.
                    TemperatureUnit temperatureUnit = SystemSettings.SystemTemperatureUnit;
                    return string.Format(
                        "{0} {1}{2}",
                        StringsManager.GetString("LANTAFEN_Sensor_TCFixed"),
                        temperatureUnit.ConvertFromCelsius(config.FixCJCCelsius),
                        ((SelreFen.Application.Core.Unit)temperatureUnit).Name);
                default:
                    return string.Empty;
            }
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container's components before the base form is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnApplyTo = new ucToolButton();
            btnSensorType = new ucInfoButton();
            btnWires = new ucInfoButton();
            btnSN = new ucInfoButton();
            btnModel = new ucInfoButton();
            btnCJC = new ucInfoButton();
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
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnApplyTo);
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnApplyTo
            // 
            this.btnApplyTo.IsUpBorder = true;
            this.btnApplyTo.Location = new System.Drawing.Point(10, 580);
            this.btnApplyTo.Name = "btnApplyTo";
            this.btnApplyTo.Size = new System.Drawing.Size(100, 100);
            this.btnApplyTo.TabIndex = 2;
            this.btnApplyTo.TextHeight = 80;
            this.btnApplyTo.TransParent = true;
            this.btnApplyTo.Tapped += new System.EventHandler(this.btnApplyTo_Tapped);
            // 
            // btnSensorType
            // 
            btnSensorType.Alignment = global::LANTAFEN.Windows.Forms.Alignment.BottomLeft;
            btnSensorType.Font = new System.Drawing.Font("SimSun", 9F);
            btnSensorType.Location = new System.Drawing.Point(260, 110);
            btnSensorType.Name = "btnSensorType";
            btnSensorType.Size = new System.Drawing.Size(640, 80);
            btnSensorType.TabIndex = 2;
            btnSensorType.TextHeight = 80;
            btnSensorType.TransParent = false;
            btnSensorType.Tapped += new System.EventHandler(this.btnSensorType_Tapped);

            // wires
            btnWires.Alignment = global::LANTAFEN.Windows.Forms.Alignment.BottomLeft;
            btnWires.Location = new System.Drawing.Point(260, 220);
            btnWires.Name = "btnWires";
            btnWires.Size = new System.Drawing.Size(640, 80);
            btnWires.TabIndex = 2;
            btnWires.TextHeight = 80;
            btnWires.TransParent = false;
            btnWires.Tapped += new System.EventHandler(this.btnWires_Tapped);
            // 
            // btnSN
            // 
            btnSN.Alignment = global::LANTAFEN.Windows.Forms.Alignment.BottomLeft;
            btnSN.Location = new System.Drawing.Point(260, 550);
            btnSN.Name = "btnSN";
            btnSN.Size = new System.Drawing.Size(640, 80);
            btnSN.TabIndex = 2;
            btnSN.TextHeight = 80;
            btnSN.TransParent = false;
            this.btnSN.Tapped += new System.EventHandler(this.btnSN_Tapped);


            // btnModel
            // 
            btnModel.Alignment = global::LANTAFEN.Windows.Forms.Alignment.BottomLeft;
            btnModel.Location = new System.Drawing.Point(260, 440);
            btnModel.Name = "btnModel";
            btnModel.Size = new System.Drawing.Size(640, 80);
            btnModel.TabIndex = 2;
            btnModel.TextHeight = 80;
            btnModel.TransParent = false;
            btnModel.Tapped += new System.EventHandler(this.btnModel_Tapped);

            // 
            // btnCJC
            // 
            btnCJC.Alignment = global::LANTAFEN.Windows.Forms.Alignment.BottomLeft;
            btnCJC.Location = new System.Drawing.Point(260, 330);
            btnCJC.Name = "btnCJC";
            btnCJC.Size = new System.Drawing.Size(640, 80);
            btnCJC.TabIndex = 2;
            btnCJC.TextHeight = 80;
            btnCJC.TransParent = false;
            btnCJC.Tapped += new System.EventHandler(this.btnCJC_Tapped);
            // 
            // DUTChannelConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(btnModel);
            this.Controls.Add(btnSN);
            this.Controls.Add(btnCJC);
            this.Controls.Add(btnWires);
            this.Controls.Add(btnSensorType);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DUTChannelConfigForm";
            this.Text = "DUTChannelConfigForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
