namespace LANTAFEN.Apps.SensorTest.UI
{
    partial class TestConfigSettingsForm
    {
        /// <summary> 
        /// Variable d'environnement requise.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnPrev = new LANTAFEN.Windows.Forms.ucToolButton();
            this.liConfigName = new LANTAFEN.Windows.Forms.ucListItem();
            this.liCreator = new LANTAFEN.Windows.Forms.ucListItem();
            this.liNote = new LANTAFEN.Windows.Forms.ucListItem();
            this.liLabHumidity = new LANTAFEN.Windows.Forms.ucListItem();
            this.liLabTemperature = new LANTAFEN.Windows.Forms.ucListItem();
            this.pnlTest = new LANTAFEN.Windows.Forms.ucPanel();
            this.liTestName = new LANTAFEN.Windows.Forms.ucListItem();
            this.liOperator = new LANTAFEN.Windows.Forms.ucListItem();
            this.liTestNote = new LANTAFEN.Windows.Forms.ucListItem();
            this.liAutoSave = new LANTAFEN.Windows.Forms.ucListOptionsItem();
            this.toolBar.SuspendLayout();
            this.pnlTest.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(1160, 70);
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnPrev);
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            // 
            // btnPrev
            // 
            this.btnPrev.IsUpBorder = true;
            this.btnPrev.Location = new System.Drawing.Point(10, 580);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(100, 100);
            this.btnPrev.TabIndex = 2;
            this.btnPrev.TextHeight = 80;
            this.btnPrev.TransParent = true;
            // 
            // liConfigName
            // 
            this.liConfigName.HeadText = "Name";
            this.liConfigName.LocalizableHeadTextKeyword = "LANTAFEN_Apps_ConfigName";
            this.liConfigName.Location = new System.Drawing.Point(5, 80);
            this.liConfigName.Name = "liConfigName";
            this.liConfigName.Size = new System.Drawing.Size(1150, 80);
            this.liConfigName.TabIndex = 2;
            this.liConfigName.Text = "ucListItem1";
            this.liConfigName.Tapped += new System.EventHandler(this.liConfigName_Tapped);
            // 
            // liCreator
            // 
            this.liCreator.HeadText = "Creator";
            this.liCreator.LocalizableHeadTextKeyword = "LANTAFEN_Apps_Creator";
            this.liCreator.Location = new System.Drawing.Point(5, 160);
            this.liCreator.Name = "liCreator";
            this.liCreator.Size = new System.Drawing.Size(1150, 80);
            this.liCreator.TabIndex = 2;
            this.liCreator.Text = "ucListItem1";
            this.liCreator.Tapped += new System.EventHandler(this.liCreator_Tapped);
            // 
            // liNote
            // 
            this.liNote.HeadText = "Note";
            this.liNote.LocalizableHeadTextKeyword = "LANTAFEN_Apps_ConfigNote";
            this.liNote.Location = new System.Drawing.Point(5, 240);
            this.liNote.Name = "liNote";
            this.liNote.Size = new System.Drawing.Size(1150, 80);
            this.liNote.TabIndex = 2;
            this.liNote.Text = "ucListItem1";
            this.liNote.Tapped += new System.EventHandler(this.liNote_Tapped);
            // 
            // liLabHumidity
            // 
            this.liLabHumidity.HeadText = "Laboratory humidity";
            this.liLabHumidity.LocalizableHeadTextKeyword = "Environment_Test_Humidity";
            this.liLabHumidity.Location = new System.Drawing.Point(5, 400);
            this.liLabHumidity.Name = "liLabHumidity";
            this.liLabHumidity.Size = new System.Drawing.Size(1150, 80);
            this.liLabHumidity.TabIndex = 4;
            this.liLabHumidity.Tapped += new System.EventHandler(this.liLabHumidity_Tapped);
            // 
            // liLabTemperature
            // 
            this.liLabTemperature.HeadText = "Laboratory temperature";
            this.liLabTemperature.LocalizableHeadTextKeyword = "Environment_Test_Temperature";
            this.liLabTemperature.Location = new System.Drawing.Point(5, 320);
            this.liLabTemperature.Name = "liLabTemperature";
            this.liLabTemperature.Size = new System.Drawing.Size(1150, 80);
            this.liLabTemperature.TabIndex = 3;
            this.liLabTemperature.Tapped += new System.EventHandler(this.liLabTemperature_Tapped);
            // 
            // liAutoSave
            // 
            this.liAutoSave.LocalizableHeadTextKeyword = "LANTAFEN_Apps_AutoSave";
            this.liAutoSave.Location = new System.Drawing.Point(5, 480);
            this.liAutoSave.Size = new System.Drawing.Size(1150, 80);
            this.liAutoSave.OptionCount = 2;
            this.liAutoSave.LocalizeableOptionsTextKeywords = new string[] {
        "LANTAFEN_On",
        "LANTAFEN_Off"};
            this.liAutoSave.OnOptionsSelectedChanged += new LANTAFEN.Windows.Forms.OnOptionsSelectedChangedHandler(this.liAutoSave_OnOptionsSelectedChanged);
            // 
            // pnlTest
            // 
            this.pnlTest.AutoScroll = true;
            this.pnlTest.Controls.Add(this.liTestNote);
            this.pnlTest.Controls.Add(this.liOperator);
            this.pnlTest.Controls.Add(this.liTestName);
            this.pnlTest.Location = new System.Drawing.Point(0, 560);
            this.pnlTest.Name = "pnlTest";
            this.pnlTest.Size = new System.Drawing.Size(1160, 240);
            // 
            // liTestName
            // 
            this.liTestName.HeadText = "File name";
            this.liTestName.LocalizableHeadTextKeyword = "LANTAFEN_FileName";
            this.liTestName.Location = new System.Drawing.Point(5, 0);
            this.liTestName.Name = "liTestName";
            this.liTestName.Size = new System.Drawing.Size(1150, 80);
            this.liTestName.TabIndex = 0;
            this.liTestName.Text = "ucListItem1";
            this.liTestName.Tapped += new System.EventHandler(this.liTestName_Tapped);
            // 
            // liOperator
            // 
            this.liOperator.HeadText = "Operator";
            this.liOperator.LocalizableHeadTextKeyword = "Operator";
            this.liOperator.Location = new System.Drawing.Point(5, 80);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(1150, 80);
            this.liOperator.TabIndex = 1;
            this.liOperator.Text = "ucListItem1";
            this.liOperator.Tapped += new System.EventHandler(this.liOperator_Tapped);
            // 
            // liTestNote
            // 
            this.liTestNote.HeadText = "Note";
            this.liTestNote.LocalizableHeadTextKeyword = "LANTAFEN_Note";
            this.liTestNote.Location = new System.Drawing.Point(5, 160);
            this.liTestNote.Name = "liTestNote";
            this.liTestNote.Size = new System.Drawing.Size(1150, 80);
            this.liTestNote.TabIndex = 2;
            this.liTestNote.Text = "ucListItem1";
            this.liTestNote.Tapped += new System.EventHandler(this.liTestNote_Tapped);
            // 
            // TestConfigSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.pnlTest);
            this.Controls.Add(this.liNote);
            this.Controls.Add(this.liCreator);
            this.Controls.Add(this.liConfigName);
            this.Controls.Add(this.liLabTemperature);
            this.Controls.Add(this.liLabHumidity);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liAutoSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TestConfigSettingsForm";
            this.Text = "TestConfigSettingsForm";
            this.toolBar.ResumeLayout(false);
            this.pnlTest.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private LANTAFEN.UI.Components.ucTitleBar titleBar;
        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private LANTAFEN.Windows.Forms.ucListItem liConfigName;
        private LANTAFEN.Windows.Forms.ucListItem liCreator;
        private LANTAFEN.Windows.Forms.ucListItem liNote;
        private LANTAFEN.Windows.Forms.ucToolButton btnPrev;
        private LANTAFEN.Windows.Forms.ucListItem liLabTemperature;
        private LANTAFEN.Windows.Forms.ucListItem liLabHumidity;
        private LANTAFEN.Apps.SensorTest.ConfigNew.TestConfig _testConfigInfo;

        public LANTAFEN.Apps.SensorTest.ConfigNew.TestConfig TestConfigInfo
        {
            get { return _testConfigInfo; }
            set { _testConfigInfo = value; }
        }

        private LANTAFEN.Windows.Forms.ucPanel pnlTest;
        private LANTAFEN.Windows.Forms.ucListItem liTestName;
        private LANTAFEN.Windows.Forms.ucListItem liOperator;
        private LANTAFEN.Windows.Forms.ucListItem liTestNote;
        private LANTAFEN.Windows.Forms.ucListOptionsItem liAutoSave;
    }
}
