/*
 * Two UI callback delegates; the confirm handler returns a bool for the chosen TestConfigSimple
 * list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LANTAFEN.Apps.SensorTest.ConfigNew;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public delegate bool OnConfirmTappedEventHandler(List<TestConfigSimple> selectedItems);

    public delegate void OnUcChannelPrimaryDisplayChangedEventHandler(LANTAFEN.UI.Base.PrimaryDisplay display);
}
