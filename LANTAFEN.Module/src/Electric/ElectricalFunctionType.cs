namespace LANTAFEN.Module.Electric
{
    /// <summary>
    /// Electrical function a channel measures with. Several spellings name the same function:
    /// TYPE_RDTR2 and NumValue are the standard resistor, PRT the SPRT, MeasureTemp the
    /// thermistor, mV_Cold and mV the thermocouple and standard TC (read in mV with cold-junction
    /// compensation), Mix_Cold the voltage and mA the current transmitter.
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
        // The three values that mV, mV_Cold and Mix_Cold held are skipped, so a stored task keeps
        // its function types.
        EMF = ThermocoupleEmulation + 4,
        EMFMultiChannel,
        Voltage,
        VoltageMultiChannel,
        MonitorVoltage,

        // currents, frequency, supplies
        Current = MonitorVoltage + 2,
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
        mV_Cold = TC,
        mV = StandardTC,
        Mix_Cold = VoltageTransmitter,
        mA = CurrentTransmitter,
    }
}
