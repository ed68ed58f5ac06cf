/*
 * Adds elapsed running time to TimeStatisticsConfig.RunningSeconds from a timer that first fires
 * after 5 minutes and then every 10, and increments a power-on count on request.
 */
using System;
using SelreFen.OS;
using System.Threading;


namespace LANTAFEN.Core.TimeStatistics
{
    public class TimeStatistics
    {
        private static int _startTick;
        private static Timer _saveTimer = null;

        static TimeStatistics()
        {
            _startTick = Native.GetTickCount();
            _saveTimer = new Timer(_saveTimer_Tick, null, 5*60*1000, 10 * 60 * 1000);
        }

        private static void _saveTimer_Tick(Object value)
        {
            // Integer division drops leftover milliseconds, so 600999 ms adds 600 s. Resetting
            // _startTick next discards the remaining 999 ms.
            TimeStatisticsConfig.RunningSeconds += ((Native.GetTickCount() - _startTick) / 1000);
            _startTick = Native.GetTickCount();

        }


        /// <summary>
        /// 更新开机次数
        /// </summary>
        public static void IncreasePowerOnNumber()
        {
            TimeStatisticsConfig.NumberOfPowerOn++;
        }

     
    }
}
