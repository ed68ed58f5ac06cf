using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LANTAFEN.ComputingLib.Transducer;
using LANTAFEN.Module;
using LANTAFEN.Module.Channels;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.FunctionConfig;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Sensors;
using Xunit;

namespace LANTAFEN.Tests.Module
{
    [Collection("Module")]
    public class FunctionManagerTests
    {
        private static FunctionChannel ReadOnce(FunctionChannel channel)
        {
            var read = new ManualResetEvent(false);
            OnScanDataReceivedEventHandler handler = (sender, channels) => { if (channels.Contains(channel)) read.Set(); };
            FunctionManager.Entity.OnScanDataReceived += handler;
            try
            {
                Assert.True(FunctionManager.Entity.StartScanningSelf(1, channel));
                Assert.True(read.WaitOne(5000));
            }
            finally
            {
                FunctionManager.Entity.OnScanDataReceived -= handler;
                FunctionManager.Entity.StopScanning();
            }
            return channel;
        }

        [Fact]
        public void Pt100ChannelReadsItsResistanceAndTheSourceTemperature()
        {
            SimulatedSource.Temperature = 100;
            var pt100 = (RTDConfig)ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.RTD);
            pt100.SensorName = RTD.Pt100_385.Name;
            ModuleChannels.Apply(ModuleChannels.Config("CH1-01A", pt100));

            FunctionChannel ch = ReadOnce(FunctionManager.Entity.GetChannel("CH1-01A"));

            Assert.Same(ElectricUnit.ohm, ch.InternalChannel.SensorTrimmedVar.Unit);
            Assert.Equal(138.5055, ch.InternalChannel.SensorTrimmedVar.Value, 0.01);
            Assert.Same(TemperatureUnit.C, ch.PV.Unit);
            Assert.Equal(100, ch.PV.Value, 0.01);
        }

        /// <summary>
        /// Thermocouples are read against the junction temperature (the module's terminals, or
        /// the value fixed by the user); an RTD in proportion mode against the standard resistor
        /// on REF2.
        /// </summary>
        [Theory]
        [InlineData(CJCType.Fixed, 0.0)]
        [InlineData(CJCType.Auto, double.NaN)]
        public void ThermocoupleIsConvertedWithItsColdJunction(CJCType cjcType, double fixedCelsius)
        {
            SimulatedSource.Temperature = 400;
            var k = (TCConfig)ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.TC);
            k.SensorName = TC.K.Name;
            k.CjcType = cjcType;
            k.FixCJCCelsius = fixedCelsius;
            ModuleChannels.Apply(ModuleChannels.Config("CH2-01A", k));

            FunctionChannel ch = ReadOnce(FunctionManager.Entity.GetChannel("CH2-01A"));

