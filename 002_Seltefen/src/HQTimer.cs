using System.Diagnostics;

namespace Seltefen
{
    /// <summary>
    /// High-resolution timer: whole microseconds computed in integers from the counter ticks.
    /// </summary>
    public class HQTimer : TimerApi
    {
        public override double AbsoluteTimeuSec
        {
            get
            {
                // Whole seconds and the remainder apart, so no precision is lost in a double.
                long t = Stopwatch.GetTimestamp();
                return t / Stopwatch.Frequency * 1000000 + t % Stopwatch.Frequency * 1000000 / Stopwatch.Frequency;
            }
        }
    }
}
