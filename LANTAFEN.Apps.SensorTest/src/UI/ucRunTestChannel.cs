/*
 * Paints one test channel as a WinForms control: a bordered box showing sensor name, serial number
 * and live value for one function channel, or for two side by side, with the channel index text
 * below the box. The caller sets Cha, Chb, Category, the in-use flags and BindingObject, then
 * calls RegisterEvents(true). From then on each value event formats the channel's offset value
 * into a cached string and invalidates the control. OnPaint reads only those cached strings and
 * the properties, draws into an off-screen bitmap and copies it to the screen. GetSensorInfo
 * builds the name and serial text, first from the channel's electrical function and then from any
 * matching task configuration entries.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LANTAFEN.Windows.Forms;
using SelreFen.OS;
using LANTAFEN.Module.Channels;
using SelreFen.Conversion;
using LANTAFEN.Module;
using LANTAFEN.Module.Electric;
using LANTAFEN.Apps.SensorTest.ConfigNew;

namespace LANTAFEN.Apps.SensorTest.UI
{
    /// <summary>
    /// Only the Transmitter, Voltage and ROTemp categories draw anything inside the border; any
    /// other category shows just the border and the index text.
    /// </summary>
    public class ucRunTestChannel : ucUserControl
    {
        #region UI
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Colour used for the sensor name and serial number lines, while values are drawn in
        /// ForeColor.
        /// </summary>
        System.Drawing.Color FunctionTextClr = System.Drawing.Color.FromArgb(234, 112, 13);
        ModuleCategory _category = ModuleCategory.ROTemp;
        FunctionChannel _cha = null;
        FunctionChannel _chb = null;
        /// <summary>
        /// Cached value text for channel A, written only by Cha_OnFunctionValueReceived and read by
        /// OnPaint; while it is empty the value is painted as a formatted NaN.
        /// </summary>
        string chaPVText = string.Empty;
        string chbPVText = string.Empty;
        string _channelIndex = "01";

        /// <summary>
        /// When false, OnPaint skips all channel content and draws only the border and
        /// ChannelIndex.
        /// </summary>
        bool _isInUsed = false;
        bool _isInUsedA = false;
        bool _isInUsedB = false;
        int _runSetpointIndex = -1;

        public ucRunTestChannel()
        {
            InitializeComponent();
            // Set after InitializeComponent, so this bold 16 pt font is the one every OnPaint text
            // call uses.
            Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
        }
        /// <summary>
        /// Pass true after Cha and Chb are assigned, and false before they are replaced or the
        /// control goes away; assigning a new channel does not move an existing subscription.
        /// </summary>
        public void RegisterEvents(bool value)
        {
            if (value)
            {
                if (Cha != null)
                {
                    // Removing before adding means repeated calls with true leave exactly one
                    // handler attached, not one per call.
                    Cha.OnFunctionValueReceived -= new OnFunctionValueReceivedEventHandler(Cha_OnFunctionValueReceived);
                    Cha.OnFunctionValueReceived += new OnFunctionValueReceivedEventHandler(Cha_OnFunctionValueReceived);
                }
                if (Chb != null)
                {
                    Chb.OnFunctionValueReceived -= new OnFunctionValueReceivedEventHandler(Chb_OnFunctionValueReceived);
                    Chb.OnFunctionValueReceived += new OnFunctionValueReceivedEventHandler(Chb_OnFunctionValueReceived);
                }
            }
            else
            {
                if (Cha != null)
                {
                    Cha.OnFunctionValueReceived -= new OnFunctionValueReceivedEventHandler(Cha_OnFunctionValueReceived);
                }
                if (Chb != null)
                {
                    Chb.OnFunctionValueReceived -= new OnFunctionValueReceivedEventHandler(Chb_OnFunctionValueReceived);
                }
            }
        }
        /// <summary>
        /// The first delegate, run through UIHelper.UIThread, caches B's formatted PVOffset and
        /// repaints; the second delegate detaches this handler from the channel that raised the
        /// event.
        /// </summary>
        void Chb_OnFunctionValueReceived(FunctionChannel funCh)
        {
            UIHelper.UIThread(this, delegate
            {
                // PVOffset is formatted, not a raw reading, and it is turned into text here so
                // that OnPaint never formats values itself.
                chbPVText = GetPVText(funCh.PVOffset);
                this.Invalidate();
            }, delegate
            {
                funCh.OnFunctionValueReceived -= new OnFunctionValueReceivedEventHandler(Chb_OnFunctionValueReceived);
            });
        }
        /// <summary>
        /// Same pattern as the B handler, feeding chaPVText instead.
        /// </summary>
        void Cha_OnFunctionValueReceived(FunctionChannel funCh)
        {
            UIHelper.UIThread(this, delegate
            {
                chaPVText = GetPVText(funCh.PVOffset);
                this.Invalidate();
            }, delegate
            {
                funCh.OnFunctionValueReceived -= new OnFunctionValueReceivedEventHandler(Cha_OnFunctionValueReceived);
            });
        }
        /// <summary>
        /// Fixed layout: A/B headers at y 0–25, border from y 25 to 185, name at 30, serial number
        /// at 66, value at 105, and the index text from 185 to the bottom. With the default 220×220
        /// size the border spans x 3–217 and the index strip is 35 pixels high.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Drawing into a bitmap of the control's size and copying it in one DrawImage call
            // avoids showing partly drawn frames; a zero Width or Height makes the Bitmap
            // constructor throw.
            Bitmap tempImage = new Bitmap(Width, Height);
            Graphics tempG = Graphics.FromImage(tempImage);
            tempG.Clear(BackColor);
            // Fixed 160-pixel height, so the bottom is always at y 185 whatever the control
            // height.
            Rectangle borderRect = new Rectangle(3, 25, Width - 6, 160);
            Pen pen = new Pen(BorderColor, 2);
            tempG.DrawRectangle(pen, borderRect);

            if (IsInUsed)
            {
                #region 
                switch (Category)
                {
                    // Transmitter and Voltage use a single full-width layout from Cha; unlike
                    // ROTemp this branch does not check Enabled or IsInUsedA.
                    case ModuleCategory.Transmitter:
                    case ModuleCategory.Voltage:
                        if (Cha != null)
                        {
                            #region
                            string sensorNameText;
                            string sensorSNText;
                            GetSensorInfo(Cha, out sensorNameText, out sensorSNText);
                            GraphicsHelper.DrawString(tempG, sensorNameText, Font, FunctionTextClr, new Rectangle(5, 30, Width - 10, 36), Alignment.TopCenter, true);
                            GraphicsHelper.DrawString(tempG, sensorSNText, Font, FunctionTextClr, new Rectangle(5, 66, Width - 10, 36), Alignment.TopCenter, true);
                            // With no reading yet, TextConverter.Format(double.NaN, 5, 3) supplies
                            // the placeholder, and the channel's unit is appended after a space.
                            string valText = string.Format("{0} {1}", string.IsNullOrEmpty(chaPVText) ? TextConverter.Format(double.NaN, 5, 3) : chaPVText, Cha.UnitText);
                            GraphicsHelper.DrawString(tempG, valText, Font, ForeColor, new Rectangle(5, 105, Width - 10, 80), Alignment.TopCenter, true);
                            #endregion
                            break;
                        }
                        else
                            break;
                    // ROTemp has three layouts: a split A/B view when Chb exists and is enabled, a
                    // full-width A view when only Cha is enabled, and otherwise just the dashed
                    // divider.
                    case ModuleCategory.ROTemp:
                        if (Chb != null && Chb.ChannelSettings.FunctionChannelConfig.Enabled)
                        {
                            #region
                            Pen dashPen = new Pen(BorderColor, 2);
                            dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                            // Divider at the horizontal middle, running from the border top to its
                            // bottom (25 to 185); with Width 220 it sits at x 110.
                            tempG.DrawLine(dashPen, Width / 2, 25, Width / 2, 185);
                            dashPen.Dispose();
                            // The A and B headers sit in the 25-pixel strip above the border,
                            // which is why the border starts at y 25.
                            Rectangle titleARect = new Rectangle(5, 0, Width / 2, 25);
                            Rectangle titleBRect = new Rectangle(Width / 2, 0, Width / 2, 25);

                            GraphicsHelper.DrawString(tempG, "A", Font, ForeColor, titleARect, Alignment.TopCenter, true);
                            GraphicsHelper.DrawString(tempG, "B", Font, ForeColor, titleBRect, Alignment.TopCenter, true);

                            // The left half stays empty unless Cha exists, is enabled and
                            // IsInUsedA is set.
                            if (Cha != null && Cha.ChannelSettings.FunctionChannelConfig.Enabled && IsInUsedA)
                            {
                                string sensorNameText;
                                string sensorSNText;
                                GetSensorInfo(Cha, out sensorNameText, out sensorSNText);

                                // Left column: x from 5 with width Width/2 − 5, so 105 pixels at
                                // the default width.
                                Rectangle nameARect = new Rectangle(5, 30, Width / 2 - 5, 36);
                                GraphicsHelper.DrawString(tempG, sensorNameText, Font, FunctionTextClr, nameARect, Alignment.TopCenter, true);
                                Rectangle snARect = new Rectangle(5, 66, Width / 2 - 5, 36);
                                GraphicsHelper.DrawString(tempG, sensorSNText, Font, FunctionTextClr, snARect, Alignment.TopCenter, true);
                                string valText = string.Format("{0} {1}", string.IsNullOrEmpty(chaPVText) ? TextConverter.Format(double.NaN, 5, 3) : chaPVText, Cha.UnitText);

                                Rectangle valARect = new Rectangle(5, 105, Width / 2 - 5, 80);
                                GraphicsHelper.DrawString(tempG, valText, Font, ForeColor, valARect, Alignment.TopCenter, true);
                            }

                            // Chb's existence and Enabled flag were checked by the outer
                            // condition, so only IsInUsedB gates the right half.
                            if (IsInUsedB)
                            {
                                string nameText;
                                string snText;
                                GetSensorInfo(Chb, out nameText, out snText);

                                // The right column starts at Width/2 (110 at the default width)
                                // and is also Width/2 − 5 wide.
                                Rectangle nameBRect = new Rectangle(Width / 2, 30, Width / 2 - 5, 36);
                                GraphicsHelper.DrawString(tempG, nameText, Font, FunctionTextClr, nameBRect, Alignment.TopCenter, true);
                                Rectangle snBRect = new Rectangle(Width / 2, 66, Width / 2 - 5, 36);
                                GraphicsHelper.DrawString(tempG, snText, Font, FunctionTextClr, snBRect, Alignment.TopCenter, true);

                                string valText = string.Format("{0} {1}", string.IsNullOrEmpty(chbPVText) ? TextConverter.Format(double.NaN, 5, 3) : chbPVText, Chb.UnitText);
                                Rectangle valBRect = new Rectangle(Width / 2, 105, Width / 2 - 5, 80);
                                GraphicsHelper.DrawString(tempG, valText, Font, ForeColor, valBRect, Alignment.TopCenter, true);
                            }
                            #endregion
                        }
                        else
                        {
                            if (Cha != null && Cha.ChannelSettings.FunctionChannelConfig.Enabled)
                            {
                                #region
                                string sensorNameText;
                                string sensorSNText;
                                GetSensorInfo(Cha, out sensorNameText, out sensorSNText);
                                GraphicsHelper.DrawString(tempG, sensorNameText, Font, FunctionTextClr, new Rectangle(5, 30, Width - 10, 36), Alignment.TopCenter, true);
                                GraphicsHelper.DrawString(tempG, sensorSNText, Font, FunctionTextClr, new Rectangle(5, 66, Width - 10, 36), Alignment.TopCenter, true);
                                string valText = string.Format("{0} {1}", string.IsNullOrEmpty(chaPVText) ? TextConverter.Format(double.NaN, 5, 3) : chaPVText, Cha.UnitText);

                                GraphicsHelper.DrawString(tempG, valText, Font, ForeColor, new Rectangle(5, 105, Width - 10, 80), Alignment.TopCenter, true);
                                #endregion
                            }
                            else
                            {
                                #region
                                // Neither channel is enabled: only the divider is drawn, with no
                                // A/B headers.
                                Pen dashPen = new Pen(BorderColor, 2);
                                dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                                tempG.DrawLine(dashPen, Width / 2, 25, Width / 2, 185);
                                dashPen.Dispose();
                                #endregion
                            }
                        }
                        break;
                }
                #endregion
            }

            // The index text fills whatever lies below the border, so the control must be taller
            // than 185 pixels for it to show.
            Rectangle chIndexRect =
                new Rectangle(5, borderRect.Bottom, Width - 10, Height - borderRect.Bottom);
            GraphicsHelper.DrawString(tempG, ChannelIndex, Font, ForeColor, chIndexRect, Alignment.TopCenter, true);

            // The pen, off-screen Graphics and bitmap are created on every paint and released here
            // once the bitmap has been copied.
            pen.Dispose();
            e.Graphics.DrawImage(tempImage, 0, 0);
            tempG.Dispose();
            tempImage.Dispose();
        }

        /// <summary>
        /// Later sources override earlier ones: function config, then the task's GetChannelInfo
        /// entry for the internal channel index, then a RefChannels entry with the same index,
        /// then, for REF2 with still no serial, the standard resistor info.
        /// </summary>
        private void GetSensorInfo(FunctionChannel ch, out string name, out string sn)
        {
            name = GetSensorName(ch);
            sn = GetSensorSN(ch);

            // The overrides apply only when BindingObject is a TaskInfo; with a null channel both
            // outputs stay empty.
            if (BindingObject != null && ch != null)
            {
                TaskInfo ti = BindingObject as TaskInfo;
                if (ti != null)
                {
                    TestChannelInfo tci = ti.Config.TestChannelInfoConfig.GetChannelInfo(ch.InternalChannel.InternalChannelIndex);
                    if (tci != null)
                    {
                        name = tci.SensorName;
                        sn = tci.SensorSN;
                    }
                    // The first RefChannels entry whose ChannelIndex matches wins, replacing any
                    // value set by GetChannelInfo.
                    TestChannelInfo[] chs = ti.Config.TestChannelInfoConfig.RefChannels.ToArray();
                    foreach (TestChannelInfo item in chs)
                    {
                        if (item.ChannelIndex == ch.InternalChannel.InternalChannelIndex)
                        {
                            name = item.SensorName;
                            sn = item.SensorSN;
                            break;
                        }
                    }
                    // Name.Equals is an ordinal, case-sensitive match, and this runs only if every
                    // earlier step left the serial empty.
                    if (string.IsNullOrEmpty(sn) && ch.Name.Equals("REF2"))
                    {
                        if (ti.Config.TestChannelInfoConfig is RtdDUTConfig)
                        {
                            RtdDUTConfig config = ti.Config.TestChannelInfoConfig as RtdDUTConfig;
                            // The resistor name and serial are used only when the RtdDUTConfig has
                            // WithTolerance set and its StandardResEConfig carries ResInfo.
                            if (config.WithTolerance)
                            {
                                if (config.StandardResEConfig != null && config.StandardResEConfig.ResInfo != null)
                                {
                                    name = config.StandardResEConfig.ResInfo.Name;
                                    sn = config.StandardResEConfig.ResInfo.SN;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Chooses the configuration object by ElectricalFuncType and reads its name field;
        /// voltage, current, monitor voltage, frequency and any unlisted type return an empty
        /// string, as do a null channel or function.
        /// </summary>
        static string GetSensorName(FunctionChannel ch)
        {
            if (ch != null && ch.InternalChannel.Function != null)
            {
                switch (ch.InternalChannel.Function.ElectricalFuncType)
                {
                    case ElectricalFunctionType.TransmitterCurrent:
                    case ElectricalFunctionType.TransmitterVoltage:
                        return (ch.InternalChannel.Function as LANTAFEN.Module.Electric.Functions.TransmitterFunction).TransmitterConfig.TransducerName;
                    case ElectricalFunctionType.RTD2:
                    case ElectricalFunctionType.RTD3:
                    case ElectricalFunctionType.RTD4:
                    case ElectricalFunctionType.Thermocouple:
                    case ElectricalFunctionType.RTDEmulation:
                    case ElectricalFunctionType.ThermocoupleEmulation:
                        // RTD, thermocouple and their emulation types all read from the
                        // TemperatureFunction's TemperatureConfig.
                        return (ch.InternalChannel.Function as LANTAFEN.Module.Electric.Functions.TemperatureFunction).TemperatureConfig.SensorName;
                    case ElectricalFunctionType.StandardResistance:
                        // Without ResInfo, control falls through to the break and the method
                        // returns an empty string.
                        if ((ch.InternalChannel.Function as LANTAFEN.Module.Electric.Functions.StandardResistanceFunction).SResConfig.ResInfo != null)
                            return (ch.InternalChannel.Function as LANTAFEN.Module.Electric.Functions.StandardResistanceFunction).SResConfig.ResInfo.Name;
                        break;
                    case ElectricalFunctionType.Voltage:
                    case ElectricalFunctionType.Current:
                    case ElectricalFunctionType.MonitorVoltage:
                    case ElectricalFunctionType.Frequency:
                        break;
                    default:
                        break;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Mirrors GetSensorName case for case, reading the serial number field of the same
        /// configuration objects.
        /// </summary>
        static string GetSensorSN(FunctionChannel ch)
        {

            if (ch != null && ch.InternalChannel.Function != null)
            {
                switch (ch.InternalChannel.Function.ElectricalFuncType)
                {
                    case ElectricalFunctionType.TransmitterCurrent:
                    case ElectricalFunctionType.TransmitterVoltage:
                        return (ch.InternalChannel.Function as LANTAFEN.Module.Electric.Functions.TransmitterFunction).TransmitterConfig.TransducerSN;
                    case ElectricalFunctionType.RTD2:
                    case ElectricalFunctionType.RTD3:
                    case ElectricalFunctionType.RTD4:
                    case ElectricalFunctionType.Thermocouple:
                    case ElectricalFunctionType.RTDEmulation:
                    case ElectricalFunctionType.ThermocoupleEmulation:
                        return (ch.InternalChannel.Function as LANTAFEN.Module.Electric.Functions.TemperatureFunction).TemperatureConfig.SensorSN;
                    case ElectricalFunctionType.StandardResistance:
                        if((ch.InternalChannel.Function as LANTAFEN.Module.Electric.Functions.StandardResistanceFunction).SResConfig.ResInfo!=null)
                        {
                            return (ch.InternalChannel.Function as LANTAFEN.Module.Electric.Functions.StandardResistanceFunction).SResConfig.ResInfo.SN;
                        }
                        
                        break;
                    case ElectricalFunctionType.Voltage:
                    case ElectricalFunctionType.Current:
                    case ElectricalFunctionType.MonitorVoltage:
                    case ElectricalFunctionType.Frequency:
                        break;
                    default:
                        break;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Examples: negative infinity gives "-OL" and positive infinity "+OL"; when
        /// TextConverter.Integerbits of the value truncated to long exceeds 9 it gives "OVER
        /// DIGITS"; otherwise the value is formatted with TextConverter.Format(pv, 2, true).
        /// </summary>
        private static string GetPVText(double pv)
        {
            if (double.IsNegativeInfinity(pv))
            {
                return "-OL";
            }
            else if (double.IsPositiveInfinity(pv))
            {
                return "+OL";
            }
            else if (TextConverter.Integerbits((long)pv) > 9)
                return "OVER DIGITS";
            else
            {
                return TextConverter.Format(pv, 2, true);
            }
        }
        #endregion


        #region properties
        /// <summary>
        /// Setting it neither rewires events nor repaints; call RegisterEvents and Invalidate
        /// afterwards.
        /// </summary>
        public FunctionChannel Cha
        {
            get { return _cha; }
            set { _cha = value; }
        }
        /// <summary>
        /// Returning false stops the WinForms designer from writing Cha into generated code; the
        /// other ShouldSerialize methods do the same for their properties.
        /// </summary>
        private bool ShouldSerializeCha()
        {
            return false;
        }
        public FunctionChannel Chb
        {
            get { return _chb; }
            set { _chb = value; }
        }
        private bool ShouldSerializeChb()
        {
            return false;
        }

        /// <summary>
        /// Picks the OnPaint layout branch; the setter does not trigger a repaint.
        /// </summary>
        public LANTAFEN.Module.Electric.ModuleCategory Category
        {
            get { return _category; }
            set { _category = value; }
        }
        private bool ShouldSerializeCategory()
        {
            return false;
        }

        /// <summary>
        /// Expected to be a TaskInfo for GetSensorInfo's overrides; any other type is stored but
        /// ignored there.
        /// </summary>
        private object bindingObject;

        public object BindingObject
        {
            get { return bindingObject; }
            set { bindingObject = value; }
        }
        private bool ShouldSerializeBindingObject()
        {
            return false;
        }
        /// <summary>
        /// Drawn centred below the border; changing it takes effect on the next paint.
        /// </summary>
        public string ChannelIndex
        {
            get { return _channelIndex; }
            set { _channelIndex = value; }
        }

        public bool IsInUsed
        {
            get { return _isInUsed; }
            set { _isInUsed = value; }
        }

        /// <summary>
        /// Read only in the ROTemp split layout, where it gates the left half.
        /// </summary>
        public bool IsInUsedA
        {
            get { return _isInUsedA; }
            set { _isInUsedA = value; }
        }

        /// <summary>
        /// Read only in the ROTemp split layout, where it alone gates the right half.
        /// </summary>
        public bool IsInUsedB
        {
            get { return _isInUsedB; }
            set { _isInUsedB = value; }
        }
        private bool ShouldSerializeIsInUsed()
        {
            return false;
        }
        public int RunSetpointIndex
        {
            get { return _runSetpointIndex; }
            set { _runSetpointIndex = value; }
        }
        private bool ShouldSerializeRunSetpointIndex()
        {
            return false;
        }
        #endregion
        #region components
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components container if there is one, then lets the base
            // control release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucRunTestChannel
            // 
            this.Name = "ucRunTestChannel";
            this.Size = new System.Drawing.Size(220, 220);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
