/*
 * Holds one LED's name and colour in a form XmlSerializer can store. Only NameLED and ColorString
 * are serialised; the backing fields are marked XmlIgnore. On load, the ColorString setter
 * rebuilds ColorLED through GetColorFromARGB from either an ARGB string or a decimal device code.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Seltefen
{
    public class GiottoSeriesData
    {

        public string NameLED
        {
            get => NameLEDString;
            set => NameLEDString = value.ToString();
        }
        /// <summary>
        /// Returns an empty string when ColorLED is null, and the setter maps an empty string to
        /// opaque white.
        /// </summary>
        public string ColorString
        {
            get
            {
                if (ColorLED != null)
                {
                    return ColorLED.ToString();
                }
                return string.Empty;
            }
            set
            {
                EnumUserLevel userLevel = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                string newColor = string.Empty;
                switch (value)
                {
                    case string c when c == string.Empty:
                        newColor = "#FFFFFFFF";
                        break;

                    // An ARGB string, as written by the getter, is used as it is.
                    case string c when c.StartsWith("#"):
                        newColor = c;
                        break;

                    default:
                        // A numeric value is parsed as decimal Int16 and printed as hex, padded to
                        // three digits. After "#FF" each digit is followed by "0". For example
                        // "3888" becomes F30 and then "#FFF03000", and "15" becomes 00F and then
                        // "#FF0000F0". Text that is not a number makes Convert.ToInt16 throw a
                        // FormatException.
                        string facs = Convert.ToString(Convert.ToInt16(value), 16).PadLeft(3, '0').ToUpper();
                        newColor = "#FF";
                        foreach (char ch in facs)
                        {
                            newColor = newColor + ch + "0";
                        }
                        break;
                }
                ColorLED = Priv.Dispaccio.Instance.CommonUseIntance.GetColorFromARGB(newColor);

            }
        }
        /// <summary>
        /// Returns "#00000000" for an empty string, a string longer than four characters, or one
        /// that is not hex. Otherwise it drops the first character and widens the rest the same way
        /// as ColorString, so "0F30" becomes "#FFF03000" before being passed through
        /// GetColorFromARGB.
        /// </summary>
        private string CreateColor(string ARGB)
        {
            if (ARGB.Length == 0 || ARGB.Length > 4)
            {
                return "#00000000";
            }
            try
            {
                Convert.ToInt16(ARGB, 16);
            }
            catch
            {
                return "#00000000";
            }

            ARGB = ARGB.Remove(0, 1);
            string ColorArg = string.Empty;
            ColorArg = "#FF";
            foreach (char ch in ARGB)
            {
                ColorArg = ColorArg + ch + "0";

            }
            return Priv.Dispaccio.Instance.CommonUseIntance.GetColorFromARGB(ColorArg).ToString();
        }
        /// <summary>
        /// Swaps the first two character pairs, so "ABCD" becomes "CDAB". The input needs at least
        /// four characters.
        /// </summary>
        private string FormatColor(string a)
        {
            return a.Substring(2, 2) + a.Substring(0, 2);
        }


        [XmlIgnore]
        public object ColorLED = "#00000000";
        [XmlIgnore]
        public object ColorLEDSW = "#00000000";

        [XmlIgnore]
        public string NameLEDString = string.Empty;
    }
}
