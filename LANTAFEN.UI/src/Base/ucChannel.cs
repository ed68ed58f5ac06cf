namespace LANTAFEN.UI.Base
{
    using System;
    using System.Drawing;
    using LANTAFEN.Core.Module;
    using LANTAFEN.Module.Channels;
    using LANTAFEN.Resources;
    using LANTAFEN.Windows.Forms;
    using SelreFen.OS;

    /// <summary>
    /// The tile of one measuring channel: its description (chInfo) and its latest reading, the
    /// process value (lbPV, unit in lbUnit), the sensor's electrical value (lblOriginalValue) and
    /// the ratio (lbKRxdivRs), refreshed as the channel reports values.
    /// </summary>
    public class ucChannel : ucPanel
    {
        public ucChannelInfo chInfo = new ucChannelInfo();
        public ucLabel lbPV = new ucLabel();
        public ucLabel lbUnit = new ucLabel();
        public ucLabel lblOriginalValue = new ucLabel();
        public ucLabel lbKRxdivRs = new ucLabel();
        public ucLabel lblCjcPV = new ucLabel();
        public ucLabel lblScale = new ucLabel();
        public ucLabel lblDisplayInfo = new ucLabel();
        public ucLabel lbDisabled = new ucLabel();
        public ucLabel pbRadical2 = new ucLabel();
        private FunctionChannel funcChannel;
        private bool bottomBorder;

        public ucChannel()
        {
            this.BackColor = ThemesManager.Theme.WorkspaceBackClr;
            foreach (ucLabel label in new[] { chInfo, lbPV, lbUnit, lblOriginalValue, lbKRxdivRs, lblCjcPV, lblScale, lblDisplayInfo, lbDisabled, pbRadical2 })
            {
                label.ForeColor = ThemesManager.Theme.InfoTextClr;
                label.Parent = this;
            }
            lbPV.ForeColor = ThemesManager.Theme.HighlightTextClr;
            lbDisabled.Text = StringsManager.GetString("Disable");
            lbDisabled.Size = new Size(200, 40);
            pbRadical2.Image = ImagesManager.Radical2Sign;
            pbRadical2.Size = new Size(50, 30);
            pbRadical2.Visible = false;
        }

        public bool BottomBorder
        {
            get { return bottomBorder; }
            set
            {
                bottomBorder = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The channel shown; its readings refresh the values until another is set.
        /// </summary>
        public FunctionChannel FuncChannel
        {
            get { return funcChannel; }
            set
            {
                if (funcChannel == value)
                    return;
                if (funcChannel != null)
                    funcChannel.OnFunctionValueReceived -= funcChannel_OnFunctionValueReceived;
                funcChannel = value;
                if (funcChannel != null)
                    funcChannel.OnFunctionValueReceived += funcChannel_OnFunctionValueReceived;
            }
        }

        public string GetUnitText()
        {
            return funcChannel != null ? funcChannel.UnitText : string.Empty;
        }

        /// <summary>
        /// Shows the channel's name, range and whether it is enabled, and its latest values.
        /// </summary>
        public void RefreshChannelInfo()
        {
            if (funcChannel == null)
                return;
            chInfo.ChannelName = funcChannel.Name;
            chInfo.RangeText = funcChannel.InternalChannel.RangeText;
            lbDisabled.Visible = !funcChannel.Enabled;
            lbUnit.Text = GetUnitText();
            ShowValues();
        }

        private void funcChannel_OnFunctionValueReceived(FunctionChannel channel)
        {
            UIHelper.UIThread(this, ShowValues, delegate { });
        }

        private void ShowValues()
        {
            if (funcChannel == null)
                return;
            lbPV.Text = ValueText(funcChannel.PV);
            lblOriginalValue.Text = funcChannel.SV != null ? string.Format("{0} {1}", funcChannel.SV.ValueText, funcChannel.SV.UnitName) : string.Empty;
            lbKRxdivRs.Text = funcChannel.TV != null ? string.Format("Rx/Rs: {0}", funcChannel.TV.ValueText) : string.Empty;
        }

        private static string ValueText(TVar value)
        {
            return value != null ? value.ValueText : string.Empty;
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            if (bottomBorder)
            {
                using (Pen pen = new Pen(ThemesManager.Theme.LineClr, 2f))
                    e.Graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
            }
        }
    }

    /// <summary>
    /// The description line of a channel tile: name, label, measured item and function, sensor
    /// and range.
    /// </summary>
    public class ucChannelInfo : ucLabel
    {
        private string channelName, label, electricItem, measurement, sensorType, rangeText;

        public string ChannelName { get { return channelName; } set { channelName = value; ShowText(); } }
        public string Label { get { return label; } set { label = value; ShowText(); } }
        public string ElectricItem { get { return electricItem; } set { electricItem = value; ShowText(); } }
        public string Measurement { get { return measurement; } set { measurement = value; ShowText(); } }
        public string SensorType { get { return sensorType; } set { sensorType = value; ShowText(); } }
        public string RangeText { get { return rangeText; } set { rangeText = value; ShowText(); } }

        private void ShowText()
        {
            Text = string.Join("  ", Array.FindAll(new[] { channelName, label, electricItem, measurement, sensorType, rangeText }, x => !string.IsNullOrEmpty(x)));
        }
    }
}
