/*
 * Lets the user choose which setpoints feed a reference-coefficient calculation, on an ITS-90
 * (SPRT) tab and a CVD tab. A constructor picks the negative and positive SPRT coefficient items
 * and copies their types into the form's own SPRTCoefficientCalculator. It then splits the
 * SetpointsList indexes into near-zero, negative and positive groups twice per tab, once as
 * candidate lists and once as selection lists. Tapping a list item opens a check-list dialog whose
 * result replaces that selection, and the item tails are redrawn from the selections. The bottom
 * toolbar button checks minimum point counts and sets DialogResult to OK. SelectedCalculator and
 * the Points properties all answer for whichever tab is selected.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.Enum;
using SelreFen.Conversion;
using LANTAFEN.Resources;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public partial class ReferenceCalculatingForm : ucForm
    {
        /// <summary>
        /// Tab position doubles as the calculator choice: 0 is the SPRT page and 1 the CVD page,
        /// the order in which the pages are added to the tab control.
        /// </summary>
        public int SelectedCalculatorIndex
        {
            get { return tabControl.SelectedIndex; }
            set
            {
                tabControl.SelectedIndex = value;
            }
        }

        /// <summary>
        /// 현재 선택된 Calculator
        /// </summary>
        public PRTCoefficientCalculator SelectedCalculator
        {
            // Any index other than 0 or 1 yields null, so callers must handle a missing
            // calculator.
            get
            {
                switch (SelectedCalculatorIndex)
                {
                    case 0:
                        return SPRTCalculator;
                    case 1:
                        return CVDCalculator;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Returns the instance created with the form. The constructors and liTestRange_Tapped
        /// write the chosen coefficient types into it, while the calculator passed to a constructor
        /// is only read.
        /// </summary>
        public SPRTCoefficientCalculator SPRTCalculator
        {
            get { return _sprtCalculator; }
        }

        /// <summary>
        /// Created with the form and handed out as is; nothing in this form changes it.
        /// </summary>
        public CVDCoefficientCalculator CVDCalculator
        {
            get { return _cvdCalculator; }
        }

        /// <summary>
        /// Opens on the first page, the SPRT tab.
        /// </summary>
        public ReferenceCalculatingForm(SetpointsList setpoints, PRTCoefficientCalculator calculator)
            :this(setpoints,calculator,0)
        {
        }

        /// <summary>
        /// Builds the form with both tabs present and opens it on the page at pageSelectedIndex.
        /// </summary>
        public ReferenceCalculatingForm(SetpointsList setpoints, PRTCoefficientCalculator calculator, int pageSelectedIndex)
        {
            // Runs first because every later step writes to designer-created controls.
            InitializeComponent();

            _setpoints = setpoints;


            // 리스트 불러오기
             List<SPRTCalItemInfo> itemsForNeg = SPRTCalItemInfo.GetItems(false, _setpoints.RangeLow, _setpoints.RangeHigh);
             List<SPRTCalItemInfo> itemsForPos = SPRTCalItemInfo.GetItems(true, _setpoints.RangeLow, _setpoints.RangeHigh);

            // Coefficient 설정
            if (calculator == null)
            {
                // With no calculator, the first item offered for the setpoint range is used; an
                // empty list falls back to a4b4 for negatives and a7b7c7 for positives.
                negCalItem = itemsForNeg.Count > 0 ? itemsForNeg[0] : SPRTCalItemInfo.a4b4;
                posCalItem = itemsForPos.Count > 0 ? itemsForPos[0] : SPRTCalItemInfo.a7b7c7;
            }
            else if (calculator is SPRTCoefficientCalculator)
            {
                // An existing SPRT calculator keeps its coefficient types when they are still
                // offered for the range; otherwise the same fallback as above applies.
                negCalItem = itemsForNeg.Find(x => x.CoefficientType == (calculator as SPRTCoefficientCalculator).NegCoefficient)
                    ?? (itemsForNeg.Count > 0 ? itemsForNeg[0] : SPRTCalItemInfo.a4b4);
                posCalItem = itemsForPos.Find(x => x.CoefficientType == (calculator as SPRTCoefficientCalculator).PosCoefficient)
                    ?? (itemsForPos.Count > 0 ? itemsForPos[0] : SPRTCalItemInfo.a7b7c7);
            }
            else if (calculator is CVDCoefficientCalculator)
            {
                // A CVD calculator carries no SPRT types, so the SPRT tab starts from the first
                // offered items. A calculator of any other type matches no branch and leaves the
                // field initializers, a4b4 and a7b7c7, in place.
                negCalItem = itemsForNeg.Count > 0 ? itemsForNeg[0] : SPRTCalItemInfo.a4b4;
                posCalItem = itemsForPos.Count > 0 ? itemsForPos[0] : SPRTCalItemInfo.a7b7c7;
            }

            // Layout is held until the list texts and the page are set, and it is resumed at the
            // end without forcing a layout pass.
            SuspendLayout();

            // 초기값 설정
            liTestRange.HeadText = StringsManager.GetString("LANTAFEN_Sensor_SPRT_HRType");
            liTestRange.HeadSecondRowText = StringsManager.GetString("LANTAFEN_Sensor_SPRT_LRType");
            // The main tail shows the calibration range of the negative item, and the additional
            // tail shows that of the positive item.
            liTestRange.TailText = negCalItem.CalibrationRangeText;
            liTestRange.TailAdditionalText = posCalItem.CalibrationRangeText;

            // The chosen types go into the form's own calculator, not into the one passed in.
            SPRTCalculator.NegCoefficient = negCalItem.CoefficientType;
            SPRTCalculator.PosCoefficient = posCalItem.CoefficientType;

            // The first call fills the candidate lists that the check-list dialogs offer. The
            // second fills the selections from the same grouping, so every candidate starts out
            // selected. The candidate lists are filled here and again when the range types change.
            SeparationSprtSetpoints(negCalItem.CoefficientType,
                posCalItem.CoefficientType, _setpoints, out pointsSprtRtpsIndex,
                out pointsSprtNegIndex, out pointsSprtPosIndex);


            // The two calls yield two separate list instances, so editing a selection never alters
            // the candidates. When no setpoint lies near zero, all six SPRT lists come back empty.
            SeparationSprtSetpoints(negCalItem.CoefficientType,
                posCalItem.CoefficientType, _setpoints, out selectedPointSprtRtpsIndex,
                out selectedPointSprtNegIndex, out selectedPointSprtPosIndex);

            // CVD grouping uses only a window around zero and no coefficient types; again the
            // first call fills the candidates and the second the selections.
            SeparationCVDSetpoints(_setpoints, out pointsCVDR0Index, out pointsCVDNegIndex, out pointsCVDPosIndex);
            SeparationCVDSetpoints(_setpoints, out selectedPointsCVDR0Index, out selectedPointsCVDNegIndex,
                out selectedPointsCVDPosIndex);


            // The button's own dialog result is cleared so that BottomButton_Tapped alone decides,
            // setting OK only after the point counts pass.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new System.EventHandler(BottomButton_Tapped);

            // Set while layout is suspended; the designer selects page 0 by default.
            tabControl.SelectedIndex = pageSelectedIndex;

            ResumeLayout(false);
        }

        /// <summary>
        /// Same setup as the page-index constructor, except that the start page stays the
        /// designer's first page and the CVD page is dropped for SPRT sensors.
        /// </summary>
        public ReferenceCalculatingForm(SetpointsList setpoints, PRTCoefficientCalculator calculator, TestSensorType sensorType)
        {
            InitializeComponent();

            _setpoints = setpoints;


            // 리스트 불러오기
            List<SPRTCalItemInfo> itemsForNeg = SPRTCalItemInfo.GetItems(false, _setpoints.RangeLow, _setpoints.RangeHigh);
            List<SPRTCalItemInfo> itemsForPos = SPRTCalItemInfo.GetItems(true, _setpoints.RangeLow, _setpoints.RangeHigh);

            // Coefficient 설정
            if (calculator == null)
            {
                negCalItem = itemsForNeg.Count > 0 ? itemsForNeg[0] : SPRTCalItemInfo.a4b4;
                posCalItem = itemsForPos.Count > 0 ? itemsForPos[0] : SPRTCalItemInfo.a7b7c7;
            }
            else if (calculator is SPRTCoefficientCalculator)
            {
                // Same selection rules as in the other constructor.
                negCalItem = itemsForNeg.Find(x => x.CoefficientType == (calculator as SPRTCoefficientCalculator).NegCoefficient)
                    ?? (itemsForNeg.Count > 0 ? itemsForNeg[0] : SPRTCalItemInfo.a4b4);
                posCalItem = itemsForPos.Find(x => x.CoefficientType == (calculator as SPRTCoefficientCalculator).PosCoefficient)
                    ?? (itemsForPos.Count > 0 ? itemsForPos[0] : SPRTCalItemInfo.a7b7c7);
            }
            else if (calculator is CVDCoefficientCalculator)
            {
                negCalItem = itemsForNeg.Count > 0 ? itemsForNeg[0] : SPRTCalItemInfo.a4b4;
                posCalItem = itemsForPos.Count > 0 ? itemsForPos[0] : SPRTCalItemInfo.a7b7c7;
            }

            SuspendLayout();

            // 초기값 설정
            liTestRange.HeadText = StringsManager.GetString("LANTAFEN_Sensor_SPRT_HRType");
            liTestRange.HeadSecondRowText = StringsManager.GetString("LANTAFEN_Sensor_SPRT_LRType");
            liTestRange.TailText = negCalItem.CalibrationRangeText;
            liTestRange.TailAdditionalText = posCalItem.CalibrationRangeText;

            SPRTCalculator.NegCoefficient = negCalItem.CoefficientType;
            SPRTCalculator.PosCoefficient = posCalItem.CoefficientType;

            // Candidate and selection lists are grouped exactly as in the other constructor.
            SeparationSprtSetpoints(negCalItem.CoefficientType,
                posCalItem.CoefficientType, _setpoints, out pointsSprtRtpsIndex,
                out pointsSprtNegIndex, out pointsSprtPosIndex);


            SeparationSprtSetpoints(negCalItem.CoefficientType,
                posCalItem.CoefficientType, _setpoints, out selectedPointSprtRtpsIndex,
                out selectedPointSprtNegIndex, out selectedPointSprtPosIndex);

            SeparationCVDSetpoints(_setpoints, out pointsCVDR0Index, out pointsCVDNegIndex, out pointsCVDPosIndex);
            SeparationCVDSetpoints(_setpoints, out selectedPointsCVDR0Index, out selectedPointsCVDNegIndex,
                out selectedPointsCVDPosIndex);


            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new System.EventHandler(BottomButton_Tapped);

            // For an SPRT sensor the CVD page is hidden and detached from the tab control, leaving
            // the SPRT page as the only tab.
            if (sensorType == TestSensorType.SPRT)
            {
                tpCVD.Visible = false;
                tpCVD.Parent = null;
            }

            ResumeLayout(false);
        }

        /// <summary>
        /// Validates the selection on the visible tab and leaves the form open with a warning when
        /// a group has too few points.
        /// </summary>
        void BottomButton_Tapped(object sender, System.EventArgs e)
        {
            if (tabControl.SelectedIndex == 0)
            {
                // The SPRT tab needs at least one point near zero.
                if (selectedPointSprtRtpsIndex.Count < 1)
                {
                    IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgFewPointsIndexing"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                }
                else
                {
                    // The negative minimum is 2 for a4b4 and a5b5; any other negative type needs
                    // none.
                    int minValue = 0;
                    switch (negCalItem.CoefficientType)
                    {
                        case SPRTCoefficientType.a4b4:
                            {
                                minValue = 2;
                            }
                            break;
                        case SPRTCoefficientType.a5b5:
                            {
                                minValue = 2;
                            }
                            break;
                    }
                    if (selectedPointSprtNegIndex.Count < minValue)
                    {
                        IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgFewPointsIndexing"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        // Positive minimum by type: a6b6c6d needs 4, a7b7c7 needs 3, a8b8 and a9b9
                        // need 2, a10 and a11 need 1, and others need 0. For example, a7b7c7 with
                        // two positive points selected gives 2 < 3, so the warning is shown.
                        int countPositive = 0;
                        switch (posCalItem.CoefficientType)
                        {
                            case SPRTCoefficientType.a6b6c6d:
                                {
                                    countPositive = 4;
                                }
                                break;
                            case SPRTCoefficientType.a7b7c7:
                                {
                                    countPositive = 3;
                                }
                                break;
                            case SPRTCoefficientType.a8b8:
                            case SPRTCoefficientType.a9b9:
                                {
                                    countPositive = 2;
                                }
                                break;
                            case SPRTCoefficientType.a10:
                            case SPRTCoefficientType.a11:
                                {
                                    countPositive = 1;
                                }
                                break;
                        }

                        if (selectedPointSprtPosIndex.Count < countPositive)
                        {
                            IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgFewPointsIndexing"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else
                        {
                            this.DialogResult = DialogResult.OK;
                        }
                    }
                }
            }
            else
            {
                // Every tab other than 0 is checked as CVD: it needs at least one point near zero
                // and two positive points, and negatives are not counted.
                if (selectedPointsCVDR0Index.Count < 1 || selectedPointsCVDPosIndex.Count < 2)
                {
                    IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgFewPointsIndexing"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Defaults used until a constructor picks items; they also remain when the passed
        /// calculator is not null, not SPRT and not CVD.
        /// </summary>
        private SPRTCalItemInfo posCalItem = SPRTCalItemInfo.a7b7c7;
        private SPRTCalItemInfo negCalItem = SPRTCalItemInfo.a4b4;
        /// <summary>
        /// Source of every index held in the point lists; each index is passed to GetSetpoint on
        /// it.
        /// </summary>
        private SetpointsList _setpoints;
        /// <summary>
        /// Per-form calculators exposed through SPRTCalculator and CVDCalculator.
        /// </summary>
        private SPRTCoefficientCalculator _sprtCalculator = new SPRTCoefficientCalculator();
        private CVDCoefficientCalculator _cvdCalculator = new CVDCoefficientCalculator();

        /// <summary>
        /// Lets the user change both SPRT coefficient items at once in a dialog seeded with the
        /// range and the current types; a cancelled dialog changes nothing.
        /// </summary>
        private void liTestRange_Tapped(object sender, System.EventArgs e)
        {
            using (var dlg = new SprtFixedPointSelectForm(_setpoints.RangeLow, _setpoints.RangeHigh, negCalItem.CoefficientType, posCalItem.CoefficientType))
            {
                dlg.Title = StringsManager.GetString("LANTAFEN_Sensor_SPRT");
                dlg.SelectedPositiveInfo = posCalItem;
                dlg.SelectedNegativeInfo = negCalItem;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    posCalItem = dlg.SelectedPositiveInfo;
                    negCalItem = dlg.SelectedNegativeInfo;

                    liTestRange.TailText = negCalItem.CalibrationRangeText;
                    liTestRange.TailAdditionalText = posCalItem.CalibrationRangeText;

                    SPRTCalculator.NegCoefficient = negCalItem.CoefficientType;
                    SPRTCalculator.PosCoefficient = posCalItem.CoefficientType;

                    // The candidates and the selections are regrouped for the new coefficient
                    // types, and any manual picks are lost.
                    List<int> rtps, negs, poss;
                    // The readonly candidate fields cannot take out arguments outside a
                    // constructor, so the new groups go through temporaries and are copied in with
                    // Clear and AddRange.
                    SeparationSprtSetpoints(negCalItem.CoefficientType,
                        posCalItem.CoefficientType, _setpoints, out rtps, out negs, out poss);
                    pointsSprtRtpsIndex.Clear();
                    pointsSprtRtpsIndex.AddRange(rtps);
                    pointsSprtNegIndex.Clear();
                    pointsSprtNegIndex.AddRange(negs);
                    pointsSprtPosIndex.Clear();
                    pointsSprtPosIndex.AddRange(poss);
                    // Selections are regrouped into fresh lists, so every candidate is selected
                    // again.
                    SeparationSprtSetpoints(negCalItem.CoefficientType,
                        posCalItem.CoefficientType, _setpoints, out selectedPointSprtRtpsIndex,
                        out selectedPointSprtNegIndex, out selectedPointSprtPosIndex);
                    // Redraws the three SPRT tails from the new selections.
                    RefreshSprtPoints();
                }
            }
        }

        /// <summary>
        /// Candidate setpoint indexes offered by each SPRT dialog; the list instances never change,
        /// only their contents.
        /// </summary>
        private readonly List<int> pointsSprtRtpsIndex = new List<int>();
        private readonly List<int> pointsSprtNegIndex = new List<int>();
        private readonly List<int> pointsSprtPosIndex = new List<int>();
        /// <summary>
        /// Setpoint indexes currently chosen for each SPRT group. Pressing OK in a dialog replaces
        /// the list object, and the Points properties hand these lists out.
        /// </summary>
        private List<int> selectedPointSprtRtpsIndex = new List<int>();
        private List<int> selectedPointSprtNegIndex = new List<int>();
        private List<int> selectedPointSprtPosIndex = new List<int>();

        /// <summary>
        /// Writes each SPRT list item's tail from the chosen setpoint values, in selection order.
        /// Each value is passed through TextConverter.Format with 4, and the result is shortened by
        /// GetSetpointsListStr.
        /// </summary>
        private void RefreshSprtPoints()
        {
            List<string> strs = new List<string>();
            foreach (int i in selectedPointSprtRtpsIndex)
            {
                strs.Add(TextConverter.Format(_setpoints.GetSetpoint(i).Setpoint, 4));
            }
            liSprtRtp.TailText = GetSetpointsListStr(strs);

            var strs1 = new List<string>();
            foreach (int i in selectedPointSprtPosIndex)
            {
                strs1.Add(TextConverter.Format(_setpoints.GetSetpoint(i).Setpoint, 4));
            }
            liSprtPositive.TailText = GetSetpointsListStr(strs1);

            var strs2 = new List<string>();
            foreach (int i in selectedPointSprtNegIndex)
            {
                strs2.Add(TextConverter.Format(_setpoints.GetSetpoint(i).Setpoint, 4));
            }
            liSprtNegative.TailText = GetSetpointsListStr(strs2);
        }

        /// <summary>
        /// Joins up to five values with commas. Longer lists show the first five followed directly
        /// by "..." with no comma, so seven values give "a,b,c,d,e...". An empty list yields an
        /// empty string.
        /// </summary>
        private static String GetSetpointsListStr(List<string> points)
        {
            if (points.Count <= 5)
            {
                return string.Join(",", points.ToArray());
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(points[0]);
                for (int idx = 1; idx < 5; idx++)
                {
                    sb.Append(',');
                    sb.Append(points[idx]);
                }
                sb.Append("...");
                return sb.ToString();
            }
        }
        // Index 선택 창에서 사용되는 함수
        public static bool SeparationSprtSetpoints(SPRTCoefficientType negType,
                          SPRTCoefficientType posType, SetpointsList setpoints,
                          out List<int> pointsRtp, out List<int> pointsNegative, out List<int> pointsPositive)
        {
            // The out lists are created before any early return, so callers get non-null lists,
            // which are empty when the method returns false.
            pointsRtp = new List<int>();
            pointsNegative = new List<int>();
            pointsPositive = new List<int>();

            // Non-reference indexes are kept as doubles and turned back into int by the foreach
            // loops below; indexes are whole numbers, so the round trip is exact.
            List<double> allSetpoints = new List<double>();

            // The near-zero window widens by 1% of the test span. For RangeLow -200 and RangeHigh
            // 420 the span is 620, giving 6.2, so setpoints from -6.2 to 6.21 count as reference
            // points. Equal bounds give the window 0 to 0.01.
            var tempRange = Math.Abs(setpoints.RangeHigh - setpoints.RangeLow) * 0.01;

            List<int> rtpIndexes = new List<int>();
            for (int i = 0; i < setpoints.Count; i++)
            {
                double setpoint = setpoints.GetSetpoint(i).Setpoint;
                if (setpoint >= 0 - tempRange && setpoint <= 0.01 + tempRange)
                {
                    rtpIndexes.Add(i);
                }
                else
                {
                    allSetpoints.Add(i);
                }
            }

            // One or more near-zero points are all kept; having none makes the whole grouping
            // fail.
            if (rtpIndexes.Count > 1)
            {
                pointsRtp.AddRange(rtpIndexes);
            }
            else if (rtpIndexes.Count == 0)
            {
                return false;
            }
            else
            {
                pointsRtp.AddRange(rtpIndexes);
            }

            // For each listed positive type, the positive group takes every non-reference point
            // above zero; any other type leaves the positive list empty.
            switch (posType)
            {
                case SPRTCoefficientType.a6b6c6d:
                case SPRTCoefficientType.a7b7c7:
                    {
                        foreach (int i in allSetpoints)
                        {
                            if (setpoints.GetSetpoint(i).Setpoint > 0) pointsPositive.Add(i);
                        }
                    }
                    break;
                case SPRTCoefficientType.a8b8:
                case SPRTCoefficientType.a9b9:
                    {
                        foreach (int i in allSetpoints)
                        {
                            if (setpoints.GetSetpoint(i).Setpoint > 0) pointsPositive.Add(i);
                        }
                    }
                    break;
                case SPRTCoefficientType.a10:
                case SPRTCoefficientType.a11:
                    {
                        foreach (int i in allSetpoints)
                        {
                            if (setpoints.GetSetpoint(i).Setpoint > 0) pointsPositive.Add(i);
                        }
                    }
                    break;
            }

            // a4b4 takes non-reference points below zero. a5b5 uses the bound 31.7646 instead, so
            // with a 6.2 window a setpoint of 25 lands in both the negative and the positive list.
            // Any other type leaves the negative list empty.
            switch (negType)
            {
                case SPRTCoefficientType.a4b4:
                    {
                        foreach (int i in allSetpoints)
                        {
                            if (setpoints.GetSetpoint(i).Setpoint < 0) pointsNegative.Add(i);
                        }
                    }
                    break;
                case SPRTCoefficientType.a5b5:
                    {
                        foreach (int i in allSetpoints)
                        {
                            if (setpoints.GetSetpoint(i).Setpoint < 31.7646) pointsNegative.Add(i);
                        }
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Unlike the negative and positive handlers, this one opens the dialog even when no
        /// candidates exist.
        /// </summary>
        private void liSprtRtp_Tapped(object sender, System.EventArgs e)
        {
            List<string> strs = new List<string>();
            List<int> selectedIndexs = new List<int>();

            // Converts the stored setpoint indexes into positions within the candidate list, and
            // builds display texts, because the dialog works by position.
            CheckSelectedIndex(_setpoints, pointsSprtRtpsIndex, selectedPointSprtRtpsIndex, out strs, out selectedIndexs);

            using (var dlg = new CheckListForm(liSprtRtp.HeadText, strs.ToArray(), selectedIndexs.ToArray(), 4))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Maps the dialog's chosen positions back to setpoint indexes and replaces the
                    // selection list.
                    selectedPointSprtRtpsIndex = GetSelectedIndex(pointsSprtRtpsIndex, dlg.SelectedIndex);
                    RefreshSprtPoints();
                }
            }
        }

        /// <summary>
        /// Does nothing when the current negative type produced no candidates or grouping failed.
        /// </summary>
        private void liSprtNegative_Tapped(object sender, System.EventArgs e)
        {
            if (pointsSprtNegIndex.Count > 0)
            {
                List<string> strs = new List<string>();
                List<int> selectedIndexs = new List<int>();

                CheckSelectedIndex(_setpoints, pointsSprtNegIndex, selectedPointSprtNegIndex, out strs, out selectedIndexs);

                using (var dlg = new CheckListForm(liSprtNegative.HeadText, strs.ToArray(), selectedIndexs.ToArray(), 4))
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        selectedPointSprtNegIndex = GetSelectedIndex(pointsSprtNegIndex, dlg.SelectedIndex);
                        RefreshSprtPoints();
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the current positive type produced no candidates or grouping failed.
        /// </summary>
        private void liSprtPositive_Tapped(object sender, System.EventArgs e)
        {
            if (pointsSprtPosIndex.Count > 0)
            {
                List<string> strs = new List<string>();
                List<int> selectedIndexs = new List<int>();

                CheckSelectedIndex(_setpoints, pointsSprtPosIndex, selectedPointSprtPosIndex, out strs, out selectedIndexs);

                using (var dlg = new CheckListForm(liSprtPositive.HeadText, strs.ToArray(), selectedIndexs.ToArray(), 4))
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        selectedPointSprtPosIndex = GetSelectedIndex(pointsSprtPosIndex, dlg.SelectedIndex);
                        RefreshSprtPoints();
                    }
                }
            }
        }

        /// <summary>
        /// Same tail rendering as RefreshSprtPoints, applied to the CVD selection lists.
        /// </summary>
        private void RefreshCVDPoints()
        {
            List<string> strs = new List<string>();
            foreach (int i in selectedPointsCVDR0Index)
            {
                strs.Add(TextConverter.Format(_setpoints.GetSetpoint(i).Setpoint, 4));
            }
            liR0Setpoints.TailText = GetSetpointsListStr(strs);

            var strs1 = new List<string>();
            foreach (int i in selectedPointsCVDPosIndex)
            {
                strs1.Add(TextConverter.Format(_setpoints.GetSetpoint(i).Setpoint, 4));
            }
            liCvdPositive.TailText = GetSetpointsListStr(strs1);

            var strs2 = new List<string>();
            foreach (int i in selectedPointsCVDNegIndex)
            {
                strs2.Add(TextConverter.Format(_setpoints.GetSetpoint(i).Setpoint, 4));
            }
            liCvdNegative.TailText = GetSetpointsListStr(strs2);
        }

        /// <summary>
        /// CVD counterparts of the SPRT candidate and selection lists, managed the same way but
        /// never regrouped after construction.
        /// </summary>
        private readonly List<int> pointsCVDR0Index = new List<int>();
        private readonly List<int> pointsCVDNegIndex = new List<int>();
        private readonly List<int> pointsCVDPosIndex = new List<int>();
        private List<int> selectedPointsCVDR0Index = new List<int>();
        private List<int> selectedPointsCVDNegIndex = new List<int>();
        private List<int> selectedPointsCVDPosIndex = new List<int>();

        /// <summary>
        /// Skips the dialog when no setpoint lies below the window or when grouping failed.
        /// </summary>
        private void liCvdNegative_Tapped(object sender, System.EventArgs e)
        {
            if (pointsCVDNegIndex.Count > 0)
            {
                List<string> strs = new List<string>();
                List<int> selectedIndexs = new List<int>();

                CheckSelectedIndex(_setpoints, pointsCVDNegIndex, selectedPointsCVDNegIndex, out strs, out selectedIndexs);

                using (var dlg = new CheckListForm(liCvdNegative.HeadText, strs.ToArray(), selectedIndexs.ToArray(), 4))
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        selectedPointsCVDNegIndex = GetSelectedIndex(pointsCVDNegIndex, dlg.SelectedIndex);
                        RefreshCVDPoints();
                    }
                }
            }
        }

        /// <summary>
        /// Skips the dialog when no setpoint lies above the window or when grouping failed.
        /// </summary>
        private void liCvdPositive_Tapped(object sender, System.EventArgs e)
        {
            if (pointsCVDPosIndex.Count > 0)
            {
                List<string> strs = new List<string>();
                List<int> selectedIndexs = new List<int>();

                CheckSelectedIndex(_setpoints, pointsCVDPosIndex, selectedPointsCVDPosIndex, out strs, out selectedIndexs);

                using (var dlg = new CheckListForm(liCvdPositive.HeadText, strs.ToArray(), selectedIndexs.ToArray(), 4))
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        selectedPointsCVDPosIndex = GetSelectedIndex(pointsCVDPosIndex, dlg.SelectedIndex);
                        RefreshCVDPoints();
                    }
                }
            }
        }

        /// <summary>
        /// Like the SPRT Rtp handler, this one opens the dialog even with no candidates.
        /// </summary>
        private void liR0Setpoints_Tapped(object sender, System.EventArgs e)
        {
            List<string> strs = new List<string>();
            List<int> selectedIndexs = new List<int>();

            CheckSelectedIndex(_setpoints, pointsCVDR0Index, selectedPointsCVDR0Index, out strs, out selectedIndexs);

            using (var dlg = new CheckListForm(liR0Setpoints.HeadText, strs.ToArray(), selectedIndexs.ToArray(), 4))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    selectedPointsCVDR0Index = GetSelectedIndex(pointsCVDR0Index, dlg.SelectedIndex);
                    RefreshCVDPoints();
                }
            }
        }

        // Index 선택 창에서 선택되는 함수
        public static bool SeparationCVDSetpoints(SetpointsList setpoints,
                                  out List<int> pointsR0, out List<int> pointsNegative, out List<int> pointsPositive)
        {
            // The out lists are assigned first, so a false return still leaves three empty lists.
            pointsR0 = new List<int>();
            pointsNegative = new List<int>();
            pointsPositive = new List<int>();

            // The window here is symmetric, from -1% to +1% of the span, without the 0.01 upper
            // offset used for SPRT; a span of 620 covers -6.2 to 6.2.
            var tempRange = Math.Abs(setpoints.RangeHigh - setpoints.RangeLow) * 0.01;

            List<double> allSetpoints = new List<double>();
            List<int> r0Indexes = new List<int>();
            for (int i = 0; i < setpoints.Count; i++)
            {
                double setpoint = setpoints.GetSetpoint(i).Setpoint;
                if (setpoint >= 0 - tempRange && setpoint <= 0 + tempRange)
                {
                    r0Indexes.Add(i);
                }
                else
                {
                    allSetpoints.Add(i);
                }
            }
            // As with SPRT, any number of near-zero points is kept, and having none fails the
            // grouping.
            if (r0Indexes.Count > 1)
            {
                pointsR0.AddRange(r0Indexes);
            }
            else if (r0Indexes.Count == 0)
            {
                return false;
            }
            else
            {
                pointsR0.AddRange(r0Indexes);
            }

            // Points outside the window are sorted into the positive or negative list by sign
            // alone, with no coefficient type involved.
            foreach (int i in allSetpoints)
            {
                if (setpoints.GetSetpoint(i).Setpoint > 0) pointsPositive.Add(i);
            }
            foreach (int i in allSetpoints)
            {
                if (setpoints.GetSetpoint(i).Setpoint < 0) pointsNegative.Add(i);
            }

            return true;
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedCalculatorIndex = tabControl.SelectedIndex;
        }

        /// <summary>
        /// The constructors fill the selection lists but set no point tails, so the tails first
        /// appear here.
        /// </summary>
        private void ReferenceCalculatingForm_Load(object sender, EventArgs e)
        {
            RefreshSprtPoints();
            RefreshCVDPoints();
        }

        /// <summary>
        /// Example: candidates [2,5,7] and selection [7,2,9] give positions [2,0]; 9 is not a
        /// candidate, so it is dropped. Texts use TextConverter.Format with 4 and false, one per
        /// candidate in candidate order.
        /// </summary>
        private static void CheckSelectedIndex(SetpointsList setpoints, List<int> allList, List<int> selectedList,
                                               out List<string> allListStr, out List<int> selectedListInAllList)
        {
            selectedListInAllList = new List<int>();
            foreach (int oriValue in selectedList)
            {
                int index = allList.IndexOf(oriValue);
                if (index >= 0) selectedListInAllList.Add(index);
            }

            allListStr = new List<string>();
            foreach (int i in allList)
            {
                allListStr.Add(TextConverter.Format(setpoints.GetSetpoint(i).Setpoint, 4, false));
            }
        }

        /// <summary>
        /// Positions beyond the candidate list are skipped. With candidates [2,5,7] and positions
        /// [0,2], the result is [2,7].
        /// </summary>
        private static List<int> GetSelectedIndex(List<int> allList, int[] selectedListInAllList)
        {
            List<int> selectedValuesInAllList = new List<int>();

            foreach (var i in selectedListInAllList)
            {
                if (allList.Count > i) selectedValuesInAllList.Add(allList[i]);
            }
            return selectedValuesInAllList;
        }

        /// <summary>
        /// Near-zero selection for the selected tab: the Rtp points on SPRT and the R0 points on
        /// CVD. The field's own list is returned, not a copy; any other index gives a new empty
        /// list.
        /// </summary>
        public List<int> PointsR0
        {
            get
            {
                switch (SelectedCalculatorIndex)
                {
                    case 0:
                        return selectedPointSprtRtpsIndex;
                    case 1:
                        return selectedPointsCVDR0Index;
                    default:
                        return new List<int>();
                }
            }
        }

        /// <summary>
        /// Negative selection for the selected tab, returned the same way as PointsR0.
        /// </summary>
        public List<int> PointsNegative
        {
            get
            {
                switch (SelectedCalculatorIndex)
                {
                    case 0:
                        return selectedPointSprtNegIndex;
                    case 1:
                        return selectedPointsCVDNegIndex;
                    default:
                        return new List<int>();
                }
            }
        }

        /// <summary>
        /// Positive selection for the selected tab, returned the same way as PointsR0.
        /// </summary>
        public List<int> PointsPositive
        {
            get
            {
                switch (SelectedCalculatorIndex)
                {
                    case 0:
                        return selectedPointSprtPosIndex;
                    case 1:
                        return selectedPointsCVDPosIndex;
                    default:
                        return new List<int>();
                }
            }
        }
    }
}
