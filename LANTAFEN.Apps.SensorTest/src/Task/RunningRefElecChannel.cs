/*
 * Wraps a function channel as a reference channel in a running test. It exposes the channel's
 * name, enabled state, range and unit, and keeps display variables PV, SV, TV and FV. PV is always
 * in C, while the other three copy the channel's own unit and format. SetProcessValues writes each
 * new reading into these variables and then raises the value-received event. A function change on
 * the wrapped channel is passed on as a configuration-changed event. The constructor that takes a
 * TestChannelInfo subscribes to that change event, and Dispose removes the subscription.
 */
using System;

using LANTAFEN.Module.Channels;
using LANTAFEN.Module.Channels.Settings;
using LANTAFEN.Core.Module;
using SelreFen.Application.Core;
using LANTAFEN.Module.Electric.Functions;

namespace LANTAFEN.Apps.SensorTest.Task
{
    public class RunningRefElecChannel : RunningRefChannel
    {
        /// <summary>
        /// May be null only through the TestChannelInfo constructor. Name, Enabled, RangeSpan and
        /// UnitText fall back in that case, but Function, ChannelSettings and SetSVUnit dereference
        /// it without a check.
        /// </summary>
        private readonly FunctionChannel _runningChannel;

        /// <summary>
        /// Used as the channel-info id by the constructor that receives no TestChannelInfo.
        /// </summary>
        public static readonly Guid REF2_CHANNEL_INFO_ID = new Guid(2, 1, 1, new byte[8]);

        public override string Name
        {
            get { return RunningChannel != null ? RunningChannel.Name : string.Empty; }
        }
        public override bool Enabled
        {
            get { return RunningChannel != null && RunningChannel.Enabled; }
        }
        public override double RangeSpan
        {
            // Returns 1.0 when no channel is wrapped.
            get { return RunningChannel != null ? RunningChannel.RangeSpan : 1.0; }
        }
        public ElectricalFunction Function
        {
            get { return RunningChannel.InternalChannel.Function; }
        }

        protected override sbyte IsTemperatureOverRange
        {
            get
            {
                // Only temperature functions are checked for over-range. Every other function
                // reports 0.
                if (Function is TemperatureFunction)
                {
                    return (Function as TemperatureFunction).CheckTemperatureOverRange(this.PV);
                }
                return 0;
            }
        }
        public FunctionChannelSettings ChannelSettings
        {
            get { return RunningChannel.ChannelSettings; }
        }

        public FunctionChannel RunningChannel
        {
            get { return _runningChannel; }
        }
        public override string UnitText
        {
            get
            {
                if (RunningChannel != null)
                {
                    return RunningChannel.UnitText;
                }
                return base.UnitText;
            }
        }
        public RunningRefElecChannel(FunctionChannel ch, TestChannelInfo testInfo)
            : base(testInfo)
        {
            _runningChannel = ch;
            if (_runningChannel != null)
            {
                // PV is fixed to C with 8 digits and 4 decimals. SV, TV and FV copy unit, digits
                // and decimals from the channel's matching variable, and only when that variable
                // exists.
                PV = new TVar(TemperatureUnit.C, 8, 4);
                if (_runningChannel.SV != null)
                    SV = new TVar(_runningChannel.SV.Unit, _runningChannel.SV.Digits, _runningChannel.SV.Decimals);
                if (_runningChannel.TV != null)
                    TV = new TVar(_runningChannel.TV.Unit, _runningChannel.TV.Digits, _runningChannel.TV.Decimals);
                if (_runningChannel.FV != null)
                    FV = new TVar(_runningChannel.FV.Unit, _runningChannel.FV.Digits, _runningChannel.FV.Decimals);
                // Removing the handler before adding it keeps it attached at most once.
                _runningChannel.OnFunctionFunctionChanged -= new OnFunctionFunctionChangedEventHandler(_runningChannel_OnFunctionFunctionChanged);
                _runningChannel.OnFunctionFunctionChanged += new OnFunctionFunctionChangedEventHandler(_runningChannel_OnFunctionFunctionChanged);
            }
        }

        /// <summary>
        /// This constructor requires a non-null channel and does not subscribe to function changes.
        /// It builds its own TestChannelInfo from the channel's internal index.
        /// </summary>
        public RunningRefElecChannel(FunctionChannel ch)
        {
            _runningChannel = ch;
            PV = new TVar(TemperatureUnit.C, 8, 4);
            if (_runningChannel.SV != null)
                SV = new TVar(_runningChannel.SV.Unit, _runningChannel.SV.Digits, _runningChannel.SV.Decimals);
            if (_runningChannel.TV != null)
                TV = new TVar(_runningChannel.TV.Unit, _runningChannel.TV.Digits, _runningChannel.TV.Decimals);
            if (_runningChannel.FV != null)
                FV = new TVar(_runningChannel.FV.Unit, _runningChannel.FV.Digits, _runningChannel.FV.Decimals);
            chTestInfo = new TestChannelInfo(ch.InternalChannel.InternalChannelIndex, REF2_CHANNEL_INFO_ID);
        }

        void _runningChannel_OnFunctionFunctionChanged(FunctionChannel funch, ElectricalFunction funFunction)
        {
            SetConfigFunctionChangedEvent();
        }

        public override void SetProcessValues(double temp, double elec, double tv, double fv)
        {
            // The raw temperature is kept here alongside the formatted PV.
            _PVTemperature = temp;
            if (PV == null)
                PV = new TVar(SelreFen.Application.Core.TemperatureUnit.C, 8, 4, temp);
            else
                TVar.SetValue(PV, temp, SelreFen.Application.Core.TemperatureUnit.C);
            // Variables the constructor could not create, because the channel lacked them at the
            // time, are created on the first reading.
            if (SV == null && _runningChannel.SV != null)
                SV = new TVar(_runningChannel.SV.Unit, _runningChannel.SV.Digits, _runningChannel.SV.Decimals);
            if (TV == null && _runningChannel.TV != null)
                TV = new TVar(_runningChannel.TV.Unit, _runningChannel.TV.Digits, _runningChannel.TV.Decimals);
            if (FV == null && _runningChannel.FV != null)
                FV = new TVar(_runningChannel.FV.Unit, _runningChannel.FV.Digits, _runningChannel.FV.Decimals);

            if (PV != null)
                TVar.SetValue(PV, temp, TemperatureUnit.C);
            if (SV != null)
            {
                // SV, TV and FV keep their own units, so elec, tv and fv must already be in those
                // units.
                TVar.SetValue(SV, elec, SV.Unit);
            }
            if (TV != null) TVar.SetValue(TV, tv, TV.Unit);
            if (FV != null) TVar.SetValue(FV, fv, FV.Unit);
            // Raised only after all variables are updated, so handlers see one consistent reading.
            SetFunctionValueReceivedEvent();
        }

        public override void SetSVUnit(Unit unit)
        {
            // SV is replaced with a new variable that takes the channel's digits and decimals. The
            // previous value is not carried over.
            this.SV = new TVar(unit, _runningChannel.SV.Digits, _runningChannel.SV.Decimals);
        }

        #region IDisposable 成员


        /// <summary>
        /// Only removes the change-event handler. The wrapped channel itself is not disposed here.
        /// </summary>
        public override void Dispose()
        {
            if (_runningChannel != null)
            {
                _runningChannel.OnFunctionFunctionChanged -= new OnFunctionFunctionChangedEventHandler(_runningChannel_OnFunctionFunctionChanged);
            }
        }

        #endregion
    }
}
