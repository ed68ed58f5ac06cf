/*
 * Distinguishes reference from device-under-test placement; GetAlternateTypes branches on it.
 */
namespace LANTAFEN.Apps.SensorTest.UI.Settings
{
    public enum ArrangeType
    {
        Reference,
        DUT,
    }
}
