namespace LANTAFEN.ComputingLib.Transducer
{
    /// <summary>
    /// The signal a transducer (transmitter) puts out; stored as its number.
    /// </summary>
    public enum OutputType
    {
        Current = 0,
        Voltage = 1,
    }
}
