using System;

namespace Seltefen
{
    /// <summary>
    /// Light timer: the system tick count, one millisecond resolution.
    /// </summary>
    public class TimerLite : TimerApi
    {
        public override double AbsoluteTimeSec
        {
            get { return Environment.TickCount64 / 1000.0; }
        }
    }
}
