/*
 * Models the reference reading of one test channel during a run. It shows the latest value as
 * display text, tracks whether the reference has settled and for how many seconds, and raises
 * events when a value arrives, when stability changes and when the source configuration changes.
 * The abstract base holds the shared state (process variables, stability flag, one-second tick
 * counter), while subclasses supply name, range and value handling. CreateRunningRefChannel picks
 * the subclass from the channel index. RunningRefTempSource must be attached to a controller
 * through UpdateCurrentTempSource; after that, each process-variable change from the controller
 * updates PV and raises OnFunctionValueReceived.
 */
using System;
using System.Text;
using SelreFen.Application.Core;
using LANTAFEN.Core.Module;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.TempControllers;
using System.Windows;
using System.Threading;
using SelreFen.Conversion;

namespace LANTAFEN.Apps.SensorTest.Task
{
    /// <summary>
    /// Base for reference channels. The protected parameterless constructor leaves ChTestInfo null,
    /// in which case SensorName and SN return empty strings.
    /// </summary>
    public abstract class RunningRefChannel
    {

        private TemperatureUnit _tempUnit = TemperatureUnit.C; //温控器内部温度使用的单位默认摄氏度
        public abstract string Name { get; }
        public abstract bool Enabled { get; }

        /// <summary>
        /// Subclasses return the margin used around the range limits; RunningRefTempSource takes 1%
        /// of its controller range.
        /// </summary>
        public abstract double RangeSpan { get; }

        public virtual TemperatureUnit TempUnit
        {
            get
            {
                return _tempUnit;
            }
        }

        public virtual String UnitText
        {
            get
            {
                return TempUnit.Name;
            }
        }

        protected double _PVTemperature = double.NaN;
        public double PVTemperature
        {
            get { return _PVTemperature; }
        }
        /// <summary>
        /// Checks run in order: no PV or a NaN reading gives dashes. Negative infinity or an
        /// under-range flag gives -OL, and positive infinity or an over-range flag gives +OL. A
        /// value outside the long range, or with more than 9 as counted by
        /// TextConverter.Integerbits, gives OVER DIGITS. Otherwise the value is converted to the
        /// system temperature unit and formatted with PV's digits and decimals.
        /// </summary>
        public virtual String PVTempText
        {
            get
            {
                // Reads the stored _PVTemperature, not PV.Value, whereas IsTemperatureOverRange
                // tests PV.Value.
                double pvTemperature = PVTemperature;
                if (PV != null)
                {
                    if (!double.IsNaN(pvTemperature))
                    {
                        if (double.IsNegativeInfinity(pvTemperature) || IsTemperatureOverRange < 0)
                        { return "-OL"; }
                        else if (double.IsPositiveInfinity(pvTemperature) || IsTemperatureOverRange > 0)
                        { return "+OL"; }
                        else
                        {
                            // The long bounds are tested first, so Convert.ToInt64 is reached only
                            // for values inside the long range and does not raise an
                            // OverflowException.
                            if (pvTemperature > long.MaxValue || pvTemperature < long.MinValue || TextConverter.Integerbits(Convert.ToInt64(pvTemperature)) > 9)
                                return "OVER DIGITS";
                            if (PV.Unit is TemperatureUnit)
                            {
                                // The digit check above runs on the unconverted value; the unit
                                // conversion happens only for display.
                                pvTemperature = Unit.Convert(pvTemperature, PV.Unit, LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit);
                            }
                            return TextConverter.Format(pvTemperature, PV.Digits, PV.Decimals);
                        }
                    }
                }
                return "------";                
            }
        }

        public TVar PV { get; internal set; }
        public TVar SV { get; internal set; }
        public TVar TV { get; internal set; }
        /// <summary>
        /// Unlike PVTempText, this limits integer digits by TV.Digits rather than 9 and always
        /// formats with 10 digits and 6 decimals.
        /// </summary>
        public String TVValueText
        {
            get 
            {
                if (double.IsNegativeInfinity(TV.Value))
                    return "-OL";
                else if (double.IsPositiveInfinity(TV.Value))
                    return "+OL";
                else if (TextConverter.Integerbits((long)TV.Value) > TV.Digits)
                    return "OVER DIGITS";
                else
                    return TextConverter.Format(TV.Value, 10, 6);
            }
        }
        public TVar FV { get; internal set; }

