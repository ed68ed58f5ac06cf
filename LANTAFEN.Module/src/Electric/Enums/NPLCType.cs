namespace LANTAFEN.Module.Electric.Enums
{
    /// <summary>
    /// Integration time of a reading: a number of power-line cycles, or integration locked to
    /// the 50 Hz or 60 Hz mains.
    /// </summary>
    public enum NPLCType
    {
        None = 0,
        NPLCType_1,
        NPLC100,
        NPLC1000,
        M50Hz,
        M60Hz,

        Power60 = M60Hz,
    }
}
