namespace LANTAFEN.UI.Base
{
    using System;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.UI.Components;
    using SelreFen.Application.Core;

    /// <summary>
    /// Asks the user for a password.
    /// </summary>
    public static class AuthorityManagerHelper
    {
        /// <summary>
        /// Asks for the password whose MD5 is passwordMD5; false when cancelled or wrong (the user
        /// is told).
        /// </summary>
        public static bool CheckPassword(string passwordMD5)
        {
            using (KeypadBox box = new KeypadBox())
            {
                box.Title = StringsManager.GetString("LANTAFEN_Password");
                box.IsEmptyable = false;
                if (box.ShowDialog() != DialogResult.OK)
                    return false;
                if (string.Equals(AuthorityManager.GetPasswordMD5(box.PadText), passwordMD5, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            IMessageBox.Show(StringsManager.GetString("LANTAFEN_Setup_ConfirmPasswordError"), StringsManager.GetString("LANTAFEN_Password"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }
}
