using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LANTAFEN.Apps.SensorTest;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.UI;
using LANTAFEN.Apps.SensorTest.UI.Running;
using LANTAFEN.Apps.SensorTest.UI.Settings;
using LANTAFEN.Core.Settings;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.TempControllers;
using LANTAFEN.TempControllers.DataAccess;
using LANTAFEN.TempControllers.Services;
using LANTAFEN.Tests.Windows;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;
using Xunit;

namespace LANTAFEN.Tests.UI
{
    /// <summary>
    /// The dialogs of LANTAFEN.UI shown modally and answered by the pointer of the X display.
    /// </summary>
    [Collection("WinForms")]
    public class DialogTests
    {
        /// <summary>
        /// Shows form modally at the screen's corner; once it is up, the user acts. A form the
        /// user left without a result closes with Abort.
        /// </summary>
        private static DialogResult ShowDialog(Form form, Action user)
        {
            form.StartPosition = FormStartPosition.Manual;
            form.Location = Point.Empty;
            using (Timer timer = new Timer { Interval = 300 })
            {
                timer.Tick += delegate
                {
                    timer.Stop();
                    Touch.Pump(100);
                    user();
                    Touch.Pump(100);
                    if (form.DialogResult == DialogResult.None)
                        form.DialogResult = DialogResult.Abort;
                };
                timer.Start();
                return form.ShowDialog();
            }
        }

