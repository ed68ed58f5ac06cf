/*
 * Empty subclass of ucBaseControl that adds only a parameterless constructor.
 */
#region

using System.Windows.Forms;

#endregion

namespace LANTAFEN.Windows.Forms
{
    public class ucBaseButton : ucBaseControl
    {
        #region constructor & dispose

        public ucBaseButton()
        {
        }

        #endregion
    }
}
