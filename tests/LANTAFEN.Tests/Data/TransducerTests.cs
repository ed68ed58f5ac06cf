using System;
using System.IO;
using System.Linq;
using LANTAFEN.ComputingLib.Transducer;
using Xunit;

namespace LANTAFEN.Tests.Data
{
    [Collection("SQLite databases")]
    public class TransducerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "transdb-" + Guid.NewGuid().ToString("N"));

        public TransducerTests()
        {
            TableUUTTransducer.InitializeTable(Path.Combine(folder, "Transducer.db"));
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AddedTransducer_ListsUnderItsSignalAndConverts()
        {
            TransducerInfo added = new TransducerInfo(Guid.NewGuid(), "TT-101", "T4711", OutputType.Current, InputType.Temperature, -50, 150, 4, 20);
            added.CalibrateDate = new DateTime(2024, 2, 1);
            added.IndateDays = 730;
            TableUUTTransducer.AddTransducer(added);

            TransducerInfo read = TableUUTTransducer.GetSensorHeaders(OutputType.Current, InputType.Temperature).Single();
            Assert.Equal(added.Id, read.Id);
            Assert.Equal("TT-101", read.Name);
            Assert.Equal("T4711", read.SN);
            Assert.Equal(InputType.Temperature, read.InputType);
            Assert.Equal(50, read.GetNominalOutput(12), 9);
            Assert.Empty(TableUUTTransducer.GetSensorHeaders(OutputType.Voltage, InputType.Temperature));
        }
    }
}