        /// <summary>
        /// Stamped in SetFunctionValueReceivedEvent each time a value is received.
        /// </summary>
        private DateTime _updateTime = DateTime.Now;
        public DateTime UpdateTime
        {
            get { return _updateTime; }
            protected set
            {
                _updateTime = value;
            }
        }

        private bool _stable = false;
        public bool Stable
        {
            get { return _stable; }
            set
            {
                _stable = value;
            }
        }

        public abstract void SetProcessValues(double temp, double elec, double tv, double fv);

        public abstract void SetSVUnit(Unit unit);

        protected TestChannelInfo chTestInfo = null;

        public TestChannelInfo ChTestInfo
        {
            get { return chTestInfo; }
        }

        public virtual string SensorName
        {
            get
            {
                if (chTestInfo != null)
                    return chTestInfo.SensorName;
                return string.Empty;
            }
        }

        public virtual string SN
        {
            get
            {
                if (chTestInfo != null)
                    return chTestInfo.SensorSN;
                return string.Empty;
            }
        }

        protected RunningRefChannel()
        { }

        public RunningRefChannel(TestChannelInfo testInfo)
        {
            chTestInfo = testInfo;
        }

        /// <summary>
        /// 设置SetPoint稳定情况.
        /// </summary>
        /// <param name="stable">true: stable, false unstable</param>
        public void SetRefStable(bool stable)
        {
            // Only a real change does anything, so repeated calls with the same state neither
            // re-raise the event nor restart the count.
            if (Stable != stable)
            {
                Stable = stable;
                if (OnRunningStableChanged != null)
                {
                    // Handlers run before timeTick is reset. A handler reading StabledTime right
                    // after a change to stable therefore sees the count left from the previous
                    // stable period.
                    OnRunningStableChanged(this, Stable);
                }
                //计时程序
                if (Stable)
                {
                    //启动
                    timeTick = 0;
                    CloseTimer();
                    // Due time 0 runs the first callback at once and then every 1000 ms, so
                    // timeTick becomes 1 immediately and about 4 after three and a half seconds.
                    // Any earlier timer is disposed first so it no longer adds to the same
                    // counter.
                    stableTimer = new Timer(timerCallback, null, 0, 1000);
                }
                else
                {
                    //关闭
                    CloseTimer();
                }
            }
        }

        /// <summary>
        /// Exceptions from Dispose are swallowed and the field is cleared in finally, so a second
        /// call finds null and does nothing.
        /// </summary>
        protected void CloseTimer()
        {
            if (stableTimer != null)
            {
                try
                {
                    stableTimer.Dispose();
                }
                catch { }//防止多次停止
                finally
                {
                    stableTimer = null;
                }
            }
        }

        /// <summary>
        /// Seconds of stability. The timer increments it on a thread-pool thread while StabledTime
        /// reads it on the caller's thread. It keeps its value when stability is lost until the
        /// next stable start resets it.
        /// </summary>
        int timeTick = 0;
        Timer stableTimer = null;

        protected void timerCallback(object state)
        {
            timeTick++;
        }

