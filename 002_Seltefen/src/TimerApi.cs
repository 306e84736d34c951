using System.CodeDom;
using System.Diagnostics;

namespace Seltefen
{
    /// <summary>
    /// Lets XmlSerializer accept TimerLite and HQTimer wherever TimerApi is declared.
    /// The times count from the origin of the machine's monotonic counter, not from a time of day;
    /// microseconds and milliseconds are truncated to whole units.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(TimerLite))]
    [System.Xml.Serialization.XmlInclude(typeof(HQTimer))]
    public class TimerApi
    {
        public virtual double AbsoluteTimeuSec
        {
            get { return System.Math.Truncate(AbsoluteTimeSec * 1000000.0); }
        }

        public virtual double AbsoluteTimemSec
        {
            get { return System.Math.Truncate(AbsoluteTimeSec * 1000.0); }
        }

        public virtual double AbsoluteTimeSec
        {
            get { return (double)Stopwatch.GetTimestamp() / Stopwatch.Frequency; }
        }
    }
}
