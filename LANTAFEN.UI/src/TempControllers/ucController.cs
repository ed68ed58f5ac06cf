namespace LANTAFEN.UI.TempControllers
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using LANTAFEN.Core.Module;
    using LANTAFEN.Resources;
    using LANTAFEN.TempControllers;
    using LANTAFEN.Windows.Forms;
    using SelreFen.OS;

    /// <summary>
    /// The tile of a heat source: name and SN, range and the temperature it reads, refreshed as
    /// it reads. With OnlineControllerSelectable a tap picks another stored source to show.
    /// </summary>
    public class ucController : ucPanel
    {
        private ucLabel lblName = new ucLabel();
        private ucLabel lblRange = new ucLabel();
        private ucLabel lblPV = new ucLabel();
        private ITempController controller;

        public ucController()
        {
            this.BackColor = ThemesManager.Theme.WorkspaceBackClr;
            lblName.Location = new Point(5, 5);
            lblName.Font = new Font("Lucida Sans Unicode", 14f, FontStyle.Bold);
            lblRange.Font = new Font("Arial", 12f, FontStyle.Bold);
            lblPV.Font = new Font("Arial", 32f, FontStyle.Bold);
            lblPV.ForeColor = ThemesManager.Theme.HighlightTextClr;
            lblPV.Alignment = Alignment.MiddleRight;
            foreach (ucLabel label in new[] { lblName, lblRange, lblPV })
            {
                label.Tapped += delegate { PickController(); };
                label.Parent = this;
            }
            lblName.ForeColor = lblRange.ForeColor = ThemesManager.Theme.InfoTextClr;
        }

        public bool OnlineControllerSelectable { get; set; }

        public ITempController Controller
        {
            get { return controller; }
            set
            {
                if (controller != null)
                    controller.OnProcessVarChanged -= controller_OnProcessVarChanged;
                controller = value;
                if (controller != null)
                    controller.OnProcessVarChanged += controller_OnProcessVarChanged;
                ShowController();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            lblName.Size = new Size(Width - 10, 40);
            lblRange.Location = new Point(5, 45);
            lblRange.Size = new Size(Width - 10, 30);
            lblPV.Location = new Point(5, 80);
            lblPV.Size = new Size(Width - 10, Math.Max(40, Height - 85));
        }

        protected override void OnTap(GestureEventArgs e)
        {
            base.OnTap(e);
            PickController();
        }

        private void PickController()
        {
            if (!OnlineControllerSelectable || Locked)
                return;
            using (ControllerListForm form = new ControllerListForm(true))
            {
                if (form.ShowDialog() == DialogResult.OK)
                    Controller = form.SelectedController;
            }
        }

        private void controller_OnProcessVarChanged(ITempController sender, TVar[] processVars)
        {
            UIHelper.UIThread(this, ShowController, delegate { });
        }

        private void ShowController()
        {
            lblName.Text = controller != null ? string.Format("{0}  {1}", controller.Name, controller.SN) : StringsManager.GetString("Setup_ItemNone");
            lblRange.Text = controller != null ? controller.ControllerInfo.RangeText : string.Empty;
            lblPV.Text = controller != null && controller.PV != null ? string.Format("{0} {1}", controller.PV.ValueText, controller.PV.UnitName) : "------";
        }
    }
}
