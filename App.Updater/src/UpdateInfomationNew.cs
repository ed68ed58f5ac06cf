/*
 * Builds a borderless form whose three-column table lists each updatable part (app, FPGA,
 * electricity, junction modules, pedestals, LPC1549) with its firmware and hardware versions. One
 * constructor sets installed versions beside the versions carried by a ServiceVersionInfo. The
 * other takes an UpdateInfo and sets the versions present after an update beside a per-part result
 * mark made by GetResult. Both constructors call InitializeComponent first, then suspend layout
 * while they add the table and a hidden status label. The Message property reads and writes that
 * label's text.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using SelreFen.OS;

using LANTAFEN.Resources;
using LANTAFEN.Windows.Forms;
using LANTAFEN.UI.Components;

namespace App.Updater
{
    public class UpdateInfomationNew:ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private IContainer components = null;
        /// <summary>
        /// Created with the instance; both constructors place it below the table and set Visible to
        /// false.
        /// </summary>
        private ucLabel label = new ucLabel();
        private ucTable table = null;
        /// <summary>
        /// Column two shows the local version and column three shows the incoming version, or "N/A"
        /// when that part has no update.
        /// </summary>
        public UpdateInfomationNew(ServiceVersionInfo serviceInfo)
        {
            // Must run first because it creates titleBar, which the next lines dereference;
            // otherwise they would throw NullReferenceException.
            InitializeComponent();
            // Layout stays suspended until ResumeLayout(false) at the end, so each added row does
            // not trigger a layout pass.
            this.SuspendLayout();

            this.titleBar.Title = Resources.GetString("AppUpdate_UpdateInformation");   

            #region 更新信息表
            table = new ucTable();
            table.BackColor = ThemesManager.Theme.WorkspaceBackClr;
            table.Location = new Point(5, 80);
            table.Size = new Size(1150, 640);
            // Setting Parent adds the table to this form's Controls collection, so no explicit
            // Controls.Add is needed.
            table.Parent = this;
            table.ColumnHeadHeight = 55;
            table.ColumnHeadAlwaysVisible = false;

            // The unlabeled first column holds row names; widths 250 + 450 + 450 = 1150 match the
            // table width.
            table.AddColumn("", 250);          
            table.AddColumn(string.Format("{0}",Resources.GetString("UpateVersion_Instrument")),450);
            table.AddColumn(string.Format("{0}",Resources.GetString("Upate_Pacakge")), 450);

            // The app row is 80 pixels high, while the device rows below are 65, since each of
            // their cells holds firmware and hardware on two lines joined by CRLF.
            table.AddRow(80, new string[] { Resources.GetString("AppUpdate_App"), ServiceVersionInfo.LocalAppVersion, (serviceInfo.IsAppUpdate ? serviceInfo.AppVersion : "N/A") });
            table.AddRow(65, new string[] { "FPGA", 
                                        string.Format("{0}\r\n{1}", Electricity.FPGAFWVersion, Electricity.FPGAHWVersion), 
                                        serviceInfo.IsFPGAUpdate ? string.Format("{0}\r\n{1}",  serviceInfo.FPGAFWVersion, serviceInfo.FPGAHWVersion) : "N/A" 
            });
            table.AddRow(65, new string[] { Resources.GetString("AppUpdate_Electricity"), 
                                        string.Format("{0}\r\n{1}", Electricity.FWVersion, Electricity.HWVersion), 
                                        serviceInfo.IsElectricityUpdate ? string.Format("{0}\r\n{1}",  serviceInfo.ElectricityFWVersion, serviceInfo.ElectricityHWVersion) : "N/A" 
            });
            // The bound comes from JunctionModuleFilePath, but the same index reads the local
            // version arrays and IsJunctionModuleUpdate, so those must be at least as long or an
            // IndexOutOfRangeException is thrown. Labels count from 1: i = 0 gives the junction
            // text followed by " 1".
            for (int i = 0; i < serviceInfo.JunctionModuleFilePath.Length; i++)
            {
                // A junction row is added only when that module reports a local hardware version.
                if (!string.IsNullOrEmpty(ServiceVersionInfo.LocalJunctionModuleHWVersions[i]))
                {
                    table.AddRow(65, new string[] { string.Format("{0} {1}", Resources.GetString("AppUpdate_Junction"), (i + 1)), 
                                        string.IsNullOrEmpty(ServiceVersionInfo.LocalJunctionModuleHWVersions[i]) ? "N/A" : string.Format("{0}\r\n{1}",  ServiceVersionInfo.LocalJunctionModuleFWVersions[i], ServiceVersionInfo.LocalJunctionModuleHWVersions[i] ),
                                        serviceInfo.IsJunctionModuleUpdate[i] ? string.Format("{0}\r\n{1}",  serviceInfo.JunctionModuleFWVersion[i], serviceInfo.JunctionModuleHWVersion[i]) : "N/A" 
                    });
                }
            }


            // Pedestal labels count from 2: i = 0 gives the pedestal text followed by " 2". A row
            // appears when the pedestal has an update or a non-empty file path; otherwise it is
            // left out.
            for (int i = 0; i < serviceInfo.PedestalFilePath.Length; i++)
            {
                if (serviceInfo.IsPedestalUpdate[i])
                {
                    table.AddRow(65, new string[] { string.Format("{0} {1}", Resources.GetString("AppUpdate_Pedestal"), (i + 2)), 
                                        string.IsNullOrEmpty(ServiceVersionInfo.LocalPedestalHWVersion[i]) ? "N/A" : string.Format("{0}\r\n{1}",  ServiceVersionInfo.LocalPedestalFWVersion[i], ServiceVersionInfo.LocalPedestalHWVersion[i]),
                                        serviceInfo.IsPedestalUpdate[i] ? string.Format("{0}\r\n{1}",  serviceInfo.PedestalFWVersion[i], serviceInfo.PedestalHWVersion[i]) : "N/A"  });
                }
                else
                {
                    // With a file path but no update flag, column three shows the
                    // AppUpdate_MsgMorePedestal text instead of a version.
                    if (!string.IsNullOrEmpty(serviceInfo.PedestalFilePath[i]))
                    {
                        table.AddRow(65, new string[] { string.Format("{0} {1}", Resources.GetString("AppUpdate_Pedestal"), (i + 2)), 
                                        string.IsNullOrEmpty(ServiceVersionInfo.LocalPedestalHWVersion[i]) ? "N/A" : string.Format("{0}\r\n{1}",  ServiceVersionInfo.LocalPedestalFWVersion[i], ServiceVersionInfo.LocalPedestalHWVersion[i]),
                                        Resources.GetString("AppUpdate_MsgMorePedestal") });
                    }
                }
            }
            // Added after all the loops, so the LPC1549 row is always the last one.
            table.AddRow(65, new string[] { Resources.GetString("AppUpdate_LPC1549"),
                                        string.Format("{0}\r\n{1}", LPC1549.FWVersion, LPC1549.HWVersion), 
                                        serviceInfo.IsLPC1549Update ? string.Format("{0}\r\n{1}", serviceInfo.LPC1549FWVersion, serviceInfo.LPC1549HWVersion) : "N/A" 
            });
            #endregion

             

            // With the table spanning y = 80 to 720, the label sits at y = 760 below it.
            label.Location = new Point(5, 760);
            label.Size = new Size(1150, 30);
            label.Parent = this;
            label.Visible = false;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Column two shows the new version for parts flagged for update and the local version
        /// otherwise, and column three shows the GetResult mark.
        /// </summary>
        public UpdateInfomationNew(UpdateInfo updateInfo)
        {
            InitializeComponent();
            this.SuspendLayout();

            // Only this constructor changes the toolbar, setting its buttons to Alone and hiding
            // the top button.
            this.toolBar.TitleButtons = TitleButtons.Alone;
            this.toolBar.TopButton.Visible = false;
            this.titleBar.Title = Resources.GetString("AppUpdate_UpdateInformation");

            #region 更新信息表
            table = new ucTable();
            table.BackColor = ThemesManager.Theme.WorkspaceBackClr;
            table.Location = new Point(5, 80);
            table.Size = new Size(1150, 700);
            table.Parent = this;
            table.ColumnHeadHeight = 55;
            table.ColumnHeadAlwaysVisible = false;

            table.AddColumn("", 250);
            table.AddColumn(string.Format("{0}", Resources.GetString("UpateVersion_Instrument")), 450);
            table.AddColumn(string.Format("{0}", Resources.GetString("Upate_Result")), 450);

            ServiceVersionInfo info = updateInfo.VersionInfo;
            // The app row has no device message; its result comes only from AppUpdateResult.
            table.AddRow(80, new string[] { Resources.GetString("AppUpdate_App"), info.IsAppUpdate ? info.AppVersion : ServiceVersionInfo.LocalAppVersion, GetResult(updateInfo.AppUpdateResult, default(ErrorMessage)) });

            // FPGA and electricity results both take their error code from Electricity.Message.
            table.AddRow(65, new string[] { "FPGA", info.IsFPGAUpdate ? 
                                                     string.Format("{0}\r\n{1}", info.FPGAFWVersion, info.FPGAHWVersion) : 
                                                     string.Format("{0}\r\n{1}", Electricity.FPGAFWVersion, Electricity.FPGAHWVersion) ,
                                                     GetResult(updateInfo.FPGAUpdateResult,Electricity.Message)
            });
            table.AddRow(65, new string[] { Resources.GetString("AppUpdate_Electricity"), info.IsElectricityUpdate ? 
                                                                                        string.Format("{0}\r\n{1}", info.ElectricityFWVersion, info.ElectricityHWVersion) : 
                                                                                        string.Format("{0}\r\n{1}", Electricity.FWVersion,  Electricity.HWVersion)  ,
                                                                                         GetResult(updateInfo.ElectricityUpdateResult, Electricity.Message)
            });
            for (int i = 0; i < updateInfo.VersionInfo.JunctionModuleFilePath.Length; i++)
            {
                if (!string.IsNullOrEmpty(ServiceVersionInfo.LocalJunctionModuleHWVersions[i]))
                {
                    // The error source for junction i is Ware.JunctionIWare.Entity.Messages[i], so
                    // that array must cover every index the loop reaches.
                    table.AddRow(65, new string[]{string.Format("{0} {1}", Resources.GetString("AppUpdate_Junction"), (i + 1)), 
                                                                                        info.IsJunctionModuleUpdate[i] ? 
                                                                                        string.Format("{0}\r\n{1}", info.JunctionModuleFWVersion[i], info.JunctionModuleHWVersion[i]) : 
                                                                                        string.Format("{0}\r\n{1}",ServiceVersionInfo.LocalJunctionModuleFWVersions[i], ServiceVersionInfo.LocalJunctionModuleHWVersions[i]),
                                                                                         GetResult(updateInfo.JunctionModuleUpdateResult[i], Ware.JunctionIWare.Entity.Messages[i])  });
                }
            }

            for (int i = 0; i < updateInfo.VersionInfo.PedestalFilePath.Length; i++)
            {
                if (info.IsPedestalUpdate[i])
                {
                    // Pedestals flagged for update show their new versions and the result mark
                    // read from PedestalIWare.Entity.Messages[i].
                    table.AddRow(65, new string[] { string.Format("{0} {1}", Resources.GetString("AppUpdate_Pedestal"), (i + 2)), 
                                info.IsPedestalUpdate[i] ? string.Format("{0}\r\n{1}", info.PedestalFWVersion[i], info.PedestalHWVersion[i]) : "N/A\r\nN/A",

                                 GetResult(updateInfo.PedestalUpdateResult[i], Ware.PedestalIWare.Entity.Messages[i]) 

                     });  
                }
                else
                {
                    if (!string.IsNullOrEmpty(info.PedestalFilePath[i]))
                    {
                        table.AddRow(65, new string[] { string.Format("{0} {1}", Resources.GetString("AppUpdate_Pedestal"), (i + 2)), 
                                        string.IsNullOrEmpty(ServiceVersionInfo.LocalPedestalHWVersion[i]) ? "N/A" : string.Format("{0}\r\n{1}",  ServiceVersionInfo.LocalPedestalFWVersion[i], ServiceVersionInfo.LocalPedestalHWVersion[i]),
                                        Resources.GetString("AppUpdate_MsgMorePedestal") });
                    }
                }
            }
            // The LPC1549 result reads LPC1549.Message for its error code.
            table.AddRow(65, new string[] { Resources.GetString("AppUpdate_LPC1549"), 
                                        info.IsLPC1549Update ? string.Format("{0}\r\n{1}",  info.LPC1549FWVersion, info.LPC1549HWVersion): string.Format("{0}\r\n{1}", LPC1549.FWVersion,LPC1549.HWVersion),
                                        GetResult(updateInfo.LPC1549UpdateResult, LPC1549.Message) 
            });
            #endregion

            label.Location = new Point(5, 760);
            label.Size = new Size(1150, 30);
            label.Parent = this;
            label.Visible = false;
            this.ResumeLayout(false);
        }        

        /// <summary>
        /// Maps Success to "√" and Fail to "×". A Fail whose message has a non-zero ErrorCode shows
        /// the code instead, so ErrorCode 12 gives "ERROR12". Any other result value leaves "N/A".
        /// </summary>
        private string GetResult(UpdateResult result, ErrorMessage message)
        {
            string s = "N/A";
            if (result == UpdateResult.Success) { s = "√"; }
            else if (result == UpdateResult.Fail)
            {
                s = "×";
                if (message.ErrorCode != 0)
                    s = string.Format("ERROR{0}",message.ErrorCode);
            }
            return s;
        }
        /// <summary>
        /// Setting the text does not change the label's Visible flag, which both constructors set
        /// to false.
        /// </summary>
        public string Message
        {
            get { return this.label.Text; }
            set { this.label.Text = value; }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only when disposing is true, then lets the base
            // class release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the title bar and toolbar, placing the toolbar at x = 1160 on the right. It then
        /// makes the form a borderless, auto-scrolling 1280 × 800 window scaled by DPI, with no
        /// control box.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.BottomBorder = true;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Location = new Point(1160, 0);
            this.toolBar.Name = "toolBar";
            // 
            // UpdateInfomationNew
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(1280, 800);
            this.ControlBox = false;
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "UpdateInfomationNew";
            this.Text = "UpdateInfomationNew";
            this.ResumeLayout(false);
        }
    }
}
