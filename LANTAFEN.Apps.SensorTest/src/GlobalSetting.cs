namespace LANTAFEN.Apps.SensorTest
{
    /// <summary>
    /// Fixed limits the setpoint editor keeps a test range within.
    /// </summary>
    public static class GlobalSetting
    {
        public static class PhysicsConsts
        {
            /// <summary>
            /// Absolute zero, in °C.
            /// </summary>
            public const double MinTemperature = SelreFen.Formulae.Calculator.FixedPoints.AbsoluteZero;

            /// <summary>
            /// Upper end of the widest sensor table offered (type B thermocouple), in °C.
            /// </summary>
            public const double MaxTemperature = 1820;
        }
    }
}
