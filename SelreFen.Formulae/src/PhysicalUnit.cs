namespace SelreFen.Formulae
{
    /// <summary>
    /// Unit ids of the electrical and temperature quantities a sensor converts between.
    /// </summary>
    public enum PhysicalUnit
    {
        Celsius = 1001,
        Ohm = 1281,
    }
}
