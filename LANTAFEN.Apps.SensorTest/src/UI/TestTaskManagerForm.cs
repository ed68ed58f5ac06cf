/*
 * Shows every saved test configuration as a tile in a scrolling grid and starts test runs from
 * those tiles. Selecting a tile loads the full configuration, offers to resume cached readings,
 * and otherwise runs the edit process and then the test; Add builds a new configuration the same
 * way, and Delete removes configuration files after an optional password check. The shared status
 * bar's settings button and this form's exit button are attached in Load, detached while a test
 * form is shown modally, reattached afterwards, and released in Closing. The grid is rebuilt from
 * storage after every action, so it always follows the files on disk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LANTAFEN.Core;
using LANTAFEN.Core.Settings;
using LANTAFEN.Module.Electric.Enums;
using LANTAFEN.Module.Channels;
using LANTAFEN.UI.Base;
using LANTAFEN.UI.Components;
using LANTAFEN.UI.DataManager.UI;
using LANTAFEN.Windows;
using LANTAFEN.Windows.Forms;
using SelreFen.OS;
using SelreFen.SensorLib;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.UI.Running;
using LANTAFEN.Resources;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public partial class TestTaskManagerForm : ucForm
    {
        
        /// <summary>
        /// Replaced wholesale on each refresh and handed to the delete form, so it reflects the
        /// configuration files as of the last refresh.
        /// </summary>
        private List<TestConfigSimple> tftConfigList = new List<TestConfigSimple>();
        private ucGridView grid=null;
        /// <summary>
        /// Created here but placed on the shared status bar only in Load; it is taken off during
        /// test runs and disposed in Closing.
        /// </summary>
        private ucToolButton btnExit=new ucToolButton();
        /// <summary>
        /// Built in Load and disposed in Closing; while it is null, tapping the settings button
        /// shows nothing.
        /// </summary>
        private ucContextMenu menu = null;
        private static SolidBrush selectedBrush = new SolidBrush(ThemesManager.Theme.AccentColor);

        private Font gridSecondFont = new Font("Lucida Sans Unicode", 18);
        public TestTaskManagerForm()
        {   
            // Must run first, because the grid below is parented to ucPanel, which is created
            // here.
            InitializeComponent();
            btnAdd.Image = ImagesManager.File_Add;
            btnDelete.Image = ImagesManager.File_DeleteMgr;
            tftConfigList = TestConfig.GetAllConfig();
            #region Initial grid
            // With these settings, four items of 284 pixels plus three gaps of 3 and a left margin
            // of 4 come to 1149 pixels, which fits the grid's 1160-pixel width.
            grid = new ucGridView();
            grid.Location = new Point(5, 10);
            grid.Size = new Size(1160, 715);
            grid.ItemHSpace = 3;                                    //Item的水平间隔
            grid.ItemVSpace = 4;                                    //Item的垂直间隔
            grid.Columns = 4;                                       //Grid有几列
            grid.MarginTop = 4;                                     //第一行距离顶部的距离
            grid.MarginLeft = 4;                                    //第一列距离左面的距离
            grid.ItemWidth = 280 + 4;                               //每个Item的宽度
            grid.ItemHeight = 150;                                  //每个Item的高度
            grid.Style = GVStyle.ShowVScroller;        //VScroller可见
            // Tiles are painted by grid_OnDrawGrid, and tapping a tile starts the load, edit and
            // run flow in grid_OnSingleSelectedChanged.
            grid.OnDrawGrid += new ucGridView.OnDrawGridHandler(grid_OnDrawGrid);
            grid.Parent = ucPanel;
            grid.Font = new System.Drawing.Font("Lucida Sans Unicode", 14, System.Drawing.FontStyle.Bold);
            grid.OnSingleSelectedChanged += new OnSingleSelectedChangedHandler(grid_OnSingleSelectedChanged);
            InitializeGridList();
            RefreshItems();
            #endregion


            // Sits at x = 1175 on the status bar once Load makes the status bar its parent.
            btnExit.Size = new System.Drawing.Size(100, 78);
            btnExit.Location = new Point(1175, 0);
            btnExit.IsLeftBorder = true;
            btnExit.Image = ImagesManager.Back;
            btnExit.TransParent = true;
            btnExit.Tapped += new EventHandler(Cancel_Tapped);
        }

        /// <summary>
        /// Each menu entry is paired with the handler that runs when it is tapped.
        /// </summary>
        private ucContextMenu GetContextMenu()
        {
            Dictionary<string, EventHandler> menuVsEve = new Dictionary<string, EventHandler>();
            menuVsEve.Add("LANTAFEN_Setup_DataManager", new EventHandler(MenuRecordFileManager_Tapped));
            menuVsEve.Add("LANTAFEN_Setup_DisplaySettings", new EventHandler(MenuDisplaySetup_Tapped));
            return new ucContextMenu(menuVsEve);

        }

        private void MenuRecordFileManager_Tapped(object sender, EventArgs e)
        {
            // Shown modally; the using block disposes the form once the dialog returns.
            using (TestResultManagerForm frm = new TestResultManagerForm(DataStorageHelper.DataSaveDic,DataStorageHelper.GetStr))
            {
                frm.Title=StringsManager.GetString(Strings.LANTAFEN_Apps_SensorTest);
                frm.ShowDialog(); 
            }
        }

        private void MenuDisplaySetup_Tapped(object sender, EventArgs e)
        {
            using (DisplaySettingsForm frm = new DisplaySettingsForm(NPLCType.NPLCType_1, false))
            {
                frm.ShowDialog();
            }

        }

        /// <summary>
        /// Places the menu just below the tapped button by converting the point (Left - 2, Height)
        /// to screen coordinates, and moves the menu only when that point has changed.
        /// </summary>
        private void btnSettings_Tapped(object sender, EventArgs e)
        {
            ucButton btnControl = sender as ucButton;
            Point p = btnControl.PointToScreen(new Point(btnControl.Left - 2, btnControl.Height ));

            p.X = p.X;
            // Check not showed first.
            if (menu != null)
            {
                if (!menu.Location.Equals(p)) menu.Location = p;
                menu.Show(btnControl);
            }
        }

        private void Cancel_Tapped(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString(Strings.LANTAFEN_Apps_Msg_ExitApp), StringsManager.GetString(Strings.LANTAFEN_Apps_SensorTest), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // Setting DialogResult on a form shown with ShowDialog closes it and returns
                // Cancel to the caller; choosing Cancel in the prompt leaves the form open.
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Reloads the summaries from storage, then rebuilds the grid with keys "Item0", "Item1"
        /// and so on. The draw and selection handlers expect each item's BindingContext to be a
        /// TestConfigSimple.
        /// </summary>
        private void RefreshItems()
        {
            tftConfigList = TestConfig.GetAllConfig();
            List<string> keys = new List<string>();
            List<object> values = new List<object>();
            for (int i = 0; i < tftConfigList.Count; i++)
            {
                keys.Add("Item" + i );
                values.Add(tftConfigList[i]);
            }
            // Resets the scroll position to the top before the items are replaced.
            grid.VScroller.Pos = 0;
            grid.Initialize(keys, values, 0);
            grid.Invalidate();


        }

        /// <summary>
        /// For a 284 by 150 item, the tile layout works out as: ItemWidth 254, ModelHeight 80,
        /// textWidth 194, nameHeight 60 and TimeHeight 45. The text column starts 65 pixels right
        /// of ItemLeft.
        /// </summary>
        private void grid_OnDrawGrid(Graphics g, GVItem item, bool isActive, Color textClr)
        {
            int ItemLeft = item.Rect.Left + 10;
            int ItemWidth = item.Rect.Width - 30;
            int ModelHeight = item.Rect.Height / 2 + 5;
            int textWidth = item.Rect.Width - 10 - ModelHeight;
            int nameHeight = item.Rect.Height * 2 / 5;
            int TimeHeight = item.Rect.Height * 3 / 10;
            // Uses the text colour supplied by the grid and is disposed at the end, whatever the
            // item's type.
            SolidBrush ItemTextbrush = new SolidBrush(textClr);

            // Items whose context is not a TestConfigSimple are left blank.
            if ( item.BindingContext is TestConfigSimple )
            {
                TestConfigSimple mModel = item.BindingContext as TestConfigSimple;
                // The image is stretched across the top half of the tile; the creator, time and
                // name are then drawn over it at offsets 0, 50 and 90 from the top.
                GraphicsHelper.DrawImageWithDefaultColorKey(g, ImagesManager.EnvironmentalTemperatureFieldTest,
                                                           new Rectangle(ItemLeft, item.Rect.Top + 10, ItemWidth,
                                                            item.Rect.Height / 2
                                                            ),
                                                            LANTAFEN.Windows.Forms.Alignment.TopStretch);
                StringFormat textFormat = new StringFormat() { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center };
                // Win32 DrawText flags: truncate long text with an ellipsis and centre it
                // vertically.
                int textFlags = Native.DT_END_ELLIPSIS | Native.DT_WORD_ELLIPSIS;
                textFlags = textFlags | Native.DT_VCENTER;
                Font creatorFont = new Font("Lucida Sans Unicode", 20, FontStyle.Bold);
                Font timeFont = new Font("Lucida Sans Unicode", 14);
                Font nameFont = new Font("Lucida Sans Unicode", 24, FontStyle.Bold);
                Native.DrawText(g, mModel.Creator, creatorFont, Color.Orange, new Rectangle(ItemLeft + 65, item.Rect.Top, textWidth, nameHeight), textFlags);
                // Prints the last update time as year-month-day and 24-hour hour:minute.
                g.DrawString(mModel.LastUpdateTime.ToString("yyyy-MM-dd HH:mm"),timeFont,ItemTextbrush,new RectangleF(ItemLeft+65,item.Rect.Top+50,textWidth,TimeHeight),textFormat );
                Native.DrawText(g, mModel.ConfigName, nameFont, Color.YellowGreen, new Rectangle(ItemLeft + 65, item.Rect.Top + 90, textWidth, nameHeight), textFlags);
                // The fonts and the string format are created on every paint and released here.
                creatorFont.Dispose();
                timeFont.Dispose();
                nameFont.Dispose();
                textFormat.Dispose();
            }
            ItemTextbrush.Dispose();
            
        }

        /// <summary>
        /// Only the loaded configuration is edited or run; after any outcome the grid is rebuilt,
        /// so edits, new files and deletions show up.
        /// </summary>
        private void grid_OnSingleSelectedChanged(ucGridView sender, GVItem selItem, GVItem prevItem)
        {
            
            if (selItem.BindingContext is TestConfigSimple)
            {
                TestConfigSimple mConfig = selItem.BindingContext as TestConfigSimple;

                // The grid holds only summaries, so the full configuration is read from the
                // summary's file.
                TestConfig testconfig = TestConfig.Load(mConfig.IFileInfo.FullName);
                // True means a cached run was resumed, so editing is skipped. False covers three
                // cases: no cache, a declined resume, or a deleted cache.
                if (CheckUnfinishedTest(testconfig))
                {
                }
                else
                {
                    // With isNew false, the loaded configuration is edited; the ref parameter lets
                    // the edit process replace the instance before it is run.
                    if (StartConfigEditProcess(ref testconfig, false))
                    {
                        if (testconfig != null)
                        {
                            TestRunning(testconfig, null);
                        }
                    }
                }
                RefreshItems();
            }
        }

        /// <summary>
        /// Fills the grid from the list loaded in the constructor without reading storage again.
        /// </summary>
        private void InitializeGridList()
        {
            List<string> keys = new List<string>();
            List<object> values = new List<object>();
            for (int i = 0; i < tftConfigList.Count; i++)
            {
                keys.Add("Item" + i);
                values.Add(tftConfigList[i]);
            }
            grid.VScroller.Pos = 0;
            grid.Initialize(keys, values, 0);
            grid.Invalidate();
        }

        /// <summary>
        /// A null data starts a new run, and a non-null data resumes cached readings. The run
        /// passes two gates first: the module check, then the pre-test step. Which test form is
        /// used depends on the type of the channel configuration.
        /// </summary>
        private void TestRunning(TestConfig config,TestData data)
        {

            if (CheckOnlineFunctionModules(config))
            {
                if (PreTestRunning(config))
                {
                    // The SPRT form leaves the status bar where it is; the other branch moves the
                    // status bar into the test form.
                    if (config.TestChannelInfoConfig is SprtDUTConfig)
                    {
                        using (SPRTTestForm frm = new SPRTTestForm(config,data))
                        {
                            //关闭状态栏的菜单
                            ucStatusBar.Entity.btnSettings.Tapped -= new EventHandler(btnSettings_Tapped);
                            // The settings button and the exit button are removed from the status
                            // bar so they cannot be used while the test form is open.
                            ucStatusBar.Entity.btnSettings.Parent = null;
                            btnExit.Parent = null;
                            // Blocks until the test form closes; the controls are restored only
                            // after that.
                            frm.ShowDialog();
                            //打开状态栏的菜单
                            ucStatusBar.Entity.btnSettings.Parent = ucStatusBar.Entity;
                            // Restores the position that Load sets; Closing moves the button to 32
                            // instead.
                            ucStatusBar.Entity.btnSettings.Top = 12;
                            // The handler is removed before it is added, so only one subscription
                            // remains. Delegates for the same method and target compare equal,
                            // which is why a new delegate instance can remove the old one.
                            ucStatusBar.Entity.btnSettings.Tapped -= new EventHandler(btnSettings_Tapped);
                            ucStatusBar.Entity.btnSettings.Tapped += new EventHandler(btnSettings_Tapped);
                            ucStatusBar.Entity.btnSettings.Visible = true;
                            ucStatusBar.Entity.btnSettings.Enabled = true;
                            btnExit.Parent = ucStatusBar.Entity;
                        }
                    }
                    else
                    {
                        using (SensorTestForm frm = new SensorTestForm(config,data))
                        {
                            //显示状态栏
                            Control parent = ucStatusBar.Entity.Parent;
                            // Reparents the shared status bar into the test form so it shows
                            // there; the previous parent is saved so it can be restored after the
                            // dialog.
                            ucStatusBar.Entity.Parent = frm;
                            //关闭状态栏的菜单
                            ucStatusBar.Entity.btnSettings.Tapped -= new EventHandler(btnSettings_Tapped);
                            ucStatusBar.Entity.btnSettings.Parent = null;
                            btnExit.Parent = null;
                            frm.ShowDialog();
                            //隐藏状态栏
                            ucStatusBar.Entity.Parent = parent;
                            //打开状态栏的菜单
                            ucStatusBar.Entity.btnSettings.Parent = ucStatusBar.Entity;
                            ucStatusBar.Entity.btnSettings.Top = 12;
                            ucStatusBar.Entity.btnSettings.Tapped -= new EventHandler(btnSettings_Tapped);
                            ucStatusBar.Entity.btnSettings.Tapped += new EventHandler(btnSettings_Tapped);
                            ucStatusBar.Entity.btnSettings.Visible = true;
                            ucStatusBar.Entity.btnSettings.Enabled = true;
                            btnExit.Parent = ucStatusBar.Entity;
                        }
                    }
                }
            }
            else
            {
                // Shown when a required module is offline or belongs to the wrong category.
                IMessageBox.Show(StringsManager.GetString(Strings.LANTAFEN_Apps_MsgModuleNotOnlie), StringsManager.GetString(Strings.LANTAFEN_Apps_SensorTest), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            
        }

        /// <summary>
        /// SPRT configurations with no setpoint using ComparisonMethod pass at once. Otherwise,
        /// every non-zero module index from TestModules(0) must be online and match the
        /// configuration's TestModuleCategory. For example, with indexes {0, 3}, index 0 is skipped
        /// and module 3 must be found with the right category; an empty list passes.
        /// </summary>
        private bool CheckOnlineFunctionModules(TestConfig config)
        {
            List<FunctionModule> onlineModules = FunctionManager.Entity.GetAllModules();
            if (config.TestChannelInfoConfig.TestType == TestSensorType.SPRT)
            {
                if (config.SetpointsInfo.SetpointsInfo.Find(x => x.TestMethod == SPRTTestMethod.ComparisonMethod) == null)
                {
                    return true;
                }
            }

            List<byte> modules = config.TestModules(0);
            FunctionModule foundModule;
            foreach (byte moduleIndex in modules)
            {
                if (moduleIndex != 0)
                {
                    foundModule = onlineModules.Find(x => x.ModuleIndex == moduleIndex);
                    if (foundModule == null)
                    {
                        return false;
                    }
                    else
                    {
                        if (foundModule.ElectricModule.Category != config.TestChannelInfoConfig.TestModuleCategory) return false;
                    }
                }
            }
            return true;

        }

        /// <summary>
        /// 试验前准备，如果返回true则完成
        /// </summary>
        private bool PreTestRunning(TestConfig config)
        {
            // A null configuration never runs. When NeedPreTest is set, only OK in the pre-run
            // form lets the test go ahead.
            if (config == null) return false;
            bool ret = false;
            if (config.TestChannelInfoConfig.NeedPreTest)
            {
                using (PreRunTestForm frm = new PreRunTestForm(config))
                {
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        ret = true;
                    }
                }
            }
            else
            {
                ret = true;
            }
            return ret;
        }

        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            // The password prompt appears only when profile security is on and a password is set;
            // a failed check cancels the delete, and an empty password skips the check.
            if (SystemSettings.EnableApplicationProfileSecurity)
            {
                string pwd = SystemSettings.DataPassword;
                if (!string.IsNullOrEmpty(pwd))
                {
                    if (!AuthorityManagerHelper.CheckPassword(pwd)) return;
                }
            }
            // The delete form receives the current list and a confirm callback; the grid is
            // refreshed after the dialog closes, whatever happened.
            using (TestTaskDeleteForm frm = new TestTaskDeleteForm(tftConfigList, new OnConfirmTappedEventHandler(DeleteSelectedTapped)))
            {
                frm.Title = StringsManager.GetString(Strings.LANTAFEN_Sensor_Delete);
                frm.ShowDialog();
                RefreshItems();
            }
        }

        /// <summary>
        /// Returns true only if the user confirms and every selected file is deleted. If a deletion
        /// throws, files removed before it stay deleted, a warning is shown and false is returned.
        /// </summary>
        private bool DeleteSelectedTapped(List<TestConfigSimple> selectedItems)
        {
            if (IMessageBox.Show(StringsManager.GetString(Strings.LANTAFEN_Setup_MsgAskDataDelete), StringsManager.GetString(Strings.LANTAFEN_Apps_SensorTest), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {

                try
                {
                    foreach (TestConfigSimple item in selectedItems)
                    {
                        item.IFileInfo.Delete();
                    }
                    return true;
                }
                catch
                {
                    IMessageBox.Show(StringsManager.GetString(Strings.LANTAFEN_Setup_MsgDeleteFailed), StringsManager.GetString(Strings.LANTAFEN_Apps_SensorTest), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            return false;
        }

        private void btnAdd_Tapped(object sender, EventArgs e)
        {
            TestConfig config = null;
            // The configuration starts as null and is built inside the edit process; the test runs
            // only if editing succeeds and yields a configuration. The grid is refreshed in every
            // case.
            if (StartConfigEditProcess(ref config, true))
            {
                if (config != null)
                {
                    TestRunning(config, null);
                }
            }

            RefreshItems();
        }

        private void TestTaskManagerForm_Load(object sender, EventArgs e)
        {
            // Puts this form's exit button and the settings button on the shared status bar,
            // builds the menu, and subscribes to screen-lock changes; Closing undoes each of these
            // steps.
            btnExit.Parent = ucStatusBar.Entity;
            ucStatusBar.Entity.btnSettings.Parent = ucStatusBar.Entity;
            ucStatusBar.Entity.btnSettings.Top = 12;
            ucStatusBar.Entity.btnSettings.Tapped += new EventHandler(btnSettings_Tapped);
            ucStatusBar.Entity.btnSettings.Visible = true;
            menu  = GetContextMenu();
            ScreenLocker.Entity.OnScreenLockChanged +=new OnScreenLockChangedEventHandler(Entity_OnScreenLockChanged);
        }

        private void TestTaskManagerForm_Closing(object sender, CancelEventArgs e)
        {
            // Detached before disposal so the shared status bar no longer holds it.
            btnExit.Parent = null;
            btnExit.Dispose();

            if (menu != null) menu.Dispose();

            // Hides the shared settings button and unsubscribes, leaving the status bar without
            // this form's menu.
            ucStatusBar.Entity.btnSettings.Top = 32;
            ucStatusBar.Entity.btnSettings.Tapped -= new EventHandler(btnSettings_Tapped);
            ucStatusBar.Entity.btnSettings.Visible = false;
            ScreenLocker.Entity.OnScreenLockChanged -= new OnScreenLockChangedEventHandler(Entity_OnScreenLockChanged);
            
        }


        void Entity_OnScreenLockChanged(bool locked)
        {
            // The lock update runs through UIHelper.UIThread; the second delegate removes this
            // handler from the screen locker.
            UIHelper.UIThread(this, delegate
            {
                //如果锁屏，则该窗体所有按钮都处于锁定状态
                LANTAFEN.Windows.Utils.LockControls(this, locked);
                //将自己的状态栏的锁定状态设置为假，并更新图片。
                ucStatusBar.Entity.btnLock.Locked = false;
                // Shows the lock image while unlocked and the unlock image while locked.
                ucStatusBar.Entity.btnLock.Image = !locked ? ImagesManager.MainScreen_Lock : ImagesManager.MainScreen_UnLock;

            }, delegate
            {
                ScreenLocker.Entity.OnScreenLockChanged -= new OnScreenLockChangedEventHandler(Entity_OnScreenLockChanged);
            });

        }

        private bool CheckUnfinishedTest(TestConfig config)
        {
            // Returns false when the configuration is null or IsUpdateToNew is set, when no cached
            // data is read, or when the user declines to resume. Returns true only after resuming
            // through TestRunning.
            if (config ==null||config.IsUpdateToNew) return false;
            TestData data;
            if (DataStorageHelper.Entity.ReadTempReadingData(config.ConfigFileName, out data))
            {
                if (data != null)
                {
                    DialogResult dr = IMessageBox.Show(StringsManager.GetString(Strings.LANTAFEN_Apps_MsgAskToContinueCache),
                        StringsManager.GetString(Strings.LANTAFEN_Apps_SensorTest), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {

                        TestRunning(config, data);

                        // Finished, return.
                        return true;
                    }
                    else
                    {
                        dr = IMessageBox.Show(StringsManager.GetString(Strings.LANTAFEN_Apps_MsgConfimDeleteCache),
                                              StringsManager.GetString(Strings.LANTAFEN_Apps_SensorTest), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (dr == DialogResult.Yes)
                        {
                            // Once the cache is deleted, the next selection of this configuration
                            // no longer asks to resume.
                            DataStorageHelper.Entity.DeleteTempFile(config.ConfigFileName);
                        }
                    }
                    // Nothing to do. Creat new.


                }
            }
            return false;
        }
        /// <summary>
        /// 进入配置编辑过程，如果返回true则完成config可以被进入测试过程
        /// </summary>
        private bool StartConfigEditProcess(ref TestConfig config, bool isNew)
        {

            // For a new configuration, cancelling probe selection or failing PreSetupSelected
            // aborts with false. For both new and existing configurations, the standard resistance
            // is then updated, and the channel configuration's StartConfigEdit gives the result
            // and may replace the configuration through ref.
            if (isNew)
            {

                config = new TestConfig(2);
                using (ProbeTypeSelectForm frm = new ProbeTypeSelectForm())
                {
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        config = TestConfig.CreateTestConfig(frm.ProbeType);
                    }
                    else return false;
                }

                if (!config.PreSetupSelected())
                {
                    return false;
                }
                
            }
            config.UpdateStandardRes();
            // The return value of StartConfigEdit decides whether the caller goes on to run the
            // test.
            return config.TestChannelInfoConfig.StartConfigEdit(ref config);

        }


    }
}
