namespace LANTAFEN.UI.Base
{
    /// <summary>
    /// Which value of a channel a display shows first: its temperature, its electrical value, or
    /// the ratio Rx/Rs. The other names are those the displays use for the same three.
    /// </summary>
    public enum PrimaryDisplay
    {
        Temperature = 0,
        Temp = Temperature,
        Measurement = Temperature,
        SensorInput = Temperature,
        ByTemperature = Temperature,

        ElectricalValue = 1,
        Elec = ElectricalValue,
        Mv = ElectricalValue,
        PV = ElectricalValue,
        RefSource = ElectricalValue,
        ElectricalInput = ElectricalValue,
        ByResistance = ElectricalValue,

        KRxdivRs = 2,
        Krxdivrs = KRxdivRs,
        K = KRxdivRs,
        Control = KRxdivRs,
        ByResistanceAndScale = KRxdivRs,
    }
}