        /// <summary>
        /// Shows form modally; the user acts on each dialog that comes on top (again when it is on
        /// top again), but not on one already answered. A run that hangs ends with Abort. Input
        /// still on its way when the form closes is taken before the next form comes up.
        /// </summary>
        private static DialogResult Drive(Form form, Action<Form> user)
        {
            HashSet<Form> acting = new HashSet<Form>();
            DateTime end = DateTime.Now.AddSeconds(30);
            using (Timer timer = new Timer { Interval = 300 })
            {
                timer.Tick += delegate
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible);
                    if (top == null) return;
                    if (DateTime.Now > end) top.DialogResult = DialogResult.Abort;
                    if (!acting.Add(top)) return;
                    top.BeginInvoke(new MethodInvoker(delegate
                    {
                        Touch.Pump(SystemInformation.DoubleClickTime);
                        if (top.Visible && top.DialogResult == DialogResult.None)
                            user(top);
                        Touch.Pump(SystemInformation.DoubleClickTime);
                        acting.Remove(top);
                    }));
                };
                timer.Start();
                DialogResult result = form.ShowDialog();
                timer.Stop();
                Touch.Pump(SystemInformation.DoubleClickTime);
                return result;
            }
        }

        private static void TapKeys(Form form, params Point[] keys)
        {
            foreach (Point key in keys)
            {
                Touch.Tap(form, key);
                // Apart enough not to be a double click.
                Touch.Pump(SystemInformation.DoubleClickTime);
            }
        }

        /// <summary>
        /// The centre of a key of the NumericBox's keypad (at 310, 215; keys 65 x 40 in five
        /// columns).
        /// </summary>
        private static Point Key(int column, int row)
        {
            return new Point(310 + column * 65 + 32, 215 + row * 40 + 20);
        }

        [Fact]
        public void NumericBox_RefusesAValuePastItsLimitsAndReturnsOneInside()
        {
            using (NumericBox box = new NumericBox { LowLimit = 0, HighLimit = 100, Decimals = 1, Value = 20 })
            {
                bool openAfterRefusal = false;
                double valueAfterRefusal = double.NaN;
                DialogResult result = ShowDialog(box, delegate
                {
                    TapKeys(box, Key(1, 1), Key(1, 3), Key(1, 3), Key(4, 2));   // 5 0 0 Enter
                    openAfterRefusal = box.DialogResult == DialogResult.None;
                    valueAfterRefusal = box.Value;
                    TapKeys(box, Key(4, 0), Key(4, 2));                         // Back Enter
                });

                Assert.True(openAfterRefusal);
                Assert.Equal(20, valueAfterRefusal);
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(50, box.Value);
                Assert.Equal("50.0", box.ValueText);
            }
        }

        [Fact]
        public void RadioListForm_ReturnsThePickedIndex()
        {
            using (RadioListForm form = new RadioListForm("Wire", new[] { "2", "3", "4" }, 0))
            {
                // Rows of 80 under the title bar: the third row.
                DialogResult result = ShowDialog(form, () => Touch.Tap(form, new Point(500, 80 + 2 * 80 + 40)));

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(2, form.SelectedIndex);
                Assert.False(form.IsCustom);
            }
        }

        [Fact]
        public void ToolBar_BottomButtonClosesItsFormWithOK()
        {
            using (ucForm form = new ucForm())
            {
                ucToolBar toolBar = new ucToolBar();
                toolBar.Location = new Point(1160, 0);
                toolBar.Parent = form;

                DialogResult result = ShowDialog(form, () => Touch.Tap(toolBar.BottomButton, new Point(50, 50)));

                Assert.Equal(DialogResult.OK, result);
            }
        }

        [Theory]
        [InlineData(false, DialogResult.Retry)]
        [InlineData(true, DialogResult.Abort)]   // the work fails: the box still closes
        public void WaitingMessageBox_RunsTheWorkAndClosesWithItsResult(bool fail, DialogResult expected)
        {
            int workThread = 0;
            DialogResult result = IWaitingMessageBox.Show("Connecting", "Temperature sources", box =>
            {
                workThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
                if (fail)
                    throw new InvalidOperationException();
                return DialogResult.Retry;
            });

            Assert.Equal(expected, result);
            Assert.NotEqual(0, workThread);
            Assert.NotEqual(System.Threading.Thread.CurrentThread.ManagedThreadId, workThread);
        }

        /// <summary>
        /// A pop-up menu placed past the screen's edge, as the settings button places it, shows on
        /// the screen; a tap outside it hides it.
        /// </summary>
        [Fact]
        public void ContextMenu_PlacedOffTheScreen_ShowsOnIt_AndATapOutsideHidesIt()
        {
            using (Form owner = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(0, 0, 1280, 800) })
            using (ucContextMenu menu = new ucContextMenu(new Dictionary<string, EventHandler> { { "LANTAFEN_Ok", delegate { } } }))
            {
                owner.Show();
                menu.Location = new Point(2128, 68);
                menu.Show(owner);
                Touch.Pump(300);
                Assert.True(Screen.PrimaryScreen.Bounds.Contains(menu.Bounds));
                Touch.Tap(owner, new Point(100, 500));
                Touch.Pump(300);
                Assert.False(menu.Visible);
            }
        }

        /// <summary>
        /// The running temperature-source form takes an added controller for a listed one only on
        /// the same connection: a serial controller on another port is a second controller.
        /// </summary>
        [Fact]
        public void TempSourceForm_SerialControllerOnAnotherPort_IsNotTheListedOne()
        {
            Func<string, ControllerInfo> serial = port => new ControllerInfo(new DIControllerInfo
            {
                Id = Guid.NewGuid(), Name = port, ServiceURN = AsciiServiceStub.URN,
                ConnectionSetting = new SerialConnectionSetting { PortName = port, BaudRate = 9600, DataBits = 8, Parity = Parity.None, StopBits = StopBits.One }
            });
            MethodInfo contains = typeof(RunningPointRelateTempSourceForm).GetMethod("IsListControllerInfoContains", BindingFlags.NonPublic | BindingFlags.Static);
            List<ControllerInfo> listed = new List<ControllerInfo> { serial("COM2") };

            Assert.False((bool)contains.Invoke(null, new object[] { listed, serial("COM3"), null }));
            Assert.True((bool)contains.Invoke(null, new object[] { listed, serial("COM2"), null }));
        }

        /// <summary>
        /// The SPRT test method form tells which button the operator tapped.
        /// </summary>
        [Fact]
        public void SPRTTestMethodSelectForm_KeepsTheTappedMethod()
        {
            using (SPRTTestMethodSelectForm form = new SPRTTestMethodSelectForm(new SprtDUTConfig()))
            {
                DialogResult result = ShowDialog(form, () => Touch.Tap(form, new Point(560, 498)));   // Comparison

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(SPRTTestMethod.ComparisonMethod, form.TestMethod);
            }
        }

        private static List<TestChannelInfo> Sprts()
        {
            List<TestChannelInfo> sprts = new List<TestChannelInfo>();
            foreach (string sn in new[] { "aa", "bb" })
            {
                TestChannelInfo sprt = new TestChannelInfo(0) { SensorSN = sn, SensorName = "SPRT" };
                sprt.EConfig = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.SPRT);
                sprt.EConfig.Wire = Wires.Four;
                sprts.Add(sprt);
            }
            return sprts;
        }

        /// <summary>
        /// DUT SPRT channel: the SN button's list, row by row, then the form's OK or Cancel.
        /// </summary>
        private static TestChannelInfo PickSprts(ushort channel, List<TestChannelInfo> sprts, Point close, params int[] rows)
        {
            Queue<int> picks = new Queue<int>(rows);
            using (DUTSprtChannelConfigForm form = new DUTSprtChannelConfigForm(new SprtDUTConfig().GetNotEmtryChannelInfo(channel), sprts))
            {
                Drive(form, top =>
                {
                    if (top is RadioListForm)
                        Touch.Tap(top, new Point(500, 80 + picks.Dequeue() * 80 + 40));
                    else
                        Touch.Tap(top, picks.Count > 0 ? new Point(580, 370) : close);   // SN, or close
                });
                return form.ChannelInfo;
            }
        }

        [Fact]
        public void DUTSprtChannel_DevicePickedThenLeft_StaysFreeForOtherChannels()
        {
            List<TestChannelInfo> sprts = Sprts();

            PickSprts(101, sprts, new Point(1220, 55), 0, 1);   // aa, then bb, then Cancel

            Assert.Equal(new ushort[] { 0, 0 }, sprts.Select(x => x.ChannelIndex));
        }

        [Fact]
        public void DUTSprtChannel_DevicePickedForChannelB_IsTwoWire()
        {
            TestChannelInfo picked = PickSprts(111, Sprts(), new Point(1220, 745), 0);   // aa, then OK

            Assert.Equal("aa", picked.SensorSN);
            Assert.Equal(Wires.Two, picked.EConfig.Wire);
        }

        /// <summary>
        /// The fixed cold-junction value takes a fractional temperature: 1 . 5 Enter.
        /// </summary>
        [Fact]
        public void TCCJCConfigForm_FixedValue_TakesDecimals()
        {
            using (TCCJCConfigForm form = new TCCJCConfigForm(CJCType.CtrlFixed, 0, true))
            {
                Drive(form, top =>
                {
                    if (top is NumericBox)
                        TapKeys(top, Key(0, 0), Key(2, 3), Key(1, 1), Key(4, 2));
                    else if (form.FixedValue == 0)
                        Touch.Tap(top, new Point(290, 200));   // the fixed value
                    else
                        Touch.Tap(top, new Point(1220, 745));
                });

                Assert.Equal(SystemSettings.SystemTemperatureUnit.ConvertToCelsius(1.5), form.FixedValue, 9);
            }
        }

        /// <summary>
        /// A custom coefficient of a tolerance segment left empty is refused; the segment keeps
        /// its coefficient.
        /// </summary>
        [Fact]
        public void ToleranceSettingForm_EmptyCustomCoefficient_KeepsTheSegmentsOwn()
        {
            List<ToleranceSegmentInfo> segments = new List<ToleranceSegmentInfo> { new ToleranceSegmentInfo(0, 100, 0.3, 0.004) };
            using (ToleranceSettingForm form = new ToleranceSettingForm(segments, TestSensorType.RTD, "", SelreFen.Application.Core.TemperatureUnit.C, true))
            {
                int shown = 0, listed = 0;
                Drive(form, top =>
                {
                    if (top is ToleranceSettingForm)
                        Touch.Tap(top, shown++ == 0 ? new Point(922, 100) : new Point(1220, 745));   // segment 1's coefficient, then OK
                    else if (top is RadioListForm)
                        Touch.Tap(top, listed++ == 0 ? new Point(500, 600) : new Point(1220, 55));   // Custom, then Cancel
                    else
                    {
                        Touch.Tap(top, new Point(1220, 745));                                      // OK on the empty entry,
                        if (top.DialogResult == DialogResult.None) Touch.Tap(top, new Point(1220, 55)); // Cancel if refused
                    }
                });

                Assert.Equal(0.004, form.Segments[0].Tolerance);
            }
        }
    }
}
