using System;
using System.IO;
using System.Linq;
using LANTAFEN.StandardResistanceLib;
using ProtoBuf;
using Xunit;

namespace LANTAFEN.Tests.Data
{
    [Collection("SQLite databases")]
    public class StandardResistanceTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sresdb-" + Guid.NewGuid().ToString("N"));
        private static readonly DateTime Calibrated = new DateTime(2024, 1, 10, 9, 0, 0);

        public StandardResistanceTests()
        {
            TableStandardResistance.InitializeTable(Path.Combine(folder, "StandardResistance.db"));
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static StandardResInfo NewResistor(string name, string sn, DateTime calibrated)
        {
            StandardResInfo info = new StandardResInfo();
            info.Id = Guid.NewGuid();
            info.Name = name;
            info.SN = sn;
            info.Note = "oil bath";
            info.CalibrateDate = calibrated;
            info.IndateDays = 365;
            info.ResistanceValue = 100.000123456;
            return info;
        }

        [Fact]
        public void AddedResistor_ReadsBackWithNextCalibrationDate()
        {
            StandardResInfo added = NewResistor("Rs100", "R-1001", Calibrated);
            TableStandardResistance.AddStandardRestance(added);

            StandardResInfo read = TableStandardResistance.GetStandardResInfos().Single();
            Assert.Equal(added.Id, read.Id);
            Assert.Equal("Rs100", read.Name);
            Assert.Equal("R-1001", read.SN);
            Assert.Equal(100.000123456, read.ResistanceValue, 9);
            Assert.Equal(Calibrated, read.CalibrateDate);
            Assert.Equal(new DateTime(2025, 1, 9, 9, 0, 0), read.NextCalDate);

            // Result files carry the resistor as protobuf.
            using (MemoryStream ms = new MemoryStream())
            {
                Serializer.Serialize(ms, read);
                ms.Position = 0;
                StandardResInfo stored = Serializer.Deserialize<StandardResInfo>(ms);
                Assert.Equal(read.NextCalDate, stored.NextCalDate);
                Assert.Equal(read.ResistanceValue, stored.ResistanceValue);
            }
        }

        [Fact]
        public void Search_FindsByTermAndNextCalibrationWindow()
        {
            StandardResInfo early = NewResistor("Rs25", "R-25", Calibrated);
            StandardResInfo late = NewResistor("Rs25", "R-26", Calibrated.AddDays(60));
            TableStandardResistance.AddStandardRestance(new[] { early, late });

            SResSearchCondition condition = new SResSearchCondition();
            condition.SearchString = "R-26";
            Assert.Equal(new[] { late.Id }, TableStandardResistance.GetStandardResInfos(condition).Select(x => x.Id).ToArray());

            condition = new SResSearchCondition();
            condition.SearchString = "Rs25";
            condition.NextCalDateEndEnable = true;
            condition.NextCalDateEnd = Calibrated.AddDays(365).AddHours(1);
            Assert.Equal(new[] { early.Id }, TableStandardResistance.GetStandardResInfos(condition).Select(x => x.Id).ToArray());
            Assert.Equal(1, TableStandardResistance.GetTotalCount(condition));
        }
    }
}
