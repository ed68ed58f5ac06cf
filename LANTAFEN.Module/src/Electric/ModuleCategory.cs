namespace LANTAFEN.Module.Electric
{
    /// <summary>
    /// Kind of a measurement module (or of the tiles that show its channels).
    /// </summary>
    public enum ModuleCategory
    {
        None = 0,
        /// <summary>The instrument's own reference board with REF1 and REF2.</summary>
        REF,
        /// <summary>Module measuring resistance and voltage sensors.</summary>
        Meter,
        TemperatureSensors,
        RTD,
        ROTemp,
        Transducer,
        Transmitter,
        AI,
        Voltage,
    }
}
