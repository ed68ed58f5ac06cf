using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LANTAFEN.Core.Module;
using LANTAFEN.Module;
using LANTAFEN.Module.Channels;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Module.Scheduler;
using SelreFen.Formulae.Temperature.RTDS;
using Xunit;

namespace LANTAFEN.Tests.Module
{
    [Collection("Module")]
    public class ScanSchedulerTests
    {
        [Fact]
        public void ScanReportsEachChannelsReadingsInTurnAndStopsAfterTheScanCount()
        {
            SimulatedSource.Temperature = 50;
            var pt100 = (RTDConfig)ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.RTD);
            pt100.SensorName = RTD.Pt100_385.Name;
            var pt1000 = (RTDConfig)ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.RTD);
            pt1000.SensorName = RTD.Pt1000_385.Name;
            ModuleChannels.Apply(ModuleChannels.Config("CH3-01A", pt100), ModuleChannels.Config("CH3-02A", pt1000));
            FunctionChannel first = FunctionManager.Entity.GetChannel("CH3-01A");
            FunctionChannel second = FunctionManager.Entity.GetChannel("CH3-02A");

            var reports = new List<KeyValuePair<string, double[]>>();
            var stopped = new ManualResetEvent(false);
            OnScanSchedulerChannelChangedEventHandler changed = (ch, pvs, svs) =>
            {
                lock (reports) reports.Add(new KeyValuePair<string, double[]>(ch.Name, pvs.Select(x => x.Value).ToArray()));
            };
            OnScanSchedulerStatusChangedEventHandler status = s => { if (s == SchedulerStatus.Stop) stopped.Set(); };
            ScanScheduler.Entity.OnScanSchedulerChannelChanged += changed;
            ScanScheduler.Entity.OnScanSchedulerStatusChanged += status;
            try
            {
                ScanScheduler.Entity.StartScan(1, 3, 0, first, second);
                Assert.True(stopped.WaitOne(10000));
                Thread.Sleep(100);

                Assert.False(ScanScheduler.Entity.IsScanning);
                lock (reports)
                {
                    Assert.Equal(new[] { "CH3-01A", "CH3-02A" }, reports.Select(r => r.Key).ToArray());
                    Assert.All(reports, r => Assert.Equal(3, r.Value.Length));
                    Assert.All(reports.SelectMany(r => r.Value), pv => Assert.Equal(50, pv, 0.01));
                }
            }
            finally
            {
                ScanScheduler.Entity.OnScanSchedulerChannelChanged -= changed;
                ScanScheduler.Entity.OnScanSchedulerStatusChanged -= status;
                ScanScheduler.Entity.StopScan();
            }
        }
    }
}