        /// <summary>
        /// Uses only the hours component of StabledTime. 3725 ticks give +01:02:05, and 90061 ticks
        /// (one day, 1:01:01) also give +01:01:01.
        /// </summary>
        public string GetStableTimeStr()
        {
            if (Stable)
            {
                TimeSpan time = StabledTime;
                return string.Format("+{0}:{1}:{2}", time.Hours.ToString("00"), time.Minutes.ToString("00"), time.Seconds.ToString("00"));
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns zero whenever the channel is not stable, even though timeTick keeps its last
        /// count.
        /// </summary>
        public TimeSpan StabledTime
        {
            get
            {
                if (Stable)
                {
                    return new TimeSpan(0, 0, timeTick);
                }
                return new TimeSpan(0, 0, 0);
            }
        }

        /// <summary>
        /// The sign gives the side: negative below range, positive above, and zero inside or
        /// unknown. The base never reports over-range.
        /// </summary>
        protected virtual sbyte IsTemperatureOverRange
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Stamps UpdateTime before raising the event, so handlers see the time of this value.
        /// </summary>
        protected void SetFunctionValueReceivedEvent()
        {
            UpdateTime = DateTimeEx.Now.DateTime;
            
            if (OnFunctionValueReceived != null)
            {
                OnFunctionValueReceived(this);
            }
        }

        protected void SetConfigFunctionChangedEvent()
        {
            if (OnConfigFunctionChangedEvent != null)
            {
                OnConfigFunctionChangedEvent(this);
            }
        }

        public virtual void UpdateCurrentTempSource(ITempController tempController) 
        {}

        public event OnRunningRefValueReceivedEventHandler OnFunctionValueReceived;
        public event OnRunningStableChangedEventHandler OnRunningStableChanged;
        public event OnConfigFunctionChangedEventHandler OnConfigFunctionChangedEvent;

        public virtual void Dispose()
        { }

        /// <summary>
        /// Channel indexes above 500 select a temperature-controller source. Indexes of 500 and
        /// below wrap the electrical reference channel that chInfo.GetRefChannel returns for the
        /// test type. A null chInfo gives null.
        /// </summary>
        public static RunningRefChannel CreateRunningRefChannel(TestChannelInfo chInfo, TestSensorType testType)
        {
            RunningRefChannel runningRefChannel = null;
            if (chInfo != null)
            {
                if (chInfo.ChannelIndex > 500)
                {
                    runningRefChannel = new RunningRefTempSource(chInfo);
                }
                else
                {
                    runningRefChannel = new RunningRefElecChannel(chInfo.GetRefChannel(testType), chInfo);
                }
            }
            return runningRefChannel;
        }

        /// <summary>
        /// Returns an array the same length as chinfos, with a null entry wherever an info is null.
        /// A null chinfos array throws NullReferenceException at Length.
        /// </summary>
        public static RunningRefChannel[] CreateRunningRefChannels(TestChannelInfo[] chinfos, TestSensorType testType)
        {
            RunningRefChannel[] runningRefChannels = new RunningRefChannel[chinfos.Length];
            for (int i = 0; i < chinfos.Length; i++)
            {
                runningRefChannels[i] = CreateRunningRefChannel(chinfos[i], testType);
            }
            return runningRefChannels;
        }
    }

#region RefTempSource 标基温控输入
    public class RunningRefTempSource : RunningRefChannel
    {
        public override string Name
        {
            get
            {
                if (TempController != null)
                {
                    return TempController.Name;
                }
                return string.Empty;
            }
        }

        public override bool Enabled
        {
            get
            {
                return TempController != null;
            }
        }

        public override double RangeSpan
        {
            get
            {
                // For a controller range of -50 to 450 the margin is 5. No controller, or a NaN or
                // infinite limit, gives 1.0.
                if (TempController != null && 
                    !double.IsNaN(TempController.Range.LRV) && !double.IsInfinity(TempController.Range.LRV) &&
                    !double.IsNaN(TempController.Range.URV) && !double.IsInfinity(TempController.Range.URV))
                    return Math.Abs(TempController.Range.URV - TempController.Range.LRV)* 0.01;
                return 1.0;
            }
        }

        public override string SN
        {
            get
            {
                if (TempController != null)
                {
                    return TempController.SN;
                }
                return base.SN;
            }
        }

        public override string SensorName
        {
            get
            {
                if (TempController != null)
                {
                    return TempController.Name;
                }
                return base.SensorName;
            }
        }

        ITempController _tempController = null;
        public ITempController TempController 
        {
            get { return _tempController; }
            private set
            {
                _tempController = value;
            }
        }

        public RunningRefTempSource(TestChannelInfo chInfo)
            : base(chInfo)
        { }

        protected override sbyte IsTemperatureOverRange
        {
            get 
            {
                if (TempController != null && PV != null)
                {
                    if (!double.IsNaN(TempController.Range.LRV) && !double.IsNaN(TempController.Range.URV))
                    {
                        try
                        {
                            var tv = PV.Value;
                            // If Range.Unit is not a TemperatureUnit, the as cast yields null, the
                            // call throws, and the catch reports 0.
                            var lrv = (TempController.Range.Unit as TemperatureUnit).ConvertToCelsius(TempController.Range.LRV);
                            var urv = (TempController.Range.Unit as TemperatureUnit).ConvertToCelsius(TempController.Range.URV);
                            // The limits are widened by RangeSpan. With a range of 0 to 500
                            // Celsius the margin is 5, so 504.9 is in range, 505.1 returns 1 and
                            // -5.1 returns -1.
                            if (tv < lrv - RangeSpan)
                                return -1;
                            else if (tv > urv + RangeSpan)
                                return 1;
                            else return 0;
                        }
                        catch { return 0; }
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        public override void UpdateCurrentTempSource(ITempController tempController)
        {
            // The old controller is kept so its handler can be removed after the swap. Removing
            // before adding on the new controller means passing the same controller again still
            // leaves one subscription.
            ITempController originTempController = TempController;
            TempController = tempController;
            if (originTempController != null)
            {
                originTempController.OnProcessVarChanged -= TempSource_OnProcessVarChanged;
            }
            if (TempController != null)
            {
                TempController.OnProcessVarChanged -= TempSource_OnProcessVarChanged;
                TempController.OnProcessVarChanged += TempSource_OnProcessVarChanged;
                if (TempController.PV != null)
                {
                    // PV is rebuilt in Celsius because the handler converts readings to Celsius.
                    // It reuses the controller's digits and decimals, or 8 and 4 when the
                    // controller has no PV.
                    PV = new TVar(TemperatureUnit.C, TempController.PV.Digits, TempController.PV.Decimals);
                }
                else
                {
                    PV = new TVar(TemperatureUnit.C, 8, 4);
                }
                // The controller's name and serial are written into the channel info; while a
                // controller is set, the SensorName and SN overrides return the controller's
                // values directly.
                ChTestInfo.SensorName = TempController.Name;
                ChTestInfo.SensorSN = TempController.SN;
            }
            // Raised even when null is passed, so listeners learn that the source was detached; PV
            // then keeps its last object.
            SetConfigFunctionChangedEvent();
        }

        void TempSource_OnProcessVarChanged(ITempController sender, TVar[] processVars)
        {
            double temp = double.NaN;
            // Takes the first non-null variable with a temperature unit, converted to Celsius. If
            // none qualifies, the reading becomes NaN and PVTempText shows dashes.
            foreach (var t in processVars)
            {
                if (t != null && t.Unit is TemperatureUnit)
                {
                    temp = (t.Unit as TemperatureUnit).ConvertToCelsius(t.Value);
                    break;
                }
            }
            SetProcessValues(temp, double.NaN, double.NaN, double.NaN);
            if (PV == null)
            {
                if (TempController != null)
                {
                    if (TempController.PV != null)
                    {
                        PV = new TVar(TemperatureUnit.C, TempController.PV.Digits, TempController.PV.Decimals);
                    }
                    else
                    {
                        PV = new TVar(TemperatureUnit.C, 8, 4);
                    }
                }
            }
            _PVTemperature = temp;
            TVar.SetValue(PV, temp, TemperatureUnit.C);
            SetFunctionValueReceivedEvent();
        }

        public override void SetProcessValues(double temp, double elec, double tv, double fv)
        {            
        }

        public override void SetSVUnit(Unit unit)
        {
        }

        /// <summary>
        /// Detaches from the controller so it stops calling back into this channel.
        /// </summary>
        public override void Dispose()
        {
            if (TempController != null)
            {
                TempController.OnProcessVarChanged -= TempSource_OnProcessVarChanged;
            }
            TempController = null;
        }
    }
#endregion
}
