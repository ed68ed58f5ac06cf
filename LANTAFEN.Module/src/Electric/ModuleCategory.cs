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
        ROTemp,
        /// <summary>Tiles of resistance/temperature channels: drawn as ROTemp.</summary>
        RTD = ROTemp,
        Transducer,
        Transmitter,
        /// <summary>Tiles of analog-input channels: drawn as Transmitter.</summary>
        AI = Transmitter,
        Voltage,
    }
}
