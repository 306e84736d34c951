using System.CodeDom;

namespace Seltefen
{
    /// <summary>
    /// Lets XmlSerializer accept TimerLite and HQTimer wherever TimerApi is declared.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(TimerLite))]
    [System.Xml.Serialization.XmlInclude(typeof(HQTimer))]
    public class TimerApi
    {
    }
}
