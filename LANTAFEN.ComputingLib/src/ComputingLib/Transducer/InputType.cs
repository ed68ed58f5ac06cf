namespace LANTAFEN.ComputingLib.Transducer
{
    /// <summary>
    /// What a transducer's input range measures; stored as its number.
    /// </summary>
    public enum InputType
    {
        Temperature = 0,
        ThermocoupleMillivoltDC = 1,
        /// <summary>
        /// Percent of span, as the generic transmitters (no sensor behind them) read.
        /// </summary>
        Accuracy = 2,
    }
}
