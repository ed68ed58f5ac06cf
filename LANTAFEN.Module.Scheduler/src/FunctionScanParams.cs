using LANTAFEN.Module.Channels;

namespace LANTAFEN.Module.Scheduler
{
    /// <summary>
    /// One scan queued with the scheduler: loops over the channels, readings per channel, and
    /// the pause (milliseconds) before reading each channel of a list of several.
    /// </summary>
    public class FunctionScanParams
    {
        public byte LoopCount { get; private set; }
        public ushort ScanCount { get; private set; }
        public uint SampleInterval { get; private set; }
        public FunctionChannel[] FunctionChannels { get; private set; }

        public FunctionScanParams(byte loopCount, ushort scanCount, uint sampleInterval, FunctionChannel[] functionChannels)
        {
            LoopCount = loopCount;
            ScanCount = scanCount;
            SampleInterval = sampleInterval;
            FunctionChannels = functionChannels;
        }
    }
}
