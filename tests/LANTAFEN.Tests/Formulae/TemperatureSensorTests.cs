using System.Collections.Generic;
using SelreFen.Formulae.Temperature.NTCS;
using SelreFen.Formulae.Temperature.PTCS;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.SPRTS;
using SelreFen.Formulae.Temperature.TCS;
using Xunit;

namespace LANTAFEN.Tests.Formulae
{
    public class TemperatureSensorTests
    {
        [Theory]
        [InlineData(100, 138.5055)]
        [InlineData(-100, 60.25584)]
        [InlineData(850, 390.4811)]
        public void Pt100_ConvertsBothWays(double celsius, double ohm)
        {
            Assert.Equal(ohm, RTD.Pt100_385.ConvertToElectrical(celsius), 1e-3);
            Assert.Equal(celsius, RTD.Pt100_385.ConvertToTemperature(ohm), 2);
        }

        [Fact]
        public void CVDEquation_UsesItsOwnCoefficients()
        {
            var cvd = new CVDEquation("1", "SN1", "own", 100.02, 3.9e-3, -5.8e-7, -4.2e-12);
            double r = cvd.ConvertToElectrical(200);
            Assert.Equal(100.02 * (1 + 3.9e-3 * 200 - 5.8e-7 * 200 * 200), r, 6);
            Assert.Equal(-150, cvd.ConvertToTemperature(cvd.ConvertToElectrical(-150)), 4);
        }

        [Theory]
        [InlineData(231.928, 1.89279768)]
        [InlineData(660.323, 3.37600860)]
        public void Its90_ReferenceFunctionAboveZero(double t90, double wr)
        {
            Assert.Equal(wr, SPRT.TemperatureAboveZeroToWr(t90), 7);
            // The inverse function matches the reference function within 0.13 mK.
            Assert.Equal(t90, SPRT.WrToTemperatureAboveZero(wr), 2e-4);
        }

        [Fact]
        public void Its90_ReferenceFunctionBelowZero()
        {
            Assert.Equal(0.84414211, SPRT.TemperatureMinusToWr(-38.8344), 7);
            Assert.Equal(-38.8344, SPRT.WrToTemperatureMinus(0.84414211), 2e-4);
        }

        [Fact]
        public void Sprt_WithDeviationCoefficients_RoundTrips()
        {
            // d only applies above the aluminium point: 100 C must come back as 100 C.
            var sprt = new SPRT("1", "SN", "SPRT", "SPRT", 1001, -200, 962, 25.5, 3.376,
                -1.2e-4, 2.0e-5, 1.0e-6, 3.0e-6, -1.5e-4, 1.0e-5, SPRT_LR_Type.A4B4, SRPT_HR_Type.A6B6C6DW660_323);
            Assert.Equal(100, sprt.ConvertToTemperature(sprt.ConvertToElectrical(100)), 2e-4);
            Assert.Equal(-100, sprt.ConvertToTemperature(sprt.ConvertToElectrical(-100)), 2e-4);
        }

        [Fact]
        public void Sprt_WithoutLowRangeType_RoundTripsBelowZero()
        {
            var sprt = new SPRT("1", "SN", "SPRT", "SPRT", 1001, -200, 962, 25.5, 0,
                -1.2e-4, 2.0e-5, 1.0e-6, 0, 0, 0, SPRT_LR_Type.None, SRPT_HR_Type.A7B7C7);
            Assert.Equal(-100, sprt.ConvertToTemperature(sprt.ConvertToElectrical(-100)), 2e-4);
        }

        [Theory]
        [InlineData("K", 100, 4.096)]
        [InlineData("S", 1000, 9.587)]
        [InlineData("T", 100, 4.279)]
        public void Thermocouple_ConvertsBothWays(string type, double celsius, double mv)
        {
            var tc = type == "K" ? TC.K : type == "S" ? TC.S : TC.T;
            Assert.Equal(mv, tc.ConvertToElectrical(celsius), 3);
            Assert.Equal(celsius, tc.ConvertToTemperature(mv), 1);
        }

        [Fact]
        public void Thermocouple_ColdJunctionAndTopOfRange()
        {
            // With the cold junction at 25 C, the emf of 100 C less that of 25 C reads 100 C.
            double mv = TC.K.ConvertToElectrical(100) - TC.K.ConvertToElectrical(25);
            Assert.Equal(100, TC.K.ConvertToTemperature(mv, 25), 1);
            // K is defined up to 1372 C (54.886 mV).
            Assert.Equal(1371.6, TC.K.ConvertToTemperature(54.870), 0.1);
            Assert.True(double.IsPositiveInfinity(TC.K.ConvertToTemperature(56)));
        }

        [Fact]
        public void StandardThermocouple_WithItsDeviation_RoundTripsBelowZero()
        {
            // Type S with a 3 uV deviation at the zinc point; at -10 C the emf is negative.
            var tc = new StandardTC_B("1", "SN", "S std", TC.S, new Dictionary<double, double> { { 419.527, TC.S.ConvertToElectrical(419.527) + 0.003 } });
            Assert.Equal(-10, tc.ConvertToTemperature(tc.ConvertToElectrical(-10)), 4);
        }

        [Fact]
        public void Ptc_WithATemperatureDependentB_RoundTrips()
        {
            var ptc = new PTC("1", "SN", "PTC", "PTC", 1001, 10, 1e5, 0, 150, 1000, 25, 0.04, kelvin => 0.04 + 1e-4 * (kelvin - 298.15));
            Assert.Equal(60, ptc.ConvertToTemperature(ptc.ConvertToElectrical(60)), 6);
        }

        [Fact]
        public void Ntc_BetaModel()
        {
            Assert.Equal(2252, NTC.YSI_44104.ConvertToElectrical(25), 3);
            Assert.Equal(60, NTC.YSI_44104.ConvertToTemperature(NTC.YSI_44104.ConvertToElectrical(60)), 4);
        }
    }
}
