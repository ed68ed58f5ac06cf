using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Resources;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace LANTAFEN.Apps.SensorTest.UI.Result
{
    /// <summary>
    /// Results of an SPRT task: per UUT the mean reference temperature and resistance of each
    /// setpoint, the ITS-90 coefficients of the task's ranges, and, where the task measured at √2
    /// current, the self-heating at the triple point of water and the zero-power coefficients.
    /// Save writes them through SprtRunningManager.ResultSave.
    /// </summary>
    public class SprtResultViewForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucTable table;
        private readonly SensorTestManager _testManager;
        private readonly List<DUTResults> _results;
        private readonly Dictionary<string, CoefficientResult> _coefficients = new Dictionary<string, CoefficientResult>();
        private readonly Dictionary<string, double> _selfHeat = new Dictionary<string, double>();
        private readonly Dictionary<string, CoefficientResult> _zeroPowerCoefficients = new Dictionary<string, CoefficientResult>();
        private readonly TemperatureUnit sysUnit = TemperatureUnit.C;
        private bool dataSaved = false;
        Color DulBackClr = ThemesManager.Theme.TableRowDulBackClr;
        Color SingleBackClr = ThemesManager.Theme.TableRowSingleBackClr;
        Color textClr = ThemesManager.Theme.HighlightTextClr;

        public SprtResultViewForm(SensorTestManager testManager)
        {
            InitializeComponent();
            _testManager = testManager;
            _results = _testManager.GetTestReaingResults();
            sysUnit = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit;
            ComputeCoefficients();

            SuspendLayout();
            titleBar.Title = StringsManager.GetString("LANTAFEN_Apps_SensorTest_Result");
            table.AddColumn("SN", 250);
            table.AddColumn(string.Format("{0} ({1})", StringsManager.GetString("LANTAFEN_Setpoint"), sysUnit.Name), 300);
            table.AddColumn(string.Format("T ({0})", sysUnit.Name), 300);
            table.AddColumn("R (Ω)", 290);
            FillTable();

            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Tapped;
            toolBar.BottomButton.Image = ImagesManager.File_Save;
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += TopButton_Tapped;
            ResumeLayout(false);
        }

        /// <summary>
        /// ITS-90 coefficients per UUT, keyed by the UUT's Id.
        /// </summary>
        public Dictionary<string, CoefficientResult> Coefficients
        {
            get { return _coefficients; }
        }

        /// <summary>
        /// Self-heating at the triple point of water per UUT, keyed by the UUT's Id.
        /// </summary>
        public Dictionary<string, double> SelfHeat
        {
            get { return _selfHeat; }
        }

        public Dictionary<string, CoefficientResult> ZeroPowerCoefficients
        {
            get { return _zeroPowerCoefficients; }
        }

        private void ComputeCoefficients()
        {
            SprtDUTConfig config = _testManager.TaskInfo.Config.TestChannelInfoConfig as SprtDUTConfig;
            SetpointsList setpoints = _testManager.TaskInfo.Config.SetpointsInfo;
            if (config == null) return;
            List<int> rtpIndex, negIndex, posIndex;
            if (!ReferenceCalculatingForm.SeparationSprtSetpoints(config.NegCoefficientType, config.PosCoefficientType,
                setpoints, out rtpIndex, out negIndex, out posIndex)) return;

            SPRTFixedCoefficientCalculator calculator = new SPRTFixedCoefficientCalculator();
            calculator.NegCoefficient = config.NegCoefficientType;
            calculator.PosCoefficient = config.PosCoefficientType;
            foreach (DUTResults result in _results)
            {
                DUTSprtResults sprtResult = result as DUTSprtResults;
                if (sprtResult == null) continue;
                string id = sprtResult.TestChannel.Id.ToString();
                PointValue[] points = sprtResult.GetPointsValue().ToArray();
                string[] names;
                double[] values;
                List<ResidualInfo> residuals;
                if (calculator.GetCoefficients(points, negIndex, posIndex, rtpIndex, out names, out values, out residuals))
                {
                    _coefficients[id] = new CoefficientResult() { Param = values, ParamDescription = names, Residuals = residuals };
                }

                PointValue[] rootPoints = sprtResult.GetRootPointsValue().ToArray();
                // Self-heating takes the triple points read at both currents (the first one
                // only, unless zero power asks for every point).
                List<int> rootRtpIndex = rtpIndex.FindAll(i => HasValues(rootPoints, new List<int> { i }));
                if (config.EnableSelfHeat && rootRtpIndex.Count > 0)
                {
                    _selfHeat[id] = calculator.GetSelfHeatMilliKelvin(rootRtpIndex.ConvertAll(i => points[i]).ToArray(),
                        rootRtpIndex.ConvertAll(i => rootPoints[i]).ToArray());
                }
                if (!HasValues(rootPoints, rtpIndex)) continue;
                if (config.EnableZeroPower && calculator.GetZeroPowerCoefficients(points, rootPoints, negIndex, posIndex, rtpIndex,
                    out names, out values, out residuals))
                {
                    _zeroPowerCoefficients[id] = new CoefficientResult() { Param = values, ParamDescription = names, Residuals = residuals };
                }
            }
        }

        private static bool HasValues(PointValue[] points, List<int> indexes)
        {
            return indexes.TrueForAll(i => i < points.Length && !double.IsNaN(points[i].ResistanceValue));
        }

        private void FillTable()
        {
            SetpointsList setpoints = _testManager.TaskInfo.Config.SetpointsInfo;
            int row = 0;
            foreach (DUTResults result in _results)
            {
                string sn = result.TestChannel.SensorSN;
                string id = result.TestChannel.Id.ToString();
                List<PointValue> points = result.GetPointsValue();
                for (int i = 0; i < points.Count; i++)
                {
                    AddRow(row++, sn,
                        TextConverter.Format(sysUnit.ConvertFromCelsius(setpoints.GetSetpoint(i).Setpoint), 4, false),
                        TextConverter.Format(sysUnit.ConvertFromCelsius(points[i].SetTemperature), 4, false),
                        TextConverter.Format(points[i].ResistanceValue, 6, false));
                }
                if (_coefficients.ContainsKey(id))
                    row = AddCoefficientRows(row, sn, _coefficients[id], string.Empty);
                if (_selfHeat.ContainsKey(id))
                    AddRow(row++, sn, StringsManager.GetString("LANTAFEN_Apps_SensorTest_SelfHeating"), TextConverter.Format(_selfHeat[id], 6, false), string.Empty);
                if (_zeroPowerCoefficients.ContainsKey(id))
                    row = AddCoefficientRows(row, sn, _zeroPowerCoefficients[id], "0 mA ");
            }
        }

        private int AddCoefficientRows(int row, string sn, CoefficientResult result, string prefix)
        {
            for (int i = 0; i < result.Param.Length && i < result.ParamDescription.Length; i++)
            {
                AddRow(row++, sn, prefix + result.ParamDescription[i], result.Param[i].ToString("G10"), string.Empty);
            }
            return row;
        }

        private void AddRow(int row, params string[] texts)
        {
            table.AddRow(60, textClr, row % 2 == 0 ? DulBackClr : SingleBackClr, texts);
        }

        /// <summary>
        /// Leaving before a successful save asks for confirmation.
        /// </summary>
        private void TopButton_Tapped(object sender, EventArgs e)
        {
            if (dataSaved || IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_MsgAskExitRunning"),
                    StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            TestConfig config = _testManager.TaskInfo.Config;
            using (TestSaveForm f = new TestSaveForm(StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                config.TestName, config.Operator, config.Note))
            {
                if (f.ShowDialog() != DialogResult.OK) return;
                config.TestName = f.DataName;
                config.Operator = f.Operator;
                config.Note = f.DataNote;
                config.LastUpdateTime = DateTimeEx.Now.DateTime;
                if (SprtRunningManager.ResultSave(_testManager.TaskInfo, _results, _coefficients, _selfHeat, _zeroPowerCoefficients,
                    f.SaveLocal, f.SaveUDisk))
                {
                    IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_Saved"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    dataSaved = true;
                    config.IsAutoSave = false;
                }
                else
                {
                    IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SaveFailed"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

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
            this.table = new LANTAFEN.Windows.Forms.ucTable();
            this.SuspendLayout();
            this.titleBar.Image = null;
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(1160, 70);
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            this.table.ColumnHeadAlwaysVisible = true;
            this.table.Location = new System.Drawing.Point(5, 75);
            this.table.Name = "table";
            this.table.Size = new System.Drawing.Size(1150, 720);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.table);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SprtResultViewForm";
            this.ResumeLayout(false);
        }
    }
}