            double junction = cjcType == CJCType.Fixed ? fixedCelsius : 23;
            Assert.Same(ElectricUnit.mV, ch.SV.Unit);
            Assert.Equal(TC.K.ConvertToElectrical(400) - TC.K.ConvertToElectrical(junction), ch.SV.Value, 0.001);
            Assert.Equal(400, ch.PV.Value, 0.01);
        }

        /// <summary>
        /// A standard thermocouple of the sensor library (base type S, a = b = c = 0) on REF1
        /// reads the S emf and the bath temperature through it.
        /// </summary>
        [Fact]
        public void StandardTcOfTheLibraryReadsTheSourceTemperature()
        {
            TableUUTSensor.InitializeTableUUTSensor(Path.Combine(Path.GetTempPath(), "stc-" + Guid.NewGuid().ToString("N") + ".db"));
            var stc = new TCSStandardSensor(Guid.NewGuid(), "STC-S1", ElectricUnit.mV.Id, TemperatureUnit.C.Id, 0, 1300, DateTime.Now, 365, "S-001", "", "S", StandardTCType.A_B_C, 0, 0, 0);
            TableUUTSensor.AddSensor(stc);
            SimulatedSource.Temperature = 150;
            var config = (TCConfig)ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.StandardTC);
            config.Id = stc.Id.ToString();
            config.SensorName = stc.Name;
            ModuleChannels.Apply(ModuleChannels.Config("REF1", config));

            FunctionChannel ch = ReadOnce(FunctionManager.Entity.Ref1);

            Assert.Equal(TC.S.ConvertToElectrical(150) - TC.S.ConvertToElectrical(23), ch.SV.Value, 0.001);
            Assert.Equal(150, ch.PV.Value, 0.01);
        }

        /// <summary>
        /// A 4-20 mA transmitter over 0..200 deg C of the transducer library on the transducer
        /// module: 16 mA at 150 deg C, converted back to 150 deg C.
        /// </summary>
        [Fact]
        public void TransmitterReadsItsOutputAndTheSourceTemperature()
        {
            TableUUTTransducer.InitializeTable(Path.Combine(Path.GetTempPath(), "tt-" + Guid.NewGuid().ToString("N") + ".db"));
            var tt = new TransducerInfo(Guid.NewGuid(), "TT-200", "TX-001", OutputType.Current, InputType.Temperature, 0, 200, 4, 20);
            TableUUTTransducer.AddTransducer(tt);
            SimulatedSource.Temperature = 150;
            var config = (TransmitterConfig)ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.CurrentTransmitter);
            config.Id = tt.Id.ToString();
            ModuleChannels.Apply(ModuleChannels.Config("CH4-01", config));

            FunctionChannel ch = ReadOnce(FunctionManager.Entity.GetChannel("CH4-01"));

            Assert.Same(ElectricUnit.mA, ch.SV.Unit);
            Assert.Equal(16, ch.SV.Value, 0.001);
            Assert.Same(TemperatureUnit.C, ch.PV.Unit);
            Assert.Equal(150, ch.PV.Value, 0.01);
        }

        [Fact]
        public void ProportionReadsTheRatioToTheStandardResistor()
        {
            SimulatedSource.Temperature = 0.01;
            var rs = (StandardResistanceConfig)ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.StandardResistance);
            rs.ResValue = 25;
            var pt100 = (RTDConfig)ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.RTD);
            pt100.SensorName = RTD.Pt100_385.Name;
            pt100.IsProportion = true;
            ModuleChannels.Apply(ModuleChannels.Config("REF2", rs), ModuleChannels.Config("REF1", pt100));

            FunctionChannel ch = ReadOnce(FunctionManager.Entity.Ref1);

            double ohms = RTD.Pt100_385.ConvertToElectrical(0.01);
            Assert.Equal(ohms / 25, ch.TV.Value, 1e-4);
            Assert.Equal(ohms, ch.SV.Value, 0.01);
            Assert.Equal(0.01, ch.PV.Value, 0.01);
        }

        [Theory]
        [InlineData("REF1", 1)]
        [InlineData("REF2", 2)]
        [InlineData("CH1-01A", 101)]
        [InlineData("CH2-03B", 213)]
        [InlineData("CH4-10", 410)]
        [InlineData("CH4-20", 420)]
        public void ChannelsAreFoundByNameAndIndex(string name, int index)
        {
            FunctionChannel ch = FunctionManager.Entity.GetChannel((ushort)index);
            Assert.Equal(name, ch.Name);
            Assert.Same(ch, FunctionManager.Entity.GetChannel(name));
        }

        [Fact]
        public void UnknownOrDisabledChannelsAreNotScanned()
        {
            Assert.Null(FunctionManager.Entity.GetChannel("CH5-01A"));
            Assert.Null(FunctionManager.Entity.GetChannel((ushort)501));
            // Only the sensor test's configuration enables a channel.
            Assert.False(FunctionManager.Entity.StartScanningSelf(0, FunctionManager.Entity.GetChannel("CH3-07B")));
        }
    }
}
