/*
 * Standard sender and EventArgs handler signature for a change in the selected options.
 */
using System;

namespace LANTAFEN.Windows.Forms
{
    public delegate void OnOptionsSelectedChangedHandler(object sender, EventArgs e);
}
