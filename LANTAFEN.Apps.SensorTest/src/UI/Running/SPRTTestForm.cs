/*
 * Runs the SPRT calibration screen: a paged, owner-drawn list of temperature setpoints on the left
 * and, for the selected setpoint, one list-view row per test channel showing sensor name, serial
 * number, first measured resistance and a completed mark. The constructor wraps the config and
 * data in a SprtRunningManager, selects the first setpoint and wires the list callbacks, then
 * fills the rows through OnSelectPointInfoChanned. currentPointsInfo is the shared selection that
 * drawing, the tail arrow, row refresh and row taps all read. Tapping a channel row opens a
 * per-channel running dialog for fixed-point setpoints or starts a comparison run for comparison
 * setpoints. After either kind of run testManager.IsSaved becomes false, and the exit button uses
 * that flag to decide whether to ask before leaving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using LANTAFEN.Resources.Themes;
using LANTAFEN.Resources;
using LANTAFEN.Core;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;
using SelreFen.Conversion;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.UI.Result;
using ucListView = LANTAFEN.Windows.Forms.ListView;

namespace LANTAFEN.Apps.SensorTest.UI.Running
{
	/// <summary>
	///SPRT运行测试窗体
	/// </summary>
	public partial class SPRTTestForm : ucForm
	{
		/// <summary>
		/// Setpoints are stored in Celsius; this unit converts them for display and names the
		/// caption. The constructor replaces this default with the system setting.
		/// </summary>
		SelreFen.Application.Core.TemperatureUnit sysUnit = SelreFen.Application.Core.TemperatureUnit.C;
		/// <summary>
		/// Not readonly because StartCompareRunning receives this field by ref and may replace the
		/// manager it holds.
		/// </summary>
		SprtRunningManager testManager = null;
		LANTAFEN.Windows.Forms.ucToolButton btnTempSave;
		/// <summary>
		/// The constructor reassigns this to the config's own setpoint list, so list-box items are
		/// the same objects as those in the config.
		/// </summary>
		readonly List<SetpointInfo> pointsInfo = new List<SetpointInfo>();
		private ucListBox lbxSetpoints = new ucListBox();
		ucListView.ucListView lsvUUTs = new ucListView.ucListView();
		/// <summary>
		/// Every channel loop and AddEmptyRows dereference this, so the config's channel info must
		/// be a SprtDUTConfig.
		/// </summary>
		readonly SprtDUTConfig dutConfig = null;
		/// <summary>
		/// Compared by reference against list items; null when there are no setpoints, which hides
		/// the compare button and leaves result columns blank.
		/// </summary>
		private SetpointInfo currentPointsInfo = null;
		private Color iGreen = Color.FromArgb(0, 176, 80);
		/// <summary>
		/// Static, so it is created once from the theme colour when the type is first used and is
		/// shared by every instance of the form.
		/// </summary>
		private static SolidBrush selectedBrush = new SolidBrush(ThemesManager.Theme.TabControlFocusedForeClr);

		/// <summary>
		/// 运行控制界面
		/// </summary>
		public SPRTTestForm(TestConfig config, TestData data)
		{
			// Must run first so the designer controls exist before the constructor changes them.
			InitializeComponent();
			sysUnit = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit;
			this.testManager = new SprtRunningManager(new TaskInfo(config), data);
			this.pointsInfo = this.testManager.TaskInfo.Config.SetpointsInfo.SetpointsInfo;
			// Defaults the selection to the first setpoint, or null for an empty list.
			this.currentPointsInfo = this.pointsInfo != null && this.pointsInfo.Count > 0 ? this.pointsInfo[0] : null;
			this.dutConfig = this.testManager.TaskInfo.Config.TestChannelInfoConfig as SprtDUTConfig;
			// Paired with ResumeLayout(false) at the end so the many size and position changes
			// cause no intermediate layouts.
			this.SuspendLayout();

			btnTempSave.Image = ImagesManager.File_Save;

			lblStartHead.Transparent = false;
			lblSetpoint.Transparent = false;

			this.lblSetpoint.Text = string.Format("{0}({1})", StringsManager.GetString("LANTAFEN_Setpoint"), this.sysUnit.Name);
			this.lblSetpoint.Font = new Font("Lucida Sans Unicode", 20f, FontStyle.Bold);

			this.lblSetpoint.BackColor = this.iGreen;
			this.lblStartHead.ForeColor = Color.FromArgb(234, 112, 13);

			ucListBox _pointsList = lbxSetpoints;
			_pointsList.Size = new Size(285, 660);
			_pointsList.Location = new Point(5, 140);
			_pointsList.ItemHeight = 80;
			// The list box pages through this many items, asking lbxSetpoints_GetPageData for each
			// range it needs.
			_pointsList.TotalItemCount = this.pointsInfo.Count;
			_pointsList.ItemStyle = ListItemStyle.Style4;
			_pointsList.GetData = new ucListBox.GetDataHandler(lbxSetpoints_GetPageData);
			_pointsList.DrawItem = new ucListBox.DrawItemHandler(lbxSetpoints_DrawItem);
			_pointsList.OnItemClicked = new ucListBox.OnItemClickedHanlder(lbxSetpoints_OnItemClicked);
			_pointsList.GetTailImage = new ucListBox.GetTailImageHandler(lbxSetpoints_GetTailImage);
			// Setting Parent adds the list box to this form's controls.
			_pointsList.Parent = this;
			_pointsList.BackColor = ThemesManager.Theme.TabControlBackClr;
			_pointsList.ForeColor = ThemesManager.Theme.TabControlForeClr;

			ucListView.ucListView _lvMemberInfo = lsvUUTs;
			_lvMemberInfo.Size = new Size(830, 550);
			_lvMemberInfo.Location = new Point(320, 130);
			_lvMemberInfo.ColumnHeadAlwaysVisible = true;
			_lvMemberInfo.AddOperationColumn(StringsManager.GetString("LANTAFEN_Sensor_SensorType"), 200, Alignment.MiddleCenter);
			_lvMemberInfo.AddOperationColumn(StringsManager.GetString("LANTAFEN_SN"), 200, Alignment.MiddleCenter);
			_lvMemberInfo.AddOperationColumn(string.Format("{0}(Ω)", StringsManager.GetString("LANTAFEN_Calibration_MeasuredValue")), 200, Alignment.MiddleCenter);
			_lvMemberInfo.AddOperationColumn(StringsManager.GetString("LANTAFEN_Apps_SensorTest_Progress"), 230, Alignment.MiddleRight);
			_lvMemberInfo.RowHeight = 80;
			_lvMemberInfo.Parent = this;
			// Creates one row per channel up front so SetRowData(i, …) always has a row for each
			// channel index.
			_lvMemberInfo.AddEmptyRows(this.dutConfig.TestChannelsInfo.Count);
			_lvMemberInfo.OnListViewItemTapped += new ucListView.ucListView.OnListViewItemTappedHandler(lsvUUTs_OnListViewItemTapped);

			// Fills the rows for the initially selected setpoint and sets the start caption and
			// button visibility.
			OnSelectPointInfoChanned();

			btnIndexing.Image = ImagesManager.AutoStep_NextStep;
			this.btnCompareStart.Image = ImagesManager.Start;
			// With DialogResult None the exit tap does not close the form by itself;
			// TopButton_Tapped decides.
			this.toolBar.TopButton.DialogResult = DialogResult.None;
			this.toolBar.TopButton.Tapped += new EventHandler(TopButton_Tapped);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Closes at once when results are saved; otherwise closes only after the user confirms
		/// with OK, trying an auto-save first. Choosing Cancel leaves the form open.
		/// </summary>
		void TopButton_Tapped(object sender, EventArgs e)
		{
			if (this.testManager.IsSaved)
			{
				this.DialogResult = DialogResult.Cancel;
			}
			else
			{
				if (LANTAFEN.UI.Components.IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_MsgAskExitRunning"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
				{
					CheckAutoSave();
					this.DialogResult = DialogResult.Cancel;
				}
			}
		}

		/// <summary>
		/// 检查自动保存测试结果
		/// </summary>
		private void CheckAutoSave()
		{
			// Nothing is saved unless the manager reports test data to save and the config enables
			// auto-save; in either case IsSaved stays unchanged.
			if (this.testManager.CheckTestData())
			{
				if (this.testManager.TaskInfo.Config.IsAutoSave)
				{
					if (this.testManager.ResultSave(null, true, false))
					{
						// The format always yields 19 characters, so the length field added below
						// is always "19".
						string _time = this.testManager.TaskInfo.Config.LastUpdateTime.ToString("yyyy-MM-dd-HH-mm-ss");
						List<string> _dataList = new List<string>();
						// Builds a name in which each text field is preceded by its length. For
						// test type T, name "Run" and creator "op" the result is
						// "T_3_Run_2_op_19_" followed by the time.
						_dataList.Add(this.testManager.TaskInfo.Config.TestChannelInfoConfig.TestType.ToString());
						_dataList.Add(this.testManager.TaskInfo.Config.TestName.Length.ToString());
						_dataList.Add(this.testManager.TaskInfo.Config.TestName);
						_dataList.Add(this.testManager.TaskInfo.Config.Creator.Length.ToString());
						_dataList.Add(this.testManager.TaskInfo.Config.Creator);
						_dataList.Add(_time.Length.ToString());
						_dataList.Add(_time);
						string _wfs = string.Join(Convert.ToString('_'), _dataList.ToArray());
						// The built name is inserted into the localized success message.
						IMessageBox.Show(string.Format(StringsManager.GetString("LANTAFEN_Scan_RecordSuccessedLocal"), _wfs), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						// Set only after ResultSave succeeded, so a later exit does not ask again.
						this.testManager.IsSaved = true;
					}
				}
			}
		}

		/// <summary>
		/// 获取温度设定点列表数据
		/// </summary>
		private List<object> lbxSetpoints_GetPageData(int index, int count)
		{
			// Clamps the page to the end of the list: with 10 setpoints, index 8 and count 5 the
			// count becomes 2 and items 8 and 9 are returned.
			int totalCount = this.pointsInfo.Count;
			int _count = index + count > totalCount ? totalCount - index : count;
			List<SetpointInfo> _pointsList = this.pointsInfo.GetRange(index, _count);
			// The items are converted to object because the list box works with List<object>. The
			// references are unchanged, so BindingContext can later be compared with
			// currentPointsInfo.
			List<object> _collectList = _pointsList.ConvertAll<object>(x => x);

			return _collectList;
		}

		/// <summary>
		/// 温度设定点列表绘制
		/// </summary>
		private void lbxSetpoints_DrawItem(Graphics g, LBItem lbItem)
		{
			SetpointInfo _spInfo = lbItem.BindingContext as SetpointInfo;
			// Only the selected setpoint gets the focused background and, below, the focused text
			// brush.
			if (_spInfo == this.currentPointsInfo)
			{
				Brush selectedBackBrush = new SolidBrush(ThemesManager.Theme.TabControlFocusedBackClr);
				g.FillRectangle(selectedBackBrush, lbItem.Rect);
				selectedBackBrush.Dispose();
			}

			// The drawing area leaves out the rightmost 10 pixels of the item.
			Rectangle _iRect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
			Font _itemFont = lbItem.TextFont;
			Font _itemFont1 = lbItem.SecondTextFont;
			Brush _itemBrush = lbItem.TextBrush;
			if (_spInfo == this.currentPointsInfo)
			{
				_itemBrush = selectedBrush;
			}

			// The left half shows the setpoint converted from Celsius into the system unit.
			g.DrawString(TextConverter.Format(this.sysUnit.ConvertFromCelsius(_spInfo.Setpoint), 4, false), _itemFont, _itemBrush, new Rectangle(_iRect.Left + 4, _iRect.Top, _iRect.Width / 2 - 4, _iRect.Height), ucGenericPageList<SetpointInfo, SetpointInfo>.MiddleLeftFormat);

			// Counts the channels that already have complete data at this setpoint; 3 of 5
			// channels draws "(3/5)" in the right half, 40 pixels short of its edge.
			int _dutNum = this.dutConfig.TestChannelsInfo.Count;
			int _finishedCount = 0;
			foreach (TestChannelInfo uut in this.dutConfig.TestChannelsInfo)
			{
				if (this.CheckDataFinished(_spInfo, uut))
				{
					_finishedCount++;
				}
			}
			string _str = string.Format("({0}/{1})", _finishedCount, _dutNum);
			g.DrawString(_str, _itemFont, _itemBrush, new Rectangle(_iRect.Left + _iRect.Width / 2, _iRect.Top, _iRect.Width / 2 - 40, _iRect.Height), ucGenericPageList<SetpointInfo, SetpointInfo>.MiddleRightFormat);

			Pen _pen = new Pen(ThemesManager.Theme.TabControlSeparateLineClr);
			// Separator drawn 2 pixels above the bottom of the item.
			g.DrawLine(_pen, _iRect.X + 1, _iRect.Bottom - 2, _iRect.X + _iRect.Width - 1, _iRect.Bottom - 2);
			_pen.Dispose();
		}

		private Image lbxSetpoints_GetTailImage(LBItem lbItem)
		{
			SetpointInfo info = (SetpointInfo)lbItem.BindingContext;
			// The arrow marks only the selected setpoint.
			return info == this.currentPointsInfo ? ImagesManager.TabControlArrow : null;
		}

		private void lbxSetpoints_OnItemClicked(LBItem lbItem)
		{
			SetpointInfo _item = lbItem.BindingContext as SetpointInfo;
			// Rows are rebuilt only when the selection really changes, but the list is redrawn
			// every time.
			if (this.currentPointsInfo != _item)
			{
				this.currentPointsInfo = _item;
				this.OnSelectPointInfoChanned();
			}

			//更新界面
			this.lbxSetpoints.Update();
		}

		/// <summary>
		/// SPRT测试列表被点击事件
		/// </summary>
		/// <param name="sender">事件原</param>
		/// <param name="item">列表行</param>
		/// <param name="column">列</param>
		private void lsvUUTs_OnListViewItemTapped(ucListView.ucListView sender, ucListView.ListViewItem item, ucListView.ListViewColumn column)
		{
			// Taps on rows beyond the channel count are ignored.
			int _indexKey = item.RowIndex;
			if (_indexKey < this.dutConfig.TestChannelsInfo.Count)
			{
				if (this.currentPointsInfo != null)
				{
					if (this.currentPointsInfo.TestMethod == SPRTTestMethod.FixedPointMethod)
					{
						TestChannelInfo _uutInfo = this.dutConfig.TestChannelsInfo[_indexKey];
						// Opens a modal running dialog for this one channel at the current
						// fixed-point setpoint.
						using (SPRTTestRunningForm _form = new SPRTTestRunningForm(this.testManager, this.currentPointsInfo, _uutInfo))
						{
							//调整statusBar位置及属性
							Control _oldPanel = LANTAFEN.UI.Base.ucStatusBar.Entity.Parent;
							// The shared status bar is moved onto the dialog and its settings
							// button detached. The lines after ShowDialog put it back,
							// re-attaching the button at Top 12, visible and enabled.
							LANTAFEN.UI.Base.ucStatusBar.Entity.Parent = _form;
							LANTAFEN.UI.Base.ucStatusBar.Entity.btnSettings.Parent = null;
							_form.ShowDialog();
							//还原statusBar位置状态
							LANTAFEN.UI.Base.ucStatusBar.Entity.Parent = _oldPanel;
							LANTAFEN.UI.Base.ucStatusBar.Entity.btnSettings.Parent = LANTAFEN.UI.Base.ucStatusBar.Entity;
							LANTAFEN.UI.Base.ucStatusBar.Entity.btnSettings.Top = 12;
							LANTAFEN.UI.Base.ucStatusBar.Entity.btnSettings.Visible = true;
							LANTAFEN.UI.Base.ucStatusBar.Entity.btnSettings.Enabled = true;
							//还原statusBar位置状态结束
						}
						// The dialog may have added readings, so the rows and setpoint counts are
						// refreshed and the results are marked unsaved.
						this.OnSelectPointInfoChanned();
						this.lbxSetpoints.Update();
						this.testManager.IsSaved = false;
					}
					else if (this.currentPointsInfo.TestMethod == SPRTTestMethod.ComparisonMethod)
					{
						// For comparison setpoints any row tap starts the comparison run,
						// whichever channel was tapped.
						this.btnCompareStart_Tapped(this.btnCompareStart, new EventArgs());
					}
				}
			}
		}

		/// <summary>
		/// 温度设定点改变时需要更新UUT界面
		/// </summary>
		private void OnSelectPointInfoChanned()
		{
			// Every row is rebuilt. The measured-value cell stays null when there is no result,
			// and the progress cell is blank unless the data is complete.
			for (int i = 0; i < this.dutConfig.TestChannelsInfo.Count; i++)
			{
				string[] _uutItems = new string[4];
				_uutItems[0] = this.dutConfig.TestChannelsInfo[i].SensorName;
				_uutItems[1] = this.dutConfig.TestChannelsInfo[i].SensorSN;
				_uutItems[3] = string.Empty;
				if (this.currentPointsInfo != null)
				{
					// Reads the result variant with both flags false, the one that every branch of
					// CheckDataFinished also requires.
					var data = this.testManager.TestData.GetTestResult(this.dutConfig.TestChannelsInfo[i].Id.ToString(), this.currentPointsInfo.Index, false, false);
					if (data != null)
					{
						var cells = data.GetAllDataCell();
						if (cells != null && cells.Length > 0)
						{
							// Only the first cell's electrical value is shown.
							_uutItems[2] = TextConverter.Format(cells[0].ElectricalValue, 6, false);
						}
					}

					if (this.CheckDataFinished(this.currentPointsInfo, this.dutConfig.TestChannelsInfo[i]))
					{
						_uutItems[3] = StringsManager.GetString("LANTAFEN_Apps_DAQ_Completed");
					}
				}
				this.lsvUUTs.SetRowData(i, _uutItems);
			}

			// Comparison setpoints show the compare caption and start button. Fixed-point
			// setpoints, or no selection, hide the button.
			if (this.currentPointsInfo != null && this.currentPointsInfo.TestMethod == SPRTTestMethod.ComparisonMethod)
			{
				this.lblStartHead.Text = StringsManager.GetString("LANTAFEN_Apps_SensorTest_SPRTStartCompare");
				this.btnCompareStart.Visible = true;
			}
			else
			{
				this.lblStartHead.Text = StringsManager.GetString("LANTAFEN_Apps_SensorTest_SPRTStartHead");
				this.btnCompareStart.Visible = false;
			}

			// The reading-view button appears only when the manager reports reading data.
			btnIndexing.Visible = this.testManager.CheckReadingData();
		}

		/// <summary>
		/// 读数数据查看页面打开
		/// </summary>
		private void btnIndexing_Tapped(object sender, EventArgs e)
		{
			// An OK from the result view closes this form with OK as well.
			using (SprtResultViewForm _form = new SprtResultViewForm(this.testManager))
			{
				if (_form.ShowDialog() == DialogResult.OK)
				{
					this.DialogResult = DialogResult.OK;
				}
			}
		}

		/// <summary>
		/// 测试运行窗体关闭时释放测试管理器
		/// </summary>
		private void SPRTTestForm_Closing(object sender, CancelEventArgs e)
		{
			// The manager is disposed on every close, so nothing may use it after the form closes.
			this.testManager.Dispose();
		}

		/// <summary>
		/// 检查某一温度下表是否有结果
		/// </summary>
		private bool CheckDataFinished(SetpointInfo spInfo, TestChannelInfo uutInfo)
		{
			// Fixed-point setpoints need only the channel's own results: all four flag
			// combinations when the setpoint carries root-2 data, otherwise the two with the last
			// flag false. Comparison setpoints need the channel's results plus the matching
			// REF1CHANNEL_NAME results, using the last flag both ways with root-2 data or only
			// false without.
			if (spInfo.TestMethod == SPRTTestMethod.FixedPointMethod)
			{
				if (this.testManager.SprtDutTestConfig.IsCurrentSetpointWithRoot2Data(spInfo, this.testManager.TaskInfo.Config.SetpointsInfo))
				{
					var data1 = testManager.TestData.GetTestResult(uutInfo.Id.ToString(), spInfo.Index, false, false);
					var data2 = testManager.TestData.GetTestResult(uutInfo.Id.ToString(), spInfo.Index, false, true);
					var data3 = testManager.TestData.GetTestResult(uutInfo.Id.ToString(), spInfo.Index, true, false);
					var data4 = testManager.TestData.GetTestResult(uutInfo.Id.ToString(), spInfo.Index, true, true);
					return CheckSPRTDataCollection(data1) && CheckSPRTDataCollection(data2) && CheckSPRTDataCollection(data3) && CheckSPRTDataCollection(data4);
				}
				else
				{
					var data1 = testManager.TestData.GetTestResult(uutInfo.Id.ToString(), spInfo.Index, false, false);
					var data3 = testManager.TestData.GetTestResult(uutInfo.Id.ToString(), spInfo.Index, true, false);
					return CheckSPRTDataCollection(data3) && CheckSPRTDataCollection(data1);
				}
			}
			else
			{
				TestChannelInfo[] refInfos = this.testManager.SprtDutTestConfig.RefChannels.ToArray();
				if (this.testManager.SprtDutTestConfig.IsCurrentSetpointWithRoot2Data(spInfo, this.testManager.TaskInfo.Config.SetpointsInfo))
				{
					var data1 = testManager.TestData.GetTestResult(uutInfo.Id.ToString(), spInfo.Index, false, false);
					var data2 = testManager.TestData.GetTestResult(uutInfo.Id.ToString(), spInfo.Index, false, true);
					var data3 = testManager.TestData.GetTestResult(TestData.REF1CHANNEL_NAME, spInfo.Index, false, false);
					var data4 = testManager.TestData.GetTestResult(TestData.REF1CHANNEL_NAME, spInfo.Index, false, true);
					return CheckSPRTDataCollection(data1) && CheckSPRTDataCollection(data2) && CheckSPRTDataCollection(data3) && CheckSPRTDataCollection(data4);
				}
				else
				{
					var data1 = testManager.TestData.GetTestResult(uutInfo.Id.ToString(), spInfo.Index, false, false);
					var data3 = testManager.TestData.GetTestResult(TestData.REF1CHANNEL_NAME, spInfo.Index, false, false);
					return CheckSPRTDataCollection(data3) && CheckSPRTDataCollection(data1);
				}
			}
		}

		/// <summary>
		/// True only for a non-null collection that has at least one data cell.
		/// </summary>
		public static bool CheckSPRTDataCollection(LANTAFEN.Apps.SensorTest.Data.DataCollection data)
		{
			if (data != null)
			{
				var cells = data.GetAllDataCell();
				if (cells != null && cells.Length > 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 温度读数数据临时保存
		/// </summary>
		void btnTempSave_Tapped(object sender, EventArgs e)
		{
			// The write runs on a background thread so the UI does not block, and the thread does
			// not keep the process alive. The confirmation is shown right after the start, so the
			// write may still be running.
			System.Threading.Thread th = new System.Threading.Thread(()=> {
				DataStorageHelper.Entity.WriteTempReadingData(this.testManager.TaskInfo.Config.ConfigFileName, this.testManager.TestData);
			});
			th.IsBackground = true;
			th.Start();
			LANTAFEN.UI.Components.IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_SavedTemp"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		private void btnCompareStart_Tapped(object sender, EventArgs e)
		{
			// Passes the field by ref so that a replaced manager is the one used by the refresh
			// below. The new comparison readings then mark the results unsaved.
			SprtRunningManager.StartCompareRunning(ref this.testManager, this.currentPointsInfo);
			this.OnSelectPointInfoChanned();
			this.lbxSetpoints.Update();
			this.testManager.IsSaved = false;
		}
	}
}
