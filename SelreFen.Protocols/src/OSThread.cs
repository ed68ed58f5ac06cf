/*
 * Waits a given number of milliseconds. Background threads simply sleep, while other threads sleep
 * in 10 ms steps and call Application.DoEvents between them so pending window messages keep being
 * handled.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace SelreFen.Protocols
{
    public class OSThread
    {
        public static void Sleep(int milliSeconds)
        {
            if (Thread.CurrentThread.IsBackground)
                Thread.Sleep(milliSeconds);
            else
            {
                int Now = Environment.TickCount;
                while (true)
                {
                    Thread.Sleep(10);
                    System.Windows.Forms.Application.DoEvents();
                    int t = Environment.TickCount - Now;
                    if (t >= milliSeconds)
                        break;
                }
            }
        }
    }
}
