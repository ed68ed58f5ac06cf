/*
 * Lets the operator assign up to four temperature controllers to the setpoints of a sensor test
 * task, and set a temperature to apply to each controller after the test. The constructor copies
 * the task's existing relations into setpointsRelationTempSources, keyed by setpoint Index.
 * InitializeControllers then fills alternativeControllers, and ControllerInfosRefresh mirrors that
 * list into the four fixed slot controls. On Load the form may auto-assign controllers and then
 * builds the table, whose cell clicks open ControllerOptionalMenu; ItemTappedEventHandler writes
 * each choice back. The bottom button copies the after-test temperatures into the relations and
 * rebuilds RunningRelations. Temperatures are held in Celsius and converted to the system unit
 * only for display and input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.OS;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using LANTAFEN.Core.Module;
using LANTAFEN.Windows.Forms;
using LANTAFEN.UI.Components;
using LANTAFEN.Resources;
using LANTAFEN.Core.Settings;
using LANTAFEN.Core;
using LANTAFEN.Apps.SensorTest.Task;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.TempControllers;
using LANTAFEN.TempControllers.DataAccess;
using LANTAFEN.UI.TempControllers;

namespace LANTAFEN.Apps.SensorTest.UI.Running
{
    public partial class RunningPointRelateTempSourceForm : ucForm
    {
        /// <summary>
        /// Built by InitializeTable with one row per setpoint; column 1 shows the related
        /// controller's SN, or its Name when SN is empty.
        /// </summary>
        Windows.Forms.ucTable table = new Windows.Forms.ucTable();
        /// <summary>
        /// Taken from the task config in the constructor; its Count sets the number of table rows
        /// and of auto-assignment passes.
        /// </summary>
        readonly SetpointsList setpoints = null;
        /// <summary>
        /// The default C is replaced in the constructor by the system setting, and every
        /// temperature shown or typed goes through this unit.
        /// </summary>
        readonly TemperatureUnit sysUnit = TemperatureUnit.C;
        /// <summary>
        /// Background of even-numbered table rows (0, 2, 4…); SingleBackClr is used for odd rows.
        /// </summary>
        private Color DulBackClr = Color.FromArgb(63, 63, 63);
        private Color SingleBackClr = Color.FromArgb(38, 38, 38);
        private Color titleBackClr = Color.FromArgb(0, 176, 80);
        private Color txtEditableClr = Color.FromArgb(234, 112, 13);
        private Color txtInfoClr = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// Keyed by setpoint Index, which the table also uses as the row number. A null value means
        /// the setpoint has no controller, which differs from a missing key when a cell is clicked.
        /// </summary>
        Dictionary<int, HeatSourceInfo> setpointsRelationTempSources = new Dictionary<int, HeatSourceInfo>();
        /// <summary>
        /// Slot i on screen shows entry i; only the first four are displayed, and adding stops at
        /// four.
        /// </summary>
        List<ControllerInfo> alternativeControllers = new List<ControllerInfo>();
        /// <summary>
        /// Empty until BottomButton_Tapped rebuilds it, keyed by running index instead of setpoint
        /// Index.
        /// </summary>
        Dictionary<int, HeatSourceInfo> _runningRelations = new Dictionary<int, HeatSourceInfo>();
        /// <summary>
        /// Replaced in the constructor by the four designer controls; index i pairs a slot with the
        /// label at the same index in controllerTSAfterTest.
        /// </summary>
        ucControllerInfoMenuItem[] controllerInfos = new ucControllerInfoMenuItem[4];
        ucLabel[] controllerTSAfterTest = new ucLabel[4];
        /// <summary>
        /// Placeholder text for slots with no controller or no stored after-test temperature.
        /// </summary>
        private readonly string EMTRY_STR = "------";
        /// <summary>
        /// Keyed by controller Id; values are in Celsius whatever the system unit is.
        /// </summary>
        Dictionary<Guid, double> temperaturesSetAfterTest = new Dictionary<Guid, double>();
        /// <summary>
        /// Created once and shared by every filled slot; its Tag is set to the tapped controller
        /// before it is shown, and both menu handlers read the Tag back.
        /// </summary>
        ucContextMenu heatSourceMenu = null;
        /// <summary>
        /// Text written into a relation cell when the operator clears its controller.
        /// </summary>
        string NotRelation = string.Empty;
        private readonly TaskInfo task = null;
        /// <summary>
        /// 传感器及其关联的温控设备映射关系
        /// </summary>
        public Dictionary<int, HeatSourceInfo> SetpointsRelationTempSources
        {
            // Returns the field itself, so a caller sees every edit made on this form.
            get { return setpointsRelationTempSources; }
        }
        /// <summary>
        /// 运行点信息及传感器和控温设备的关联关系
        /// </summary>
        public Dictionary<int, HeatSourceInfo> RunningRelations
        {
            // Replaced with a new dictionary on each bottom-button tap, so read it only after the
            // dialog returns OK.
            get { return _runningRelations; }
        }
        public RunningPointRelateTempSourceForm(TaskInfo taskInfo)
        {
            // Must run first, because the lines below set up the designer controls it creates.
            this.InitializeComponent();
            this.setpoints = taskInfo.Config.SetpointsInfo;
            this.task = taskInfo;
            this.sysUnit = SystemSettings.SystemTemperatureUnit;
            // Entries whose key is not found in RunningSetpoints are skipped. The rest are
            // re-keyed from the running key to the setpoint Index, so when two running points
            // share a setpoint, the later one overwrites the earlier.
            foreach (var setpointRelateTempSrc in this.task.RunningPointRelationTemperatureSource)
            {
                RunningSetpointInfo setpointInfo = this.task.RunningSetpoints.GetSetpoint(setpointRelateTempSrc.Key);
                if (setpointInfo == null) continue;
                var sInfo = setpointInfo.SetpointInfo;
                this.setpointsRelationTempSources[sInfo.Index] = setpointRelateTempSrc.Value;
            }
            this.SuspendLayout();
            //设置弹出菜单
            this.heatSourceMenu = this.GetContextMenu();
            //下标题栏
            this.lblSourceTitle.BackColor = this.lblATTemperature.BackColor = Color.FromArgb(0, 128, 255);
            this.lblSourceTitle.ForeColor = this.lblATTemperature.ForeColor = ThemesManager.Theme.InfoTextClr;
            this.lblSourceTitle.Text = StringsManager.GetString("Temperature_Sources_ConnectedDevices");
            this.lblSourceTitle.Font = this.lblATTemperature.Font = new Font("Lucida Sans Unicode", 14, FontStyle.Bold);
            this.lblSourceTitle.Transparent = this.lblATTemperature.Transparent = false;
            this.lblATTemperature.Text = String.Format("{0}({1})", StringsManager.GetString("LANTAFEN_Apps_SensorTest_TemperatureSettingAfterTest"),sysUnit.Name);
            this.lblControllerTAT1.BorderColor =this.lblControllerTAT2.BorderColor =
                this.lblControllerTAT3.BorderColor = this.lblControllerTAT4.BorderColor = Color.FromArgb(11, 70, 142);
            // Both arrays must be filled before InitializeControllers, since
            // ControllerInfosRefresh indexes them from 0 to 3.
            this.controllerInfos = new ucControllerInfoMenuItem[] { this.ucController1, this.ucController2, this.ucController3, this.ucController4 };
            this.controllerTSAfterTest = new ucLabel[] { this.lblControllerTAT1, this.lblControllerTAT2, this.lblControllerTAT3, this.lblControllerTAT4 };
            this.InitializeControllers();
            this.btnInput.Image = ImagesManager.File_Open;
            this.btnInput.Tapped += new EventHandler(btnInput_Tapped);
            // With None the bottom button does not close the form by itself; BottomButton_Tapped
            // sets OK only after its check passes.
            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// 右键菜单
        /// </summary>
        /// <returns></returns>
        private ucContextMenu GetContextMenu()
        {
            // Both handlers find the target controller through the menu's Tag, not through the
            // sender.
            Dictionary<string, EventHandler> items = new Dictionary<string, EventHandler>
            {
                { "LANTAFEN_Check", new EventHandler(MenuSourceCheck_Click) },
                { "Documenting_Delete",new EventHandler(MenuSourceDelete_Click)  }
            };
            ucContextMenu menu = new ucContextMenu(items);
            return menu;
        }
        /// <summary>
        /// Opens the info form for the controller in the menu Tag. OK adds the edited info, first
        /// removing any entry with the same connection. Retry replaces the tapped entry in place,
        /// and Abort removes it. Other results change nothing.
        /// </summary>
        private void MenuSourceCheck_Click(object sender, EventArgs e)
        {
            ControllerInfo info = this.heatSourceMenu.Tag as ControllerInfo;
            if (info != null)
            {
                using (ControllerInfoForm tempSourceInfoForm = new ControllerInfoForm(StringsManager.GetString("Temperature_Sources_ControllerType"), info))
                {
                    DialogResult cmdResult = tempSourceInfoForm.ShowDialog();
                    if (cmdResult == DialogResult.OK)
                    {
                        ControllerInfo sameInfo;
                        // A match is decided by IsListControllerInfoContains, so an entry with the
                        // same service and connection settings counts as the same controller even
                        // when it is a different object.
                        if (!IsListControllerInfoContains(alternativeControllers, tempSourceInfoForm.ControllerInfo, out sameInfo))
                        {
                            alternativeControllers.Add(tempSourceInfoForm.ControllerInfo);
                        }
                        else
                        {
                            // The matched entry is removed and the new one appended, so the
                            // controller moves to the last filled slot.
                            alternativeControllers.Remove(sameInfo);
                            ITempController controller = TempControlServiceManager.FindConnectedController(sameInfo);
                            alternativeControllers.Add(tempSourceInfoForm.ControllerInfo);
                        }
                    }
                    else if (cmdResult == DialogResult.Retry || cmdResult == DialogResult.Abort)
                    {
                        if (cmdResult == DialogResult.Retry)
                        {
                            int index = alternativeControllers.IndexOf(info);
                            alternativeControllers[index] = tempSourceInfoForm.ControllerInfo;
                        }
                        else
                        {
                            alternativeControllers.Remove(info);
                        }
                    }
                    if (cmdResult == DialogResult.OK || cmdResult == DialogResult.Retry)
                    {
                        // Removing the handler before adding it keeps a single subscription, so
                        // the first valid reading pops exactly one message.
                        tempSourceInfoForm.ControllerInfo.Controller.OnProcessVarChanged -= this.Controller_OnProcessVarChanged;
                        tempSourceInfoForm.ControllerInfo.Controller.OnProcessVarChanged += this.Controller_OnProcessVarChanged;
                    }
                    // Runs for every dialog result, including Cancel, so the slots always match
                    // the list.
                    ControllerInfosRefresh();
                }
            }
        }

        /// <summary>
        /// Asks for confirmation only when some setpoint uses the controller. On removal, those
        /// setpoints keep their keys with a null value, so their cells count as having no
        /// controller.
        /// </summary>
        private void MenuSourceDelete_Click(object sender, EventArgs e)
        {
            ControllerInfo info = this.heatSourceMenu.Tag as ControllerInfo;
            if (info != null )
            {
                if(CheckSourceInSetpoints(info))
                { 
                    if (System.Windows.Forms.DialogResult.Yes !=
                        IMessageBox.Show(StringsManager.GetString("Temperature_Sources_Msg_RelationDelete"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        return;
                    }
                }
                alternativeControllers.Remove(info);
                // Keys are gathered first and assigned in a second loop, so the dictionary is not
                // changed while it is being enumerated.
                List<int> updateIndxes = new List<int>();
                foreach (var pair in setpointsRelationTempSources)
                {
                    if (pair.Value != null && pair.Value.Id.Equals(info.Id))
                    {
                        updateIndxes.Add(pair.Key);
                    }
                }
                foreach (var index in updateIndxes)
                {
                    setpointsRelationTempSources[index] = null;
                }
                ControllerInfosRefresh();
            }
        }
        /// <summary>
        /// Matches on Id and ignores null relations; returns on the first setpoint that uses the
        /// controller.
        /// </summary>
        private bool CheckSourceInSetpoints(ControllerInfo info)
        {
            foreach (var pair in this.setpointsRelationTempSources)
            {
                if(pair.Value != null && pair.Value.Id.Equals(info.Id))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 添加控制器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnInput_Tapped(object sender, EventArgs e)
        {
            // Does nothing once four controllers are listed, since there are only four slots.
            if (this.alternativeControllers.Count < 4)
            {
                using (ControllerListForm clist = new ControllerListForm(true))
                {
                    DialogResult result = clist.ShowDialog();
                    // Retry is handled the same way as OK here.
                    if ((result == DialogResult.OK || result == DialogResult.Retry) && clist.SelectedController != null)
                    {//检查此控制器是否已怎添加
                        // A controller with the same Id is removed and appended again, keeping one
                        // entry per Id. Only a controller that is not yet listed gets the
                        // process-value subscription.
                        ControllerInfo foundSame = this.alternativeControllers.Find(x => x.Id == clist.SelectedController.ControllerInfo.Id);
                        if (foundSame != null)
                        {
                            this.alternativeControllers.Remove(foundSame);
                        }
                        else
                        {
                            clist.SelectedController.OnProcessVarChanged -= this.Controller_OnProcessVarChanged;
                            clist.SelectedController.OnProcessVarChanged += this.Controller_OnProcessVarChanged;
                        }
                        this.alternativeControllers.Add(clist.SelectedController.ControllerInfo);
                        ControllerInfosRefresh();
                    }
                }
            }
        }
        /// <summary>
        /// 初始化控制器集合
        /// </summary>
        private void InitializeControllers()
        {
            // The list always starts with the controllers of every connected service, in service
            // order.
            List<ITempControlService> ConnectedServices = TempControlServiceManager.ConnectedServices;
            this.alternativeControllers.Clear();
            if (ConnectedServices.Count > 0)
            {
                for (int i = 0; i < ConnectedServices.Count; i++)
                {
                    this.alternativeControllers.Add(ConnectedServices[i].Controller.ControllerInfo);
                }
            }
            // Loads every stored controller record, from 0 to the total count, so relations to
            // controllers that are not connected can still be resolved by Id.
            int totalCount = ControllerTable.GetTotalCount();
            List<ControllerInfo> list3 = ControllerInfoManager.Load(0, totalCount);
            // With no relations, only the connected controllers are shown.
            if (this.setpointsRelationTempSources == null || this.setpointsRelationTempSources.Count == 0)
            {
                ControllerInfosRefresh();
                return;
            }
            //检查与传感器的关联的控制器是否已经也在替补控制器集合中
            foreach (var pair in this.setpointsRelationTempSources)
            {
                if (pair.Value == null) continue;
                // Stops once four controllers are listed; relations left over are not turned into
                // slots.
                if (this.alternativeControllers.Count >= 4) break;
                // Ids are compared as strings, ignoring case.
                if (this.alternativeControllers.Find(x => x.Id.ToString().Equals(pair.Value.Id.ToString(), StringComparison.OrdinalIgnoreCase)) !=null)
                {
                    continue;
                }
                else
                {
                    ControllerInfo info = list3.Find(x => x.Id.ToString().Equals(pair.Value.Id.ToString(), StringComparison.OrdinalIgnoreCase));
                    if (info != null)
                    {
                        this.alternativeControllers.Add(info);
                        // Only controllers added here from stored records get their after-test
                        // temperature loaded. Controllers already in the list from connected
                        // services skip this step, so their label shows the placeholder.
                        this.temperaturesSetAfterTest[info.Id] = pair.Value.SetTargetAfterTest;
                    }
                }
            }
            ControllerInfosRefresh();
        }
        /// <summary>
        /// 刷新控制器显示
        /// </summary>
        private void ControllerInfosRefresh()
        {
            // Runs for all four slots. A slot past the end of the list is cleared, gets the add
            // icon, and gets a null label Tag, so tapping its label does nothing.
            for (int i = 0; i < 4; i++)
            {
                if (i < this.alternativeControllers.Count)
                {
                    this.controllerInfos[i].BingdingObject = this.alternativeControllers[i];
                    this.controllerInfos[i].Image = this.alternativeControllers[i].Icon;
                    this.controllerTSAfterTest[i].Tag = this.alternativeControllers[i];
                    if (temperaturesSetAfterTest.ContainsKey(this.alternativeControllers[i].Id))
                    {
                        // The stored Celsius value is converted to the system unit and formatted
                        // to 3 decimals; for example, 25 °C shown in °F becomes 77.000 (if
                        // TextConverter pads to 3 places).
                        this.controllerTSAfterTest[i].Text = TextConverter.Format(this.sysUnit.ConvertFromCelsius(temperaturesSetAfterTest[this.alternativeControllers[i].Id]), 3);
                    }
                    else
                    {
                        this.controllerTSAfterTest[i].Text = EMTRY_STR;
                    }
                }
                else
                {
                    this.controllerInfos[i].BingdingObject = null;
                    this.controllerInfos[i].Image = ImagesManager.NewAdd;
                    this.controllerTSAfterTest[i].Tag = null;
                    this.controllerTSAfterTest[i].Text = EMTRY_STR;
                }
                // Detaching before attaching keeps one handler per control however often the slots
                // are refreshed.
                this.controllerInfos[i].Tapped -= this.TempSourceInfo_Tapped;
                this.controllerInfos[i].Tapped += this.TempSourceInfo_Tapped;
                this.controllerTSAfterTest[i].Tapped -= this.ControllerTSetAfterTest_Tapped;
                this.controllerTSAfterTest[i].Tapped += this.ControllerTSetAfterTest_Tapped;
            }
        }

        /// <summary>
        /// Edits the after-test temperature of the controller in the label's Tag. Labels of empty
        /// slots have a null Tag and are ignored.
        /// </summary>
        private void ControllerTSetAfterTest_Tapped(object sender, EventArgs e)
        {
            ucLabel label = sender as ucLabel;
            if (label != null && label.Tag != null && label.Tag is ControllerInfo)
            {
                ControllerInfo info = label.Tag as ControllerInfo;
                // Stays NaN when no value is stored yet, and that NaN is converted and shown as
                // the starting value.
                var df = double.NaN;
                if (this.temperaturesSetAfterTest.ContainsKey(info.Id))
                {
                    df = this.temperaturesSetAfterTest[info.Id];
                }
                using (NumericBox nb = new NumericBox())
                {
                    nb.Title = this.lblATTemperature.Text;
                    nb.Value = this.sysUnit.ConvertFromCelsius(df);
                    // The limits are the controller's range converted from its own unit into the
                    // system unit; for example, a 0–100 °C range shown in °F gives limits 32–212.
                    nb.LowLimit = Unit.Convert(info.Range.LRV, info.Range.Unit, this.sysUnit);
                    nb.HighLimit = Unit.Convert(info.Range.URV, info.Range.Unit, this.sysUnit);
                    nb.Decimals = 3;
                    nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit, nb.HighLimit, this.sysUnit.Name);
                    if (nb.ShowDialog() == DialogResult.OK)
                    {
                        // Stored back in Celsius, while the label shows the value as typed in the
                        // system unit.
                        this.temperaturesSetAfterTest[info.Id] = this.sysUnit.ConvertToCelsius(nb.Value);
                        label.Text = TextConverter.Format(nb.Value, 3);
                    }
                }
            }
        }
        /// <summary>
        /// 点击设备名给出右键菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TempSourceInfo_Tapped(object sender, EventArgs e)
        {
            ucControllerInfoMenuItem label = sender as ucControllerInfoMenuItem;
            if (label != null)
            {
                ControllerInfo info = label.BingdingObject;
                if(info != null)//仅已添加的模块会弹出菜单
                {
                    // Screen point 2 pixels past the slot's right edge and 1 pixel below its top.
                    Point p = label.PointToScreen(new Point(label.Width + 2, 1));
                    p.X = p.X;
                    ucContextMenu sourceMenu = this.heatSourceMenu;
                    if (sourceMenu != null)
                    {
                        // The location is assigned only when it differs from the current one.
                        if (!sourceMenu.Location.Equals(p))
                            sourceMenu.Location = p;
                        sourceMenu.Tag = info;
                        sourceMenu.Show(label, MenuPopupDirection.Right);
                    }
                }
                else//未添加模块显示列表框
                {
                    using (ControllerInfoForm tempSourceInfoForm = new ControllerInfoForm(StringsManager.GetString("Temperature_Sources_Add"), info))
                    {
                        DialogResult cmdResult = tempSourceInfoForm.ShowDialog();
                        if (cmdResult == DialogResult.OK)
                        {
                            ControllerInfo sameInfo;
                            if (!IsListControllerInfoContains(alternativeControllers, tempSourceInfoForm.ControllerInfo, out sameInfo))
                            {
                                alternativeControllers.Add(tempSourceInfoForm.ControllerInfo);
                            }else
                            {
                                // Before the new info is appended, the entry with the same
                                // connection is removed and, if a connected controller is found
                                // for it, that controller's service is stopped.
                                alternativeControllers.Remove(sameInfo);
                                ITempController controller = TempControlServiceManager.FindConnectedController(sameInfo);
                                if(controller !=null)
                                {
                                    TempControlServiceManager.StopService(controller.Service);
                                }
                                alternativeControllers.Add(tempSourceInfoForm.ControllerInfo);
                            }
                        }
                        else if (cmdResult == DialogResult.Retry || cmdResult == DialogResult.Abort)
                        {
                            if (cmdResult == DialogResult.Retry)
                            {
                                int index = alternativeControllers.IndexOf(info);
                                alternativeControllers[index] = tempSourceInfoForm.ControllerInfo;
                            }
                            else
                            {
                                alternativeControllers.Remove(info);
                            }
                        }
                        if(cmdResult==DialogResult.OK || cmdResult == DialogResult.Retry)
                        {
                            tempSourceInfoForm.ControllerInfo.Controller.OnProcessVarChanged -= this.Controller_OnProcessVarChanged;
                            tempSourceInfoForm.ControllerInfo.Controller.OnProcessVarChanged += this.Controller_OnProcessVarChanged;
                        }
                        ControllerInfosRefresh();
                    }
                }
                
            }
        }
        /// <summary>
        /// 检查集合是否包含
        /// </summary>
        /// <param name="alterInfos"></param>
        /// <param name="tInfo"></param>
        /// <param name="sameInfo"></param>
        private static bool IsListControllerInfoContains(List<ControllerInfo> alterInfos,ControllerInfo tInfo, out ControllerInfo sameInfo)
        {
            bool conncetSame = false;
            // Defaults to the argument itself. After the early return below, callers therefore
            // remove and re-add that same object, which moves it to the end of the list.
            sameInfo = tInfo;
            // An entry equal to tInfo, by ControllerInfo's own equality, counts as a match before
            // any setting is compared.
            if (alterInfos.Contains(tInfo))return true;
            foreach (var info in alterInfos)
            {
                // Two entries only count as the same connection when ServiceURN and connection
                // mode both match. TCP then also needs equal address and port, and COM needs equal
                // port name, baud rate, data bits, parity and stop bits.
                if (info.ServiceURN == tInfo.ServiceURN && info.ConnectionSetting.ConnectionMode == tInfo.ConnectionSetting.ConnectionMode)
                {
                    switch (info.ConnectionSetting.ConnectionMode)
                    {
                        case ConnectionMode.TCP:
                            var tcpSet1 = info.ConnectionSetting as TCPConnectionSetting;
                            var tcpSet2 = tInfo.ConnectionSetting as TCPConnectionSetting;
                            if (tcpSet1 != null && tcpSet2 != null)
                            {
                                // Example: the same address on ports 502 and 503 does not match,
                                // so the loop goes on to the next entry.
                                conncetSame = (tcpSet1.IpAddress == tcpSet2.IpAddress && tcpSet1.Port == tcpSet2.Port);
                                if (conncetSame)
                                {
                                    sameInfo = info;
                                    return true;
                                }
                            }
                            break;
                        case ConnectionMode.COM:
                            var comSet1 = info.ConnectionSetting as SerialConnectionSetting;
                            var comSet2 = tInfo.ConnectionSetting as SerialConnectionSetting;
                            if (comSet1 != null && comSet2 != null)
                            {
                                // Example: the same port name at baud rates 9600 and 19200 does
                                // not match.
                                conncetSame = (comSet1.PortName == comSet2.PortName && comSet1.BaudRate == comSet2.BaudRate 
                                    && comSet1.DataBits == comSet2.DataBits && comSet1.Parity == comSet2.Parity
                                    && comSet1.StopBits == comSet2.StopBits );
                                if (conncetSame)
                                {
                                    sameInfo = info;
                                    return true;
                                }
                            }
                            break;
                        // For NETWORK, an equal ServiceURN and mode are enough; no settings are
                        // compared.
                        case ConnectionMode.NETWORK:
                            sameInfo = info;
                            return true;
                    }
                }
            }
            return false;
        }
        private void Controller_OnProcessVarChanged(ITempController sender, TVar[] processVars)
        {
            // Process-value events can arrive off the UI thread, so the work is marshalled onto it
            // before the message box is shown.
            UIHelper.UIThread(this, () =>
            {
                if (sender.PV != null)//首次接收到有效数据后提示
                {
                    // Detaches before the modal message, so later events no longer reach this
                    // handler. Each subscription yields one notice, with the value shown to 2
                    // decimals and its unit.
                    sender.OnProcessVarChanged -= this.Controller_OnProcessVarChanged;
                    IMessageBox.Show(string.Format("{0}\r\n   {1}: {2}{3}", 
                        StringsManager.GetString("Temperature_Sources_MsgConnected"),
                        StringsManager.GetString("LANTAFEN_Apps_SensorTest_IndicationTemperature"),
                        TextConverter.Format(sender.PV.Value, 2, true), sender.PV.Unit), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            });
        }
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // Warns when controllers are listed but no setpoint uses any. Any answer other than OK
            // keeps the form open.
            if (this.alternativeControllers.Count >0 && IsEmtry(this.setpointsRelationTempSources))
            {
                if(System.Windows.Forms.DialogResult.OK != 
                    IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgRemindNoTempSourceUsed"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), System.Windows.Forms.MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                {
                    return;
                }
            }
            //更新运行状态下基侧
            foreach (var pair in setpointsRelationTempSources)
            {
                // Writes into the HeatSourceInfo objects held in the dictionary. When they came
                // from the task in the constructor, these are the task's own relation objects.
                // Relations whose controller has no stored temperature keep their previous value.
                if (pair.Value != null && this.temperaturesSetAfterTest.ContainsKey(pair.Value.Id))
                {
                    pair.Value.SetTargetAfterTest = this.temperaturesSetAfterTest[pair.Value.Id];
                }
            }
            this._runningRelations = new Dictionary<int, HeatSourceInfo>();
            // Each running point takes its setpoint's relation through SetpointInfo.Index. Running
            // points on the same setpoint share one HeatSourceInfo, and null relations carry over
            // as null entries.
            foreach (var pii in task.RunningSetpoints.RunningPoints)
            {
                var oi = pii.SetpointInfo;
                if (this.setpointsRelationTempSources.ContainsKey(oi.Index))
                {
                    this._runningRelations[pii.RunningIndex] = this.setpointsRelationTempSources[oi.Index];
                }
            }
            // Setting DialogResult on the modal form closes it with OK.
            base.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        /// <summary>
        /// 初始化传感器控制混关系
        /// </summary>
        void InitializeTable()
        {
            // Clears and rebuilds the table. Column 0 shows each setpoint converted from Celsius
            // to 4 decimals, and column 1 shows the related controller.
            table.Clear();
            this.table.Size = new Size(500, 790);
            this.table.Location = new Point(5, 5);
            this.table.Parent = this;
            this.table.ForeColor = this.txtInfoClr;
            this.table.ColumnHeadAlwaysVisible = true;
            this.table.ColumnHeadHeight = 80;
            this.table.AddColumn(string.Format("{0} ({1})", StringsManager.GetString("LANTAFEN_Setpoint"),sysUnit.Name), 175, txtInfoClr, this.titleBackClr);
            this.table.AddColumn(StringsManager.GetString("LANTAFEN_Apps_SensorTest_AddTemperatureSource"), 320, txtInfoClr, this.titleBackClr);
            //更新表格
            for (int i = 0; i < setpoints.Count; i++)
            {
                string sourceName = string.Empty;
                // The row number i is used as the dictionary key, which matches keys set through
                // SetpointInfo.Index elsewhere.
                HeatSourceInfo relationSrc = this.setpointsRelationTempSources.ContainsKey(i) ?  this.setpointsRelationTempSources[i] : null;
                if (relationSrc != null )
                {
                    if (relationSrc != null)
                    {
                        sourceName = !string.IsNullOrEmpty(relationSrc.SN)? relationSrc.SN: relationSrc.Name;
                    }
                }
                // Even rows get DulBackClr and odd rows SingleBackClr, so rows 0, 1, 2 alternate
                // dark, darker, dark.
                TableRow row = this.table.AddRow(80, txtInfoClr, i % 2 == 0 ? DulBackClr : SingleBackClr,
                    new string[] { TextConverter.Format(sysUnit.ConvertFromCelsius(setpoints.GetSetpoint(i).Setpoint),4), sourceName});
                // An empty controller cell shows the add icon, inviting a tap.
                if (string.IsNullOrEmpty(sourceName))
                {
                    row[1].Image = ImagesManager.NewAdd;
                }
                else
                {
                    row[1].Image = null;
                }
                this.table.SetCellText(i, 1, sourceName, txtEditableClr);
                //行中相应单元的菜单响应
                table[i][1].OnTableCellClick -= this.TempSourceRelation_OnTableCellClick;
                //注册单元单击后响应
                table[i][1].OnTableCellClick += this.TempSourceRelation_OnTableCellClick;
            }
        }

        /// <summary>
        /// 测试传感器运行情况窗体加载响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RunningPointRelateTempSourceForm_Load(object sender, EventArgs e)
        {
            // Auto-assignment is offered only when controllers are listed, no setpoint has one
            // yet, and the operator answers OK.
            if(this.alternativeControllers.Count >0 && IsEmtry(this.setpointsRelationTempSources))
            {
                if( System.Windows.Forms.DialogResult.OK ==
                    IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgAskUseActiveTempSource"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), System.Windows.Forms.MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                {
                    //考虑替补量程，建立传感器/设定与控温设备间的关联关系
                    for (int i = 0; i < this.setpoints.Count; i++)
                    {
                        foreach(var srcInfo in this.alternativeControllers)
                        {
                            // The range must strictly contain the setpoint, and each later
                            // matching controller overwrites the earlier one. With ranges −40..150
                            // and 0..100 and a setpoint of 50, the second controller is kept; a
                            // setpoint of 100 would not match 0..100 at all.
                            if(srcInfo.Range.LRV < this.setpoints.SetpointsInfo[i].Setpoint && srcInfo.Range.URV>this.setpoints.SetpointsInfo[i].Setpoint)
                            {
                                this.setpointsRelationTempSources[i] = new HeatSourceInfo( srcInfo);
                            }
                        }
                    }
                }
            }
            // Built after auto-assignment, so the table shows any relations just created.
            this.InitializeTable();
        }

        private static bool IsEmtry(Dictionary<int, HeatSourceInfo> data)
        {
            // Returns true for a null or empty dictionary, or when no value is non-null with a
            // non-empty Id string.
            if (data == null) return true;
            if (data.Count == 0) return true;
            foreach(var item in data)
            {
                if (item.Value != null && !string.IsNullOrEmpty( item.Value.Id.ToString()))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 指定设定点、指定温控设备的单击响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TempSourceRelation_OnTableCellClick(object sender, EventArgs e)
        {
            TableCell cell = sender as TableCell;
            if (cell != null)
            {
                // The clicked row number is taken as the setpoint index for both the lookup and
                // the dictionary key.
                int spIndex = cell.RowNumber;
                var sp = task.Config.SetpointsInfo.GetSetpoint(spIndex);
                // Position of the setpoint's current controller in alternativeControllers. It is
                // −1 when the relation is null or the controller is not listed, and the fixed 5
                // when the setpoint has no key.
                int selectedIndex = this.setpointsRelationTempSources.ContainsKey(spIndex) ? alternativeControllers.FindIndex(x => setpointsRelationTempSources[spIndex] != null && x.Id.Equals(setpointsRelationTempSources[spIndex].Id)) : 5;
                // The menu is kept in the static Entity, which ItemTappedEventHandler reads back
                // and the Closing handler clears.
                ControllerOptionalMenu.Entity = new ControllerOptionalMenu(sp, alternativeControllers, selectedIndex, 370, 0, 80, this.ItemTappedEventHandler);
                // Anchors at the row's right edge and vertical centre, subtracting the scroll
                // position so a scrolled row maps to its visible place.
                Point point = table.PointToScreen(new Point(cell.Row.Rect.Right, (cell.Row.Rect.Top + cell.Row.Rect.Bottom) / 2 - table.VScroller.Pos));
                // Centres the menu on the anchor, then clamps it inside the form. With an anchor
                // at Y 30 and a height of 200, Top would be −70 and is clamped to 0.
                ControllerOptionalMenu.Entity.Location = new Point(point.X, point.Y - ControllerOptionalMenu.Entity.Height / 2);
                ControllerOptionalMenu.Entity.Title = StringsManager.GetString("LANTAFEN_Apps_SelectedTempSource");
                if (ControllerOptionalMenu.Entity.Top < 0)
                {
                    ControllerOptionalMenu.Entity.Top = 0;
                }
                if (ControllerOptionalMenu.Entity.Bottom > this.Bottom)
                {
                    ControllerOptionalMenu.Entity.Top = this.Bottom - ControllerOptionalMenu.Entity.Height;
                }
                // Recomputed after clamping so the arrow still points at the row; in the example
                // above, ArrowY becomes 30.
                ControllerOptionalMenu.Entity.ArrowY = point.Y - ControllerOptionalMenu.Entity.Top;
                ControllerOptionalMenu.Entity.Show(null, MenuPopupDirection.Right);
            }
        }
        /// <summary>
        /// 单元菜单的关包单击响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ItemTappedEventHandler(object sender, EventArgs e)
        {
            // A radio item whose Tag is a ControllerInfo assigns that controller to the setpoint
            // held by the menu; any other item clears the relation to null.
            ucRadioItem item = sender as ucRadioItem;
            if (item != null)
            {
                SetpointInfo setpointInfo = ControllerOptionalMenu.Entity.CurrentSetpointInfo;
                if (item.Tag != null && item.Tag is ControllerInfo)
                {
                    ControllerInfo info = item.Tag as ControllerInfo;
                    if (info.Range != null && info.Range.Unit is TemperatureUnit )
                    {
                        // The range is converted to Celsius and compared inclusively with the
                        // setpoint. A setpoint outside it asks for confirmation, and No returns
                        // with the menu still open and nothing changed.
                        if(setpointInfo.Setpoint >= TemperatureUnit.ConvertToCelsius( info.Range.LRV,(info.Range.Unit as TemperatureUnit)) && setpointInfo.Setpoint <= TemperatureUnit.ConvertToCelsius( info.Range.URV, (info.Range.Unit as TemperatureUnit)))
                        {
                            //工作在量程内小心继续
                        }
                        else
                        {
                            if (System.Windows.Forms.DialogResult.No ==
                                IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgAskUseOverrangeController"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                            {
                                return;
                            }
                        }
                    }
                    // Updates the cell and the dictionary together, so the table and the relations
                    // stay in step.
                    table[setpointInfo.Index][1].Image = null;
                    table.SetCellText(table[setpointInfo.Index][1], !string.IsNullOrEmpty(info.SN)? info.SN:info.Name, this.txtEditableClr);
                    // Stores a new HeatSourceInfo built from the controller instead of the
                    // ControllerInfo itself.
                    setpointsRelationTempSources[setpointInfo.Index] = new HeatSourceInfo( info);
                }
                else
                {
                    table[setpointInfo.Index][1].Image = ImagesManager.NewAdd;
                    table.SetCellText(table[setpointInfo.Index][1], NotRelation, this.txtEditableClr);
                    setpointsRelationTempSources[setpointInfo.Index] = null;
                }
                // Hidden only after a choice is applied, or after an in-range or confirmed pick.
                ControllerOptionalMenu.Entity.Hide();
            }
        }
        /// <summary>
        /// 测试传感器运行情况窗体关闭响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RunningPointRelateTempSourceForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Drops the static menu reference so a later form instance builds its own.
            ControllerOptionalMenu.Entity = null;
        }
    }
}
