using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;
using Xunit;

namespace LANTAFEN.Tests.Data
{
    [Collection("SQLite databases")]
    public class SensorDatabaseTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sensordb-" + Guid.NewGuid().ToString("N"));
        private static readonly DateTime Calibrated = new DateTime(2024, 3, 5, 14, 30, 0);

        public SensorDatabaseTests()
        {
            TableUUTSensor.InitializeTableUUTSensor(Path.Combine(folder, "Sensors.db"));
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static SPRTSensor NewSprt(string name, DateTime calibrated)
        {
            return new SPRTSensor(Guid.NewGuid(), name, 1281, 1001, -189.3442, 660.323, calibrated, 365, "SN-" + name, "lab", 25.5432, -0.00012, -1.2e-4, 2.1e-5, 0, 0, -1.1e-4, 3.0e-6, 4, 7);
        }

        [Fact]
        public void AddedSensors_ReadBackWhole()
        {
            SPRTSensor sprt = NewSprt("PT25-1", Calibrated);
            TCSStandardSensor stc = new TCSStandardSensor(Guid.NewGuid(), "S-ref", 1243, 1001, 0, 1100, Calibrated, 180, "SN-S", "", "S", StandardTCType.Zn_Al_Cu, 0.003, -0.004, 0.006);
            TableUUTSensor.AddSensor(sprt);
            TableUUTSensor.AddSensor(stc);

            SPRTSensor readSprt = Assert.IsType<SPRTSensor>(TableUUTSensor.GetSensor(sprt.Id));
            Assert.Equal("PT25-1", readSprt.Name);
            Assert.Equal(SensorType.SPRTSensor, readSprt.Type);
            Assert.Equal(Calibrated, readSprt.CalibrateDate);
            Assert.Equal(Calibrated.AddDays(365), readSprt.NextCalDate);
            Assert.Equal(25.5432, readSprt.Rtp);
            Assert.Equal(-0.00012, readSprt.W660_323);
            Assert.Equal(3.0e-6, readSprt.b4);
            Assert.Equal(7, readSprt.HRType);

            TCSStandardSensor readStc = Assert.IsType<TCSStandardSensor>(TableUUTSensor.GetSensor(stc.Id));
            Assert.Equal(StandardTCType.Zn_Al_Cu, readStc.ParamType);
            Assert.Equal("S", readStc.BaseTCName);
            Assert.Equal(stc.a, readStc.a);
            Assert.Equal(stc.c, readStc.c);
            Assert.Equal(0.006, readStc.SensorParameter[1084.62]);

            // The summary columns give the same record without the blob.
            TemperatureSensorInfo summary = TableUUTSensor.GetSensorInfo().Single(x => x.Id == sprt.Id);
            Assert.Equal("SN-PT25-1", summary.SN);
            Assert.Equal(-189.3442, summary.TMin, 6);
            Assert.False(summary.IsReadOnly);
            Assert.Equal(2, TableUUTSensor.GetTotalCount());
        }

        [Fact]
        public void SearchCondition_FiltersByNameAndType()
        {
            SPRTSensor sprt = NewSprt("PT25-1", Calibrated);
            SPRTSensor other = NewSprt("PT25-2", Calibrated);
            RTDCVDSensor cvd = new RTDCVDSensor(Guid.NewGuid(), "Pt100-A", 1281, 1001, -200, 420, Calibrated, 365, "C7", "", 100.01, 18.5, 390.5, 3.9083e-3, -5.775e-7, -4.183e-12);
            TableUUTSensor.AddSensor(sprt);
            TableUUTSensor.AddSensor(other);
            TableUUTSensor.AddSensor(cvd);

            SearchCondition byName = new SearchCondition();
            byName.SensorString = "PT25-2";
            Assert.Equal(new[] { other.Id }, Ids(byName));

            SearchCondition byType = new SearchCondition();
            byType.Types.Add(SensorType.CVD);
            Assert.Equal(new[] { cvd.Id }, Ids(byType));
        }

        /// <summary>
        /// Windows (minutes from midnight of the calibration day, or of the next calibration day)
        /// around a sensor calibrated at 14:30, with a bound in the same hour.
        /// </summary>
        [Theory]
        [InlineData(false, 14 * 60, 15 * 60, true)]
        [InlineData(false, 13 * 60, 14 * 60 + 15, false)]
        [InlineData(true, 14 * 60, 15 * 60, true)]
        [InlineData(true, 13 * 60, 14 * 60 + 15, false)]
        public void SearchCondition_FiltersByDateWindow(bool nextCalibration, int startMinutes, int endMinutes, bool found)
        {
            SPRTSensor sprt = NewSprt("PT25-1", Calibrated);
            TableUUTSensor.AddSensor(sprt);

            SearchCondition condition = new SearchCondition();
            condition.Types.Add(SensorType.SPRT);
            DateTime day = nextCalibration ? sprt.NextCalDate.Date : Calibrated.Date;
            if (nextCalibration)
            {
                condition.NextCalDateStartEnable = condition.NextCalDateEndEnable = true;
                condition.NextCalDateStart = day.AddMinutes(startMinutes);
                condition.NextCalDateEnd = day.AddMinutes(endMinutes);
            }
            else
            {
                condition.CalibrateDateStartEnable = condition.CalibrateDateEndEnable = true;
                condition.CalibrateDateStart = day.AddMinutes(startMinutes);
                condition.CalibrateDateEnd = day.AddMinutes(endMinutes);
            }
            Assert.Equal(found ? new[] { sprt.Id } : new Guid[0], Ids(condition));
        }

        private static Guid[] Ids(SearchCondition condition)
        {
            return TableUUTSensor.GetSensorInfo(condition).Select(x => x.Id).ToArray();
        }
    }
}
