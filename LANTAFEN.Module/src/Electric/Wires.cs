namespace LANTAFEN.Module.Electric
{
    /// <summary>
    /// Wiring of a sensor to a channel; the values are the indexes of the wiring lists shown to
    /// the user (2, 3, 4 wires).
    /// </summary>
    public enum Wires
    {
        Two = 0,
        Three = 1,
        Four = 2,

        TwoWire = Two,
        Wire2 = Two,
        FourWire = Four,
    }
}
