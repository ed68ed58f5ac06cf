namespace LANTAFEN.Windows.Forms.Keyboard
{
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Lowercase letter layout: the uppercase layout with lowercase letters.
    /// </summary>
    public class ucLowercaseKeyPanel : ucUppercaseKeyPanel
    {
        public ucLowercaseKeyPanel(bool isSupportCH, bool isChinese, Image normal, Image active, Image disable)
            : base(isSupportCH, isChinese, normal, active, disable)
        {
        }

        protected override void InitialPanelKeys()
        {
            base.InitialPanelKeys();
            foreach (List<ucKeyButton> row in KeyButtons.Values)
            {
                foreach (ucKeyButton key in row)
                {
                    if (key.Type == ucKeyType.Alpha)
                        key.KeyChar = char.ToLowerInvariant(key.KeyChar);
                }
            }
        }
    }
}
