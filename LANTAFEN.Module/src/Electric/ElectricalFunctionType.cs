namespace LANTAFEN.Module.Electric
{
    /// <summary>
    /// Electrical function a channel measures with. Several spellings name the same function:
    /// TYPE_RDTR2 and NumValue are the standard resistor, PRT the SPRT, MeasureTemp the
    /// thermistor.
    /// </summary>
    public enum ElectricalFunctionType
    {
        None = 0,
        NoCategory,

        // resistance thermometers and resistors
        RTD,
        RTD2,
        RTD3,
        RTD4,
        CVD,
        PT100,
        SPRT,
        StandardResistance,
        Thermistor,
        R,
        R_2w3w,
        R_Cold,
        R_Potentiometer,
        R_Hotspot,
        Resistance,
        ResistanceMultiChannel,
        X01R,
        RTDEmulation,

        // thermocouples and voltages
        TC,
        StandardTC,
        Thermocouple,
        ThermocoupleEmulation,
        mV,
        mV_Cold,
        Mix_Cold,
        EMF,
        EMFMultiChannel,
        Voltage,
        VoltageMultiChannel,
        MonitorVoltage,

        // currents, frequency, supplies
        mA,
        Current,
        Frequency,
        PowerSupply24V,
        ExtCurrentSupplyPass,

        // transmitters
        VoltageTransmitter,
        CurrentTransmitter,
        TransmitterVoltage,
        TransmitterCurrent,
        RTDTransmitter,
        AIAITransmitter,
        AI116,
        UD_R2W,
        TransmitterHARTessential,
        TransmitterHARTplus,
        TransmitterDeviceTemperature,

        // reference channels and temperature read-out
        REF1,
        REF2,
        Temperature,

        TYPE_RDTR2 = StandardResistance,
        NumValue = StandardResistance,
        PRT = SPRT,
        MeasureTemp = Thermistor,
    }
}
