namespace LANTAFEN.Module.Electric
{
    /// <summary>
    /// Cold-junction compensation of a thermocouple channel; the values are the indexes of the
    /// options shown to the user (Auto, Fixed).
    /// </summary>
    public enum CJCType
    {
        /// <summary>The module measures its terminal temperature.</summary>
        Auto = 0,
        /// <summary>A fixed junction temperature given by the user.</summary>
        Fixed = 1,

        CtrlAuto = Auto,
        CtrlFixed = Fixed,
    }
}
