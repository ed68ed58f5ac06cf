/*
 * Standard sender and EventArgs handler signature for a change in selection.
 */
using System;

namespace LANTAFEN.Windows.XForms
{
    public delegate void OnSelectedChanged(object sender, EventArgs e);
}
