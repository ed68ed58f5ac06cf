/*
 * Runs a singleton scan scheduler that steps through a list of function channels on a background
 * worker thread. StartScan queues a parameter set and restarts the worker. The worker starts
 * hardware scanning for one channel at a time and subscribes to the FunctionManager data event. It
 * then blocks until enough samples have arrived for that channel. The data handler gathers the
 * samples, raises the channel-changed event and wakes the worker, which moves on to the next
 * channel, loop or queued parameter set. StopScan empties the queue, clears the scanning flag and
 * stops the worker and the hardware scan.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using LANTAFEN.Module.Channels;
using LANTAFEN.Core.Module;
using LANTAFEN.Module.Electric;
using System.Windows.Forms;
#endregion

namespace LANTAFEN.Module.Scheduler
{
    public delegate void OnScanSchedulerStatusChangedEventHandler(SchedulerStatus status);
    public delegate void OnScanSchedulerChannelChangedEventHandler(FunctionChannel preChannel, List<TVar> pvs, List<TVar> svs);
    public delegate void OnScanSchedulerChannelProgressChangedEventHandler(SchedulerProgress progress);
    /// <summary>
    /// InScan has the same value as Stop, so handlers cannot tell the two apart.
    /// </summary>
    public enum SchedulerStatus { Running, Error, Finished, Stop, InScan = Stop }
    /// <summary>
    /// Each alias has the same value as one of the first four members: Wait is Waiting, Stable is
    /// Reading and Prepare is Stabilizing.
    /// </summary>
    public enum SchedulerProgress { Stop, Waiting, Reading, Stabilizing, Wait = Waiting, Stable = Reading, Prepare = Stabilizing }
    public class ScanScheduler
    {
        #region Memebers
        private static object locker = new object();
        private static ScanScheduler entity = null;

        /// <summary>
        /// The worker blocks on this event until the data handler has collected ScanCount samples
        /// for the current channel. StopDaemon also sets it to release a worker that is waiting.
        /// </summary>
        private AutoResetEvent suspendRunningEvent = new AutoResetEvent(false);
        /// <summary>
        /// Nothing in this class sets this event, so waiting on it acts only as a 200 ms pause
        /// between channels.
        /// </summary>
        private AutoResetEvent autoRunningEvent = new AutoResetEvent(false);
        private int _pollingInterval = 10000;

        private Thread tRunning = null;

        private object queueLocker = new object();
        private Queue<FunctionScanParams> scanQueue = new Queue<FunctionScanParams>();

        private bool _isScanning = false;

        private FunctionScanParams currentScanParam = null;
        private byte _loopCount = 1;
        private ushort _scanCount = 1;
        private uint _sampleInterval = 0;
        private List<FunctionChannel> scanChannels = new List<FunctionChannel>();
        private FunctionChannel currentChannel = null;
        private FunctionChannel preChannel = null;
        /// <summary>
        /// Counts the samples received for the current channel. The worker resets it to 0 before
        /// each channel and after each completed channel.
        /// </summary>
        private ushort scanedCount = 0;
        /// <summary>
        /// Holds the samples for the current channel until the channel-changed event fires, and is
        /// cleared straight after that. Handlers must therefore copy the lists during the call and
        /// not keep the references.
        /// </summary>
        private List<TVar> currentChPValue = new List<TVar>();
        private List<TVar> currentChSValue = new List<TVar>();

        private SchedulerStatus scanStatus = SchedulerStatus.Stop;

        private OnScanSchedulerStatusChangedEventHandler mOnScanSchedulerStatusChangedEvent = null;
        public event OnScanSchedulerStatusChangedEventHandler OnScanSchedulerStatusChanged
        {
            // Synchronized add and remove lock on the instance, so subscribers on other threads do
            // not lose each other's changes to the delegate field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mOnScanSchedulerStatusChangedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mOnScanSchedulerStatusChangedEvent -= value;
            }
        }
        private OnScanSchedulerChannelChangedEventHandler mOnScanSchedulerChannelChangedEvent = null;
        public event OnScanSchedulerChannelChangedEventHandler OnScanSchedulerChannelChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mOnScanSchedulerChannelChangedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mOnScanSchedulerChannelChangedEvent -= value;
            }
        }
        private OnScanSchedulerChannelProgressChangedEventHandler mOnScanSchedulerChannelProgressChangedEvent = null;
        public event OnScanSchedulerChannelProgressChangedEventHandler OnScanSchedulerChannelProgressChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mOnScanSchedulerChannelProgressChangedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mOnScanSchedulerChannelProgressChangedEvent -= value;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Uses double-checked locking so that only one thread creates the shared instance, while
        /// later reads skip the lock.
        /// </summary>
        public static ScanScheduler Entity
        {
            get
            {
                if (entity == null)
                {
                    lock (locker)
                    {
                        if (entity == null)
                            entity = new ScanScheduler();
                    }
                }
                return entity;
            }
        }

        public bool IsScanning
        {
            get { return _isScanning; }
            private set
            {
                _isScanning = value;
            }
        }

        public FunctionChannel CurrentChannel
        {
            get
            {
                return currentChannel;
            }
        }

       

        #endregion

        #region Function
        /// <summary>
        /// Channels that FunctionManager cannot find by name are dropped without notice. If every
        /// name is unknown, an empty channel set is still queued.
        /// </summary>
        public void StartScan(byte loopCount, ushort scanCount, uint sampleIntervalSeconds, params string[] chNames)
        {
            List<FunctionChannel> lstChannels = new List<FunctionChannel>();
            foreach (string chName in chNames)
            {
                FunctionChannel ch = FunctionManager.Entity.GetChannel(chName);
                if (ch != null)
                {
                    lstChannels.Add(ch);
                }
            }
            StartScan(loopCount, scanCount, sampleIntervalSeconds, lstChannels.ToArray());
        }
        public void StartScan(byte loopCount, ushort scanCount, uint sampleIntervalSeconds, params FunctionChannel[] functionChannels)
        {
            // Converts seconds to milliseconds for the worker's Thread.Sleep, for example 5
            // seconds becomes 5000 ms.
            FunctionScanParams fsp = new FunctionScanParams(loopCount, scanCount, sampleIntervalSeconds * 1000, functionChannels);
            StartDaemon(fsp);
        }
        public void StopScan()
        {
            // The queue is emptied first, so a worker that finishes its current step finds no
            // further parameter sets.
            lock (queueLocker)
                scanQueue.Clear();

            currentScanParam = null;
            scanStatus = SchedulerStatus.Stop;
            if (mOnScanSchedulerStatusChangedEvent != null)
                mOnScanSchedulerStatusChangedEvent(SchedulerStatus.Stop);

            FunctionManager.Entity.StopScanning(false);

            StopDaemon();
        }

        /// <summary>
        /// The handler is removed before it is added, so repeated calls with true leave it
        /// subscribed only once and a sample is never counted twice.
        /// </summary>
        private void RegisterEvents(bool value)
        {
            if (value)
            {
                FunctionManager.Entity.OnScanDataReceived -= new OnScanDataReceivedEventHandler(Entity_OnScanDataReceived);
                FunctionManager.Entity.OnScanDataReceived += new OnScanDataReceivedEventHandler(Entity_OnScanDataReceived);
            }
            else
            {
                FunctionManager.Entity.OnScanDataReceived -= new OnScanDataReceivedEventHandler(Entity_OnScanDataReceived);
            }
        }

        private void Entity_OnScanDataReceived(object sender, List<FunctionChannel> channels)
        {
            
            // A data event that arrives after scanning has stopped only unsubscribes the handler
            // and records nothing.
            if (!IsScanning)
            {
                RegisterEvents(false);
                return;
            }
            // Events count only if they contain the channel now being scanned. Data for other
            // channels is ignored.
            if (currentChannel != null && channels.Contains(currentChannel))
            {
                if (currentChannel.PV != null && currentChannel.InternalChannel.SensorTrimmedVar != null)
                {
                    currentChPValue.Add(new TVar(currentChannel.PV.Unit,currentChannel.PV.Digits, currentChannel.PV.Decimals,currentChannel.PV.Value));
                    currentChSValue.Add(new TVar(currentChannel.InternalChannel.SensorTrimmedVar.Unit,currentChannel.InternalChannel.SensorTrimmedVar.Digits, currentChannel.InternalChannel.SensorTrimmedVar.Decimals, currentChannel.InternalChannel.SensorTrimmedVar.Value));
                    scanedCount++;
                    // With a ScanCount of 3, the third matching event fires the channel-changed
                    // event with three PV and three sensor values. It then clears the lists,
                    // unsubscribes and wakes the worker.
                    if (scanedCount >= _scanCount && IsScanning)
                    {
                       

                        if (mOnScanSchedulerChannelChangedEvent != null)
                            mOnScanSchedulerChannelChangedEvent(currentChannel, currentChPValue, currentChSValue);
                        scanedCount++;
                        currentChPValue.Clear();
                        currentChSValue.Clear();
                        RegisterEvents(false);
                        // Wakes the worker thread, which is blocked in WaitOne and then moves on
                        // to the next channel.
                        suspendRunningEvent.Set();


                    }
                }
            }
        }

        private void StartDaemon(FunctionScanParams scamParams)
        {
            RegisterEvents(false);
            // Only one worker runs at a time, so any existing one is aborted before a new one
            // starts. Parameter sets already in the queue stay there, and the new worker dequeues
            // the oldest first.
            if (tRunning!=null)
            { 
                try
                {
                    tRunning.Abort();
                }catch 
                {
                    tRunning = null;
                }
            }
            if (!IsScanning)
            {
                Thread.Sleep(200);
                // The flag must be true before the thread starts, or the worker's while loop would
                // exit at once.
                IsScanning = true;
            }
            
            
            // Clearing the current channel stops the data handler from counting samples until the
            // worker picks its first channel.
            currentChannel = null;

            lock (queueLocker) scanQueue.Enqueue(scamParams);
            tRunning = new Thread(OnRunning);
            tRunning.IsBackground = true;
            tRunning.Start();
        }
        private void StopDaemon()
        {
            try
            {
                RegisterEvents(false);
                IsScanning = false;
                scanStatus = SchedulerStatus.Stop;
                // Releases a worker that is blocked waiting for samples, so it can see that
                // IsScanning is false and return.
                suspendRunningEvent.Set();
                 currentChannel = null;
                if (tRunning != null)
                {
                    tRunning.Abort();
                }
            }catch 
            {
            }
            finally
            {
                // These steps run whether or not the abort throws, so the hardware scan is always
                // stopped and the thread reference always cleared.
                tRunning = null;
                LANTAFEN.Module.Channels.FunctionManager.Entity.StopScanning();
                int len=1;
                Electricity.Entity.GetLiveData(ref len);


            }
        }

        /// <summary>
        /// Takes one parameter set from the queue on each pass of the outer loop. It ends once the
        /// queue is empty, on an error, or when IsScanning turns false.
        /// </summary>
        private void OnRunning()
        {
            ushort currentLoop = 0;
            while (IsScanning)
            {

                lock (queueLocker)
                {

                    if (scanQueue.Count != 0)
                    {
                        currentScanParam = scanQueue.Dequeue();
                    }
                    else
                        currentScanParam = null;

                }
                // The handler is detached before each new parameter set, so no leftover event can
                // add to the reset sample count.
                RegisterEvents(false);
                scanedCount = 0;
                suspendRunningEvent.Reset();
                if (currentScanParam != null)
                {
                    scanStatus = SchedulerStatus.Running ;
                    _sampleInterval = currentScanParam.SampleInterval;
                    _loopCount = currentScanParam.LoopCount;
                    _scanCount = currentScanParam.ScanCount;
                    scanChannels = new List<FunctionChannel>();
                    scanChannels.AddRange(currentScanParam.FunctionChannels);
                    
                    // A loop count of 0 repeats the channel list until scanning is stopped. With a
                    // loop count of 2 and three channels, six channel scans run.
                    for (currentLoop = 0; (_loopCount==0 || currentLoop < _loopCount) && IsScanning; currentLoop++)
                    {

                        bool breakFor = false;
                        ushort numChannel = 0;

                        // numChannel advances only after the worker is woken, so each channel
                        // finishes collecting before the next one starts.
                        for (numChannel = 0; numChannel < scanChannels.Count && IsScanning; )
                        {


                            currentChannel = scanChannels[numChannel];
                            suspendRunningEvent.Reset();
                            // If the hardware scan fails to start for a channel, the worker raises
                            // Error, stops everything and ends the thread.
                            if (FunctionManager.Entity.StartScanningSelf(0, scanChannels[numChannel]))
                            {


                                if (mOnScanSchedulerChannelProgressChangedEvent != null)
                                    mOnScanSchedulerChannelProgressChangedEvent(SchedulerProgress.Waiting);

                                
                                // The sample interval is waited only when there are several
                                // channels. A single channel goes straight to reading.
                                if (scanChannels.Count>1)
                                {
                                    Thread.Sleep(Convert.ToInt32(_sampleInterval));
                                    preChannel = currentChannel;
                                }

                                if (mOnScanSchedulerChannelProgressChangedEvent != null)
                                    mOnScanSchedulerChannelProgressChangedEvent(SchedulerProgress.Reading);
                                // The handler is subscribed only after the wait, so data that
                                // arrives during the settling time is not counted.
                                RegisterEvents(true);
                            }
                            else
                            {
                                if (mOnScanSchedulerStatusChangedEvent != null)
                                    mOnScanSchedulerStatusChangedEvent(SchedulerStatus.Error);
                                StopDaemon();
                                return;
                            }
                            if (suspendRunningEvent.WaitOne())
                            {
                                
                                RegisterEvents(false);
                                numChannel++;
                                scanedCount = 0;
                                suspendRunningEvent.Reset();
                                // The hardware scan for the finished channel is stopped before the
                                // next channel is started.
                                FunctionManager.Entity.StopScanning(false);

                                if (numChannel >= scanChannels.Count)
                                {
                                    breakFor = true;
                                }
                            }
                            else
                            {
                                RegisterEvents(false);
                                if (mOnScanSchedulerStatusChangedEvent != null)
                                    mOnScanSchedulerStatusChangedEvent(SchedulerStatus.Error);
                                StopDaemon();
                                return;
                            }
                            if (!IsScanning)
                                return;
                            // Each channel step ends with a fixed pause of about 200 ms before the
                            // next channel starts.
                            autoRunningEvent.WaitOne(200);

                        }

                    }
                }
                else
                {
                    // Stop is raised only if the status was not already Stop, so it is not
                    // reported twice after StopScan.
                    if (scanStatus != SchedulerStatus.Stop && mOnScanSchedulerStatusChangedEvent != null)
                        mOnScanSchedulerStatusChangedEvent(SchedulerStatus.Stop);
                    scanStatus = SchedulerStatus.Stop;
                    IsScanning = false;
                    return;
                }
                
            }
        }

        #endregion
    }
}
