using System;
using System.Collections.Generic;
using System.Linq;
using SelreFen.Formulae.Calculator;
using SelreFen.Formulae.Temperature.NTCS;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.SPRTS;
using Xunit;

namespace LANTAFEN.Tests.Formulae
{
    public class CoefficientFitTests
    {
        static double Param(List<ParamDescription> ps, string name)
        {
            return ps.First(p => p.Description == name).ParamValue;
        }

        [Fact]
        public void Cvd_RecoversPt100Coefficients()
        {
            var points = new[] { 0.0, 50, 100, 200, -50, -100 }
                .Select(t => new PointValue(t, RTD.Pt100_385.ConvertToElectrical(t))).ToArray();
            List<ParamDescription> ps;
            CVDEquation cvd;
            Assert.True(CVDCoefficientCalculator.GetCoefficients(points, out ps, out cvd));
            Assert.Equal(100, Param(ps, "R0"), 1e-6);
            Assert.Equal(RTD.PT3850_A, Param(ps, "A"), 1e-9);
            Assert.Equal(RTD.PT3850_B, Param(ps, "B"), 1e-11);
            Assert.Equal(RTD.PT3850_C, Param(ps, "C"), 1e-14);
            Assert.Equal(150, cvd.ConvertToTemperature(RTD.Pt100_385.ConvertToElectrical(150)), 1e-4);
        }

        [Fact]
        public void Cvd_WithoutZeroPointFails()
        {
            List<ParamDescription> ps;
            CVDEquation cvd;
            Assert.False(CVDCoefficientCalculator.GetCoefficients(new[] { new PointValue(100, 138.5) }, out ps, out cvd));
            Assert.Null(cvd);
        }

        [Fact]
        public void Cvd_PointAtPlusFiveCountsTowardR0()
        {
            var points = new[] { 5.0, 50, 100, 200 }
                .Select(t => new PointValue(t, RTD.Pt100_385.ConvertToElectrical(t))).ToArray();
            List<ParamDescription> ps;
            CVDEquation cvd;
            Assert.True(CVDCoefficientCalculator.GetCoefficients(points, out ps, out cvd));
            Assert.Equal(100, Param(ps, "R0"), 0.1);
        }

        [Fact]
        public void SprtFixed_InterpolatesRtpDriftBetweenNeighbours()
        {
            var truth = new SPRT("1", "SN", "SPRT", "SPRT", 1001, -200, 962, 25.5, 0,
                0, 0, 0, 0, -1.5e-4, 1.0e-5, SPRT_LR_Type.A4B4, SRPT_HR_Type.None);
            // Rtp read before, between and after the two points, drifting up by 1 mOhm each time.
            double[] rtps = { 25.500, 25.501, 25.502 };
            Func<double, int, PointValue> at = (t, k) => new PointValue(t, truth.ConvertToElectrical(t) / 25.5 * (rtps[k] + rtps[k + 1]) / 2);
            var all = new[] { new PointValue(0.01, rtps[0]), at(-38.8344, 0), new PointValue(0.01, rtps[1]), at(-189.3442, 1), new PointValue(0.01, rtps[2]) };
            List<ParamDescription> ps, ws;
            SPRT fitted;
            Assert.True(SPRTCoefficientCalculator.GetFixedCoefficients(all, new List<int> { 0, 2, 4 }, new List<int>(), new List<int> { 1, 3 },
                SRPT_HR_Type.None, SPRT_LR_Type.A4B4, out ps, out ws, out fitted));
            Assert.Equal(-1.5e-4, Param(ps, "a4"), 1e-7);
            Assert.Equal(1.0e-5, Param(ps, "b4"), 1e-7);
        }

        [Fact]
        public void Sprt_SelfHeatingIsGivenInMillikelvin()
        {
            // Rtp 4 ppm higher at the root-2 current is about 1 mK (dW/dt is about 0.004 per degree).
            var rtp = new[] { new PointValue(0.01, 25.5) };
            var rtpRoot2 = new[] { new PointValue(0.01, 25.5 * (1 + 4e-6)) };
            Assert.Equal(1.0, SPRTCoefficientCalculator.GetSelfHeatMilliKelvin(rtp, rtpRoot2), 1);
        }

        [Fact]
        public void Sprt_RecoversRtpAndDeviationFromReadings()
        {
            const double rtp = 25.5;
            var truth = new SPRT("1", "SN", "SPRT", "SPRT", 1001, -200, 962, rtp, 0,
                -1.2e-4, 2.0e-5, 0, 0, -1.5e-4, 1.0e-5, SPRT_LR_Type.A4B4, SRPT_HR_Type.A7B7C7);
            var rtpPoints = new[] { new PointValue(0.01, rtp) };
            var pos = new[] { 231.928, 419.527, 660.323 }.Select(t => new PointValue(t, truth.ConvertToElectrical(t))).ToArray();
            var neg = new[] { -38.8344, -189.3442 }.Select(t => new PointValue(t, truth.ConvertToElectrical(t))).ToArray();
            List<ParamDescription> ps;
            SPRT fitted;
            Assert.True(SPRTCoefficientCalculator.GetCoefficients(rtpPoints, pos, neg, SRPT_HR_Type.A7B7C7, SPRT_LR_Type.A4B4, out ps, out fitted));
            Assert.Equal(rtp, Param(ps, "Rtp"), 1e-6);
            Assert.Equal(-1.2e-4, Param(ps, "a7"), 1e-7);
            Assert.Equal(-1.5e-4, Param(ps, "a4"), 1e-7);
            Assert.Equal(300, fitted.ConvertToTemperature(truth.ConvertToElectrical(300)), 1e-3);
        }

        [Fact]
        public void Thermistor_BetaAndSteinhartHartFits()
        {
            var points = new[] { 0.0, 25, 50, 75, 100 }
                .Select(t => new PointValue(t, NTC.YSI_44104.ConvertToElectrical(t))).ToArray();
            List<ParamDescription> ps;
            NTC beta;
            Assert.True(ThermistorCoefficientCalculator.GetCoefficients(points, 1, out ps, out beta));
            Assert.Equal(3891, Param(ps, "B"), 1e-3);
            Assert.Equal(2252, Param(ps, "Rn"), 1e-6);

            NTC_Steinhart_Hart3 sh;
            Assert.True(ThermistorCoefficientCalculator.GetCoefficients(points, 3, true, out ps, out sh));
            Assert.Equal(60, sh.ConvertToTemperature(NTC.YSI_44104.ConvertToElectrical(60)), 0.05);
            Assert.False(ThermistorCoefficientCalculator.GetCoefficients(points, 9, out ps, out beta));
        }
    }
}
