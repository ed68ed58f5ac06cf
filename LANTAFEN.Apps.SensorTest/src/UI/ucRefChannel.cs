/*
 * A WinForms user control that shows one reference channel's live reading: a large value label and
 * its unit, a name tag, serial and sensor info, and optional labels for cold-junction compensation
 * (CJC), source value, Rx/Rs ratio, stable time and a square-root icon. Assigning FuncChannel
 * detaches the old channel's events, attaches the new one's and rebuilds the layout through
 * RefreshChannelInfo. RefreshChannelInfo decides which optional labels are visible and sets dash
 * placeholders, and Entity_OnScanDataReceived later fills in real values. Channel events run their
 * work through UIHelper.UIThread, each passing a second delegate that detaches the handler.
 * MainDisplay selects how the main value and unit are formatted.
 */
using LANTAFEN.Apps.AppBase;
using LANTAFEN.Apps.SensorTest.Task;
using LANTAFEN.ComputingLib.Transducer;
using LANTAFEN.Core;
using LANTAFEN.Core.Module;
using LANTAFEN.Core.Settings;
using LANTAFEN.Windows.Forms;
using LANTAFEN.Module.Electric.Functions;

using System.ComponentModel;
using System.Drawing;
using SelreFen.OS;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using LANTAFEN.Resources;
using LANTAFEN.Module.Electric.Enums;
using System;
using LANTAFEN.UI.Base;
using LANTAFEN.Module;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public partial class ucRefChannel : ucUserControl
    {
        #region Variables

        /// <summary>
        /// Written only through the FuncChannel setter, so event subscriptions always follow the
        /// channel held here.
        /// </summary>
        private RunningRefChannel _FuncChannel;
        #endregion

        #region Construction and Initialization
        public ucRefChannel()
        {
            InitializeComponent();

            // Runtime styling is skipped at design time, so the designer shows only what
            // InitializeComponent lays out.
            if (!Utility.IsDesignTime)
            {
                SuspendLayout();

                this.BottomBorder = false;
                this.Border = false;
                this.Font = new Font("Arial", 16, FontStyle.Bold);

                lbPV.Font = new Font("Arial", 48, FontStyle.Bold);
                lbUnit.Font = new Font("Arial", 30, FontStyle.Bold);
                lbUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
                lblName.BackColor = Color.FromArgb(0, 176, 80);
                lblName.ForeColor = ThemesManager.Theme.InfoTextClr;
                lblName.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
                lblName.Text = "Ref-1";

                lblChInfo.BackColor = BackColor;
                lblChInfo.ForeColor = Color.FromArgb(234, 112, 13);
                lblChInfo.Font = new Font("Lucida Sans Unicode", 14, FontStyle.Bold);
                lblChInfo.AutoAdjustmentFont = true;

                // The overlay labels and the picture box are parented to this control here, not in
                // InitializeComponent, and start hidden; RefreshChannelInfo later decides which
                // ones show.
                lblCjcPV.BackColor = this.BackColor;
                lblCjcPV.ForeColor = this.ForeColor;
                lblCjcPV.Font = this.Font;
                lblCjcPV.Visible = false;
                lblCjcPV.Parent = this;

                lblOriginalValue.BackColor = this.BackColor;
                lblOriginalValue.ForeColor = this.ForeColor;
                lblOriginalValue.Font = this.Font;
                lblOriginalValue.Visible = false;
                lblOriginalValue.Parent = this;

                lbKRxdivRs.BackColor = this.BackColor;
                lbKRxdivRs.ForeColor = this.ForeColor;
                lbKRxdivRs.Font = this.Font;
                lbKRxdivRs.Visible = false;
                lbKRxdivRs.Parent = this;

                pbRadical2.Text = string.Empty;
                pbRadical2.Image = ImagesManager.Radical2Sign;
                pbRadical2.Visible = false;
                pbRadical2.Parent = this;
                pbRadical2.Size = new Size(50, 30);

                lblTime.Parent = this;
                lblTime.Font = new Font("Arial", 14, FontStyle.Bold);
                lblTime.Transparent = true;
                lblTime.ForeColor = ThemesManager.Theme.StabledTextClr;
                lblTime.Visible = false;
                lblTime.Alignment = Alignment.BottomLeft;

                // FuncChannel is still null at this point, so this call only hides pbRadical2 and
                // repaints.
                if (Electricity.Entity.ModuleStatus == ModuleStatus.Started)
                {
                    RefreshChannelInfo();
                }
                ResumeLayout(false);
            }
        }
        #endregion

        #region Public Property
        public string ChannelName
        {
            // Returns an empty string while no channel is assigned.
            get { return FuncChannel != null ? FuncChannel.Name : string.Empty; }
        }

        public RunningRefChannel FuncChannel
        {
            get { return _FuncChannel; }
            // RegisterEvents acts on the field, so the old channel must be detached before the
            // field is overwritten. Assigning the same instance again does nothing, which avoids a
            // redundant refresh.
            set
            {
                if (value == null)
                {
                    RegisterEvents(false);
                    _FuncChannel = null;
                }
                else
                {
                    if (_FuncChannel != value)
                    {
                        RegisterEvents(false);
                        _FuncChannel = value;
                        RegisterEvents(true);
                        RefreshChannelInfo();
                    }
                }
            }
        }

        private bool ShouldSerializeChannel()
        {
            return false;
        }

        /// <summary>
        /// Reads and writes the name tag directly; the constructor's default is "Ref-1".
        /// </summary>
        public string ChDesName
        {
            get { return lblName.Text; }
            set { lblName.Text = value; }
        }


        private PrimaryDisplay _mainDisplay = PrimaryDisplay.Measurement;

        /// <summary>
        /// Setting this does not redraw; the new mode applies at the next value event or
        /// RefreshChannelInfo call.
        /// </summary>
        public PrimaryDisplay MainDisplay
        {
            get { return _mainDisplay; }
            set
            {
                _mainDisplay = value;
            }
        }

        /// <summary>
        /// Returning false keeps the WinForms designer from writing MainDisplay into generated
        /// code.
        /// </summary>
        private bool ShouldSerializeMainDisplay()
        {
            return false;
        }
        #endregion

        #region Public Controls
        /// <summary>
        /// These are created by field initializers, which run before the constructor body, so they
        /// already exist when the constructor styles them.
        /// </summary>
        public ucLabel lblCjcPV = new ucLabel();
        public ucLabel lblOriginalValue = new ucLabel();
        public ucLabel lbKRxdivRs = new ucLabel();
        public ucLabel lblTime = new ucLabel();
        public ucPictureBox pbRadical2 = new ucPictureBox();
        #endregion

        #region Events
        /// <summary>
        /// Handler for the channel's OnFunctionValueReceived. The channel argument is used only by
        /// the fallback delegate to detach this handler.
        /// </summary>
        public void Entity_OnScanDataReceived(RunningRefChannel channel)
        {
            UIHelper.UIThread(this, () =>
            {
                lbUnit.Text = GetUnitText();

                if (FuncChannel != null)
                {
                    lbPV.Image = null;
                    // In Measurement mode the unit sits in lbUnit, so only the number is shown;
                    // other modes put the unit into the main text, e.g. "25.000" and "°C" become
                    // "25.000°C".
                    lbPV.Text = MainDisplay == PrimaryDisplay.Measurement ? FuncChannel.PVTempText : string.Format("{0}{1}",FuncChannel.PVTempText,FuncChannel.UnitText);

                    if (FuncChannel.TV != null)
                    {
                        // In Control mode this shows TV's own value text; otherwise it shows
                        // "Rx/Rs: " followed by TVValueText.
                        lbKRxdivRs.Text = MainDisplay == PrimaryDisplay.Control ? FuncChannel.TV.ValueText : string.Format("Rx/Rs: {0}", FuncChannel.TVValueText);
                    }

                    // The CJC and source-value labels are updated only for electric channels.
                    if (FuncChannel is RunningRefElecChannel)
                    {
                        RunningRefElecChannel channelEx = FuncChannel as RunningRefElecChannel;
                        if (channelEx.Function is TCFunction)
                        {
                            TCFunction function = channelEx.Function as TCFunction;
                            if (function != null && function.Sensor != null)
                            {
                                try
                                {
                                    // CJC is stored in Celsius and converted to the system unit.
                                    // Fahrenheit gets 4 decimals and other units get 3; for
                                    // example, 23.5 °C becomes 74.3 formatted to 4 decimals.
                                    double cjcValue = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit.ConvertFromCelsius(function.CJCCelsius);
                                    string cjcText = FormatCJCText(cjcValue, LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit.Equals(SelreFen.Application.Core.TemperatureUnit.F) ? 4 : 3);

                                    // If conversion or formatting throws, the catch leaves the
                                    // previous CJC text in place.
                                    lblCjcPV.Text = string.Format("CJC:{0}{1}",
                                        cjcText, LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit.Name);
                                }
                                catch
                                {

                                }
                            }
                        }

                        if (FuncChannel.SV != null)
                        {
                            // RefSource mode shows the bare value because GetUnitText already puts
                            // SV's unit in lbUnit; other modes append the unit name after a space.
                            lblOriginalValue.Text = MainDisplay == PrimaryDisplay.RefSource ? FuncChannel.SV.ValueText : string.Format("{0} {1}",FuncChannel.SV.ValueText,FuncChannel.SV.UnitName);
                        }
                    }

                    // The text is refreshed on every sample, but the label's visibility is set
                    // only by the stability event.
                    lblTime.Text = FuncChannel.GetStableTimeStr();
                }


            }, () =>
            {
                channel.OnFunctionValueReceived -= new OnRunningRefValueReceivedEventHandler(Entity_OnScanDataReceived);
            });
        }

        /// <summary>
        /// With true, each handler is removed before it is added, so repeated calls leave exactly
        /// one subscription. A new delegate with the same target and method compares equal, so -=
        /// removes the existing one. With false, only removal happens. Both branches do nothing
        /// while no channel is held.
        /// </summary>
        public void RegisterEvents(bool value)
        {
            if (value)
            {
                if (_FuncChannel != null)
                {
                    _FuncChannel.OnFunctionValueReceived -= new OnRunningRefValueReceivedEventHandler(Entity_OnScanDataReceived);
                    _FuncChannel.OnFunctionValueReceived += new OnRunningRefValueReceivedEventHandler(Entity_OnScanDataReceived);

                    _FuncChannel.OnConfigFunctionChangedEvent -= new OnConfigFunctionChangedEventHandler(_FuncChannel_OnFunctionFunctionChanged);
                    _FuncChannel.OnConfigFunctionChangedEvent += new OnConfigFunctionChangedEventHandler(_FuncChannel_OnFunctionFunctionChanged);

                    _FuncChannel.OnRunningStableChanged -= new OnRunningStableChangedEventHandler(_FuncChannel_OnRunningStableChanged);
                    _FuncChannel.OnRunningStableChanged += new OnRunningStableChangedEventHandler(_FuncChannel_OnRunningStableChanged);
                }
            }
            else
            {
                if (_FuncChannel != null)
                {
                    _FuncChannel.OnFunctionValueReceived -= new OnRunningRefValueReceivedEventHandler(Entity_OnScanDataReceived);
                    _FuncChannel.OnConfigFunctionChangedEvent -= new OnConfigFunctionChangedEventHandler(_FuncChannel_OnFunctionFunctionChanged);

                    _FuncChannel.OnRunningStableChanged -= new OnRunningStableChangedEventHandler(_FuncChannel_OnRunningStableChanged);
                }
            }
        }

        /// <summary>
        /// The stable-time label is visible only while the channel reports a stable state. The
        /// fallback detaches all three handlers from the current channel.
        /// </summary>
        void _FuncChannel_OnRunningStableChanged(RunningRefChannel ch, bool stable)
        {
            UIHelper.UIThread(this, () =>
                {
                    lblTime.Text = ch.GetStableTimeStr();
                    lblTime.Visible = stable;
                },
                () =>
                {
                    RegisterEvents(false);
                });
        }

        /// <summary>
        /// A configuration change rebuilds the whole layout. If the control is already disposed, it
        /// only detaches this handler.
        /// </summary>
        void _FuncChannel_OnFunctionFunctionChanged(RunningRefChannel ch)
        {
            UIHelper.UIThread(this, () =>
            {
                if (!IsDisposed)
                {
                    RefreshChannelInfo();
                }
                else
                {
                    ch.OnConfigFunctionChangedEvent -= new OnConfigFunctionChangedEventHandler(_FuncChannel_OnFunctionFunctionChanged);
                }
            }, () =>
            {
                ch.OnConfigFunctionChangedEvent -= new OnConfigFunctionChangedEventHandler(_FuncChannel_OnFunctionFunctionChanged);
            });
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Resets visibility and placeholder text to match the channel's current function. It runs
        /// before values arrive, so every value label shows dashes until the next sample.
        /// </summary>
        public void RefreshChannelInfo()
        {

            // Hidden first so that only the RTD branch below can show it again.
            pbRadical2.Visible = false;

            if (FuncChannel != null)
            {
                string sn = string.Empty;
                string sensorTypeDes = string.Empty;
                sensorTypeDes = _FuncChannel.SensorName;
                sn = _FuncChannel.SN;

                // Two lines: serial number above sensor name.
                lblChInfo.Text = string.Format("{0}\r\n{1}", sn,sensorTypeDes);

                if (FuncChannel is RunningRefElecChannel)
                {
                    RunningRefElecChannel channelEx = FuncChannel as RunningRefElecChannel;
                    ElectricalFunction function = channelEx.Function;

                    // A disabled function channel hides every value label; lblName, lblChInfo and
                    // lblTime are left as they are.
                    if (channelEx.ChannelSettings.FunctionChannelConfig.Enabled)
                    {
                        lbPV.Visible = true;
                        lbUnit.Visible = true;
                        // A switch function shows an open-switch image and no text; other
                        // functions show SystemDisplayDigits dashes, e.g. 6 gives "------".
                        lbPV.Text = channelEx.Function is SwitchFunction ? string.Empty : new string('-', SystemSettings.SystemDisplayDigits);
                        lbPV.Image = channelEx.Function is SwitchFunction ? ImagesManager.SwitchOpened : null;

                        lbUnit.Text = GetUnitText();

                        if (function is TemperatureFunction)
                        {
                            TemperatureFunction ff = function as TemperatureFunction;
                            // Only thermocouple functions show the CJC label, with dashes until
                            // the first value event.
                            lblCjcPV.Visible = ff is TCFunction;
                            lblCjcPV.Text = string.Format("CJC:-----{0}", SystemSettings.SystemTemperatureUnit.Name);

                            lblOriginalValue.Visible = ff.IsSensorConvertible;
                            // The placeholder uses the unit of the internal channel's
                            // SensorTrimmedVar, which matches GetUnitText's RefSource fallback.
                            lblOriginalValue.Text = MainDisplay == PrimaryDisplay.RefSource && FuncChannel != null && FuncChannel.SV != null ? FuncChannel.SV.ValueText
                                                    : string.Format("{0} {1}", new string('-', SystemSettings.SystemDisplayDigits), channelEx.RunningChannel.InternalChannel.SensorTrimmedVar.UnitName);

                            if (ff is RTDFunction)
                            {
                                RTDFunction rtdFunc = ff as RTDFunction;
                                // The ratio label is shown in super-thermometer or proportion
                                // mode. The square-root icon is shown only when
                                // IsSquareRooting2Current is set.
                                lbKRxdivRs.Visible = rtdFunc.IsSuperThermometer || rtdFunc.IsProportion;
                                pbRadical2.Visible = rtdFunc.IsSquareRooting2Current;
                            }
                            else
                            {
                                lbKRxdivRs.Visible = false;
                            }
                        }
                        else if (function is TransmitterFunction)
                        {
                            lblCjcPV.Visible = false;
                            lbKRxdivRs.Visible = false;

                            TransmitterFunction tf = function as TransmitterFunction;

                            // Transmitter channels hide the source value when their input type is
                            // Accuracy.
                            lblOriginalValue.Visible = !(tf.Transmitter.InputType == InputType.Accuracy);
                        }
                        else
                        {
                            lblCjcPV.Visible = false;
                            lblOriginalValue.Visible = false;
                            lbKRxdivRs.Visible = false;
                        }
                    }
                    else
                    {
                        lbPV.Visible = lbUnit.Visible = lblCjcPV.Visible = lblOriginalValue.Visible = lbKRxdivRs.Visible = false;
                    }
                }
                else if (FuncChannel is RunningRefTempSource)
                {
                    // Temperature-source channels show only the main value and unit; all overlays
                    // are hidden.
                    lbPV.Visible = true;
                    lbPV.Text = new string('-', SystemSettings.SystemDisplayDigits);
                    lbUnit.Visible = true;
                    lbUnit.Text = GetUnitText();

                    lblCjcPV.Visible = lblOriginalValue.Visible = lbKRxdivRs.Visible = false;
                }
            }

            // Repaints even when no channel is assigned.
            Refresh();
        }

        /// <summary>
        /// Maps Closed and Open to their action images; any other status yields null.
        /// </summary>
        private static Image GetSwitchActionImage(SwitchAction switchAC)
        {
            switch (switchAC.Status)
            {
                case SwitchStatus.Closed:
                    return ImagesManager.SwitchClosedAction ;
                case SwitchStatus.Open:
                    return ImagesManager.SwitchOpenedAction;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Infinite readings become overload markers, "-OL" and "+OL", and NaN becomes dashes. Only
        /// finite values reach TextConverter with the requested decimals.
        /// </summary>
        private static string FormatCJCText(double value,int decimals)
        {
            if (double.IsNaN(value))
            {
                return "------";
            }
            else if (double.IsNegativeInfinity(value))
            {
                return "-OL";
            }
            else if (double.IsPositiveInfinity(value))
            {
                return "+OL";
            }

            return SelreFen.Conversion.TextConverter.Format(value, decimals, true);
        }

        /// <summary>
        /// Measurement uses the channel's UnitText. RefSource uses SV's unit name, or the internal
        /// channel's sensor unit for electric channels; a non-electric channel without SV falls
        /// through to an empty string. Control, no channel and unknown modes all return an empty
        /// string.
        /// </summary>
        public string GetUnitText()
        {
            if (FuncChannel != null)
            {
                switch (MainDisplay)
                {
                    case PrimaryDisplay.Measurement:
                        return FuncChannel.UnitText;
                    case PrimaryDisplay.RefSource:
                        if (FuncChannel.SV != null) return FuncChannel.SV.UnitName;
                        else
                        {
                            if (FuncChannel is RunningRefElecChannel)
                            {
                                return (FuncChannel as RunningRefElecChannel).RunningChannel.InternalChannel.SensorTrimmedVar.UnitName;
                            }
                        }
                        break;
                    case PrimaryDisplay.Control:
                        return string.Empty;
                    default:
                        break;
                }
            }

            return string.Empty;
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer-owned components before base cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbPV = new LANTAFEN.Windows.Forms.ucNumericLabel();
            this.lbUnit = new LANTAFEN.Windows.Forms.ucLabel();
            this.lblName = new LANTAFEN.Windows.Forms.ucLabel();
            this.lblChInfo = new LANTAFEN.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // lbPV
            // 
            this.lbPV.Alignment = LANTAFEN.Windows.Forms.Alignment.BottomLeft;
            this.lbPV.Location = new System.Drawing.Point(77, 100);
            this.lbPV.Name = "lbPV";
            this.lbPV.Size = new System.Drawing.Size(376, 80);
            this.lbPV.TabIndex = 1;
            this.lbPV.Text = "00.0000";
            this.lbPV.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.WithPicture;
            // 
            // lbUnit
            // 
            this.lbUnit.Alignment = LANTAFEN.Windows.Forms.Alignment.BottomRight;
            this.lbUnit.Location = new System.Drawing.Point(271, 60);
            this.lbUnit.Name = "lbUnit";
            this.lbUnit.Size = new System.Drawing.Size(182, 40);
            this.lbUnit.TabIndex = 4;
            this.lbUnit.Text = "V";
            this.lbUnit.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.WithPicture;
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(0, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(200, 60);
            this.lblName.TabIndex = 5;
            this.lblName.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.WithPicture;
            this.lblName.Transparent = false;
            // 
            // lblChInfo
            // 
            this.lblChInfo.Alignment = LANTAFEN.Windows.Forms.Alignment.TopRight;
            this.lblChInfo.Location = new System.Drawing.Point(205, 0);
            this.lblChInfo.Name = "lblChInfo";
            this.lblChInfo.Size = new System.Drawing.Size(200, 60);
            this.lblChInfo.TabIndex = 5;
            this.lblChInfo.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.WithPicture;
            // 
            // ucRefChannel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblChInfo);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lbUnit);
            this.Controls.Add(this.lbPV);
            this.Name = "ucRefChannel";
            this.Size = new System.Drawing.Size(560, 200);
            this.ResumeLayout(false);

        }

        #endregion


        #region Field
        /// <summary>
        /// Designer-created controls, exposed as public fields so other code can reach them.
        /// </summary>
        public ucNumericLabel lbPV;
        public ucLabel lbUnit;
        public ucLabel lblName;
        public ucLabel lblChInfo;
        private IContainer components = null;
        #endregion
    }
}
