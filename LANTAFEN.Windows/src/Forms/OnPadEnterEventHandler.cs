/*
 * Standard sender and EventArgs handler signature for the pad's enter event.
 */
using System;

namespace LANTAFEN.Windows.Forms
{
    public delegate void OnPadEnterEventHandler(object sender, EventArgs e);
}
