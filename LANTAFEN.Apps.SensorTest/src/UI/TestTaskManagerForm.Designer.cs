namespace LANTAFEN.Apps.SensorTest.UI
{
    partial class TestTaskManagerForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnDelete = new LANTAFEN.Windows.Forms.ucToolButton();
            this.btnAdd = new LANTAFEN.Windows.Forms.ucToolButton();
            this.ucPanel = new LANTAFEN.Windows.Forms.ucPanel();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Controls.Add(this.btnAdd);
            this.toolBar.Location = new System.Drawing.Point(1160, 80);
            this.toolBar.Name = "toolBar";
            this.toolBar.Style = LANTAFEN.UI.Components.ToolBarStyle.Vertical;
            this.toolBar.TitleButtons = LANTAFEN.UI.Components.TitleButtons.None;
            // 
            // btnDelete
            // 
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(10, 50);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(100, 100);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.TransParent = true;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Tapped);
            // 
            // btnAdd
            // 
            this.btnAdd.IsUpBorder = true;
            this.btnAdd.Location = new System.Drawing.Point(10, 600);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(100, 100);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.TransParent = true;
            this.btnAdd.Tapped += new System.EventHandler(this.btnAdd_Tapped);
            // 
            // ucPanel
            // 
            this.ucPanel.AutoScroll = false;
            this.ucPanel.Location = new System.Drawing.Point(0, 80);
            this.ucPanel.Name = "ucPanel";
            this.ucPanel.Size = new System.Drawing.Size(1160, 720);
            // 
            // TestTaskManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.ucPanel);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TestTaskManagerForm";
            this.Text = "TestTaskManagerForm";
            this.Load += new System.EventHandler(this.TestTaskManagerForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TestTaskManagerForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private LANTAFEN.Windows.Forms.ucPanel ucPanel;
        private LANTAFEN.Windows.Forms.ucToolButton btnDelete;
        private LANTAFEN.Windows.Forms.ucToolButton btnAdd;
    }
}
