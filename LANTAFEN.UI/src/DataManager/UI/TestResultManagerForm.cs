namespace LANTAFEN.UI.DataManager.UI
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using LANTAFEN.DataManager;
    using LANTAFEN.Resources;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// The result folders of an application (newest first). The ticked ones can be exported, each
    /// .pb file as the CSV text the application makes of it, into a folder of the same name on
    /// the USB disk, or deleted.
    /// </summary>
    public class TestResultManagerForm : ucForm
    {
        private const string UDiskDic = @"\Hard Disk";

        private readonly string dataDic;
        private readonly Func<string, bool, string> getCsv;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucGridView grid;
        private GVItem[] ticked = new GVItem[0];

        /// <summary>
        /// getCsv gives the CSV text of a .pb file (path, rounded to the display digits).
        /// </summary>
        public TestResultManagerForm(string dataDic, Func<string, bool, string> getCsv)
        {
            this.dataDic = dataDic;
            this.getCsv = getCsv;
            titleBar = FormParts.AddTitleBar(this);
            toolBar = FormParts.AddToolBar(this);
            toolBar.TitleButtons = TitleButtons.None;
            FormParts.AddToolButton(toolBar, 110, ImagesManager.Export, btnExport_Tapped);
            FormParts.AddToolButton(toolBar, 210, ImagesManager.File_Delete, btnDelete_Tapped);
            grid = FormParts.AddList(this, GVStyle.CheckBox);
            grid.OnMultiSelectedChanged += delegate(ucGridView sender, GVItem[] items) { ticked = items; };
            LoadResults();
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        private void LoadResults()
        {
            List<string> texts = new List<string>();
            List<object> folders = new List<object>();
            if (Directory.Exists(dataDic))
            {
                foreach (DirectoryInfo folder in new DirectoryInfo(dataDic).GetDirectories().OrderByDescending(x => x.CreationTime))
                {
                    FileResultItem item = new FileResultItem();
                    texts.Add(FileResultItem.GetDirectoryInfo(folder.Name, ref item)
                        ? string.Format("{0}    {1}    {2:yyyy-MM-dd HH:mm:ss}", item.Name, item.Creator, item.Time) : folder.Name);
                    folders.Add(folder.FullName);
                }
            }
            grid.Initialize(texts, folders, -1);
            ticked = new GVItem[0];
        }

        private void btnExport_Tapped(object sender, EventArgs e)
        {
            if (ticked.Length == 0)
                return;
            bool saved = true;
            foreach (GVItem item in ticked)
            {
                string folder = (string)item.BindingContext;
                try
                {
                    string target = string.Format("{0}\\{1}", UDiskDic, Path.GetFileName(folder));
                    Directory.CreateDirectory(target);
                    foreach (string pb in Directory.GetFiles(folder, "*.pb"))
                    {
                        string csv = getCsv(pb, true);
                        if (csv == null)
                            saved = false;
                        else
                            File.WriteAllText(string.Format("{0}\\{1}.csv", target, Path.GetFileNameWithoutExtension(pb)), csv, Encoding.UTF8);
                    }
                }
                catch (Exception)
                {
                    saved = false;
                }
            }
            IMessageBox.Show(StringsManager.GetString(saved ? "LANTAFEN_Apps_Saved" : "LANTAFEN_Apps_SaveFailed"), Title, MessageBoxButtons.OK,
                saved ? MessageBoxIcon.Information : MessageBoxIcon.Error);
        }

        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            bool deleted = true;
            if (!FormParts.DeleteTicked(ticked, Title, delegate(object folder)
                {
                    try
                    {
                        Directory.Delete((string)folder, true);
                    }
                    catch (Exception)
                    {
                        deleted = false;
                    }
                }))
                return;
            LoadResults();
            if (!deleted)
                IMessageBox.Show(StringsManager.GetString("LANTAFEN_Setup_MsgDeleteFailed"), Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
