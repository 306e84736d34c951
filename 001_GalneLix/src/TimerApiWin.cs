/*
 * Supplies the clock for Seltefen.TimerApi on Windows, using the kernel's high-resolution
 * performance counter. The constructor reads the counter frequency once. Each time property reads
 * the current count and divides it by that stored frequency. The millisecond and microsecond
 * properties scale the value in seconds and drop the fraction.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using GalneLix;

namespace GalneLix
{
    public class TimerApiWin : global::Seltefen.TimerApi
    {
        [DllImport("Kernel32.dll", EntryPoint = "QueryPerformanceCounter")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        [DllImport("Kernel32.dll", EntryPoint = "QueryPerformanceFrequency")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);

        /// <summary>
        /// Counts per second, from QueryPerformanceFrequency. Every conversion divides by it.
        /// </summary>
        private long freq;

        public TimerApiWin()
        {
            // If the frequency query fails, construction stops with a Win32Exception, so a created
            // instance always holds the frequency the call reported.
            if (false == QueryPerformanceFrequency(out freq))
            {
                throw new Win32Exception();
            }
        }

        public override double AbsoluteTimeuSec
        {
            get
            {
                try
                {
                    // Any exception while reading or scaling the time is swallowed, and 0 is
                    // returned instead.
                    return Math.Truncate(this.AbsoluteTimeSec * 1000000.0);
                }
                catch (Exception e)
                {
                    return 0;
                }
            }
        }
        public override double AbsoluteTimemSec
        {
            get
            {
                try
                {
                    // With a frequency of 10,000,000 and a count of 25,000,000, AbsoluteTimeSec is
                    // 2.5, this returns 2500 and the microsecond property returns 2500000.
                    return Math.Truncate(this.AbsoluteTimeSec * 1000.0);
                }
                catch (Exception e)
                {
                    return 0;
                }
            }
        }
        public override double AbsoluteTimeSec
        {
            get
            {
                long ticks;
                QueryPerformanceCounter(out ticks);
                return (double)ticks / (double)freq;
            }
        }

    }
}
