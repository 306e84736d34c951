/*
 * Entity describing how to extract one parameter from a PID response and turn it into display
 * text. CalcValue reads the data bytes, with indexes 0 to 3 standing for byte names A to D, and
 * picks a path by ConversionMode. RAP_INT and RAP_SNG take a masked or multibyte integer, RAP_BIT
 * selects bits, and RAP_DTC decodes through Common.Shared.DecodDTSData. Integer results are looked
 * up in Dispaccio.Instance.PidParameterResultsList to find a translated label. The resulting text
 * is stored in Value or FreezeValue according to the isFreeze flag.
 */
namespace Seltefen.Models
{
    using Priv;
    using System;
    using System.Collections;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;

    public class PidParameter
    {
        #region database properties

        [Key]
        [Required]
        [Display(Name = "Codice PidParameter")]
        public string CodPidParameter { get; set; }

        [Display(Name = "Descrizione")]
        [XmlElement(IsNullable = true)]
        public string Description { get; set; }

        [Required]
        [Display(Name = "PID Contenitore (ESA)")]
        public string PID { get; set; }

        // configurazione generazione parametro finale

        [Required]
        [Display(Name = "Byte contenente valore (A,B,C,D)")]
        public string ValueByteName { get; set; }

        /// <summary>
        /// The mask is read as eight '0'/'1' characters, with the leftmost character standing for
        /// bit 7. CalcValue indexes it with Substring(7 - i, 1), so a string shorter than eight
        /// characters throws in the masked paths.
        /// </summary>
        [Display(Name = "Maschera di estrazione dal blocco, bit da usare nel byte 00001111")]
        [XmlElement(IsNullable = true)]
        public string ValueMask { get; set; }

        [Display(Name = "Codice traduzione")]
        [XmlElement(IsNullable = true)]
        public string CodTranslation { get; set; }

        [Display(Name = "Nome formula di conversione")]
        [XmlElement(IsNullable = true)]
        public string ConversionMode { get; set; }

        /// <summary>
        /// In the plain numeric case, ConversionParam2 acts as a multiplier and ConversionParam1 as
        /// an offset added afterwards. A value of 0 skips either step.
        /// </summary>
        [Display(Name = "Conversione Parametro 1")]
        public double ConversionParam1 { get; set; }

        [Display(Name = "Conversione Parametro 2")]
        public double ConversionParam2 { get; set; }

        /// <summary>
        /// This is passed to double.ToString, so it follows .NET numeric format strings; a null
        /// format gives the general format.
        /// </summary>
        [Display(Name = "Maschera di formattazione #.#00")]
        [XmlElement(IsNullable = true)]
        public string Format { get; set; }

        [Display(Name = "Unità misura")]
        [XmlElement(IsNullable = true)]
        public string MeasureUnit { get; set; }

        #endregion

        #region not mapped

        [NotMapped]
        [XmlIgnore]
        public bool IsSelected { get; set; }

        [NotMapped]
        [XmlIgnore]
        public bool FixedSelection { get; set; }

        [NotMapped]
        [XmlIgnore]
        public string Value { get; set; }

        [NotMapped]
        [XmlIgnore]
        public string FreezeValue { get; set; }

        #endregion

        #region functions

        /// <summary>
        /// arrVal must hold at least as many bytes as the highest letter used: A needs one byte and
        /// D needs four. An unknown or null ConversionMode matches no case, so an empty string is
        /// stored.
        /// </summary>
        public void CalcValue(byte[] arrVal, bool isFreeze)
        {
            // The -1 survives as the result when RAP_BIT finds no set bit under a multi-bit mask.
            double val = -1;
            string retVal = string.Empty;
            var mode = ConversionMode;

            switch (mode)
            {
                case "RAP_INT":
                case "RAP_SNG":
                    // The masked path needs both a 0 and a 1 in ValueMask. An all-ones, all-zeros
                    // or null mask falls through to the byte-order path below.
                    if (ValueMask != null && Regex.Matches(ValueMask, "0").Count > 0 && Regex.Matches(ValueMask, "1").Count > 0)
                    {
                        byte bVal = 0;
                        // Only a single letter selects a byte here; any other ValueByteName leaves
                        // bVal at 0.
                        if (ValueByteName == "A") bVal = arrVal[0];
                        else if (ValueByteName == "B") bVal = arrVal[1];
                        else if (ValueByteName == "C") bVal = arrVal[2];
                        else if (ValueByteName == "D") bVal = arrVal[3];
                        var ba = new BitArray(new byte[] { bVal });

                        // The selected bits are packed into the low end of ma in order, giving a
                        // right-aligned number. Example: mask 00111000 with byte 0x2C (00101100)
                        // takes bits 3, 4 and 5, whose values are 1, 0 and 1. That gives ma = 101
                        // in binary, so val is 5.
                        var ma = new BitArray(8);
                        int j = 0;
                        for (int i = 0; i < 8; i++)
                        {
                            if (ValueMask.Substring(7 - i, 1) == "1")
                            {
                                ma[j] = ba[i];
                                j++;
                            }
                        }

                        // BitArray.CopyTo into an int array writes bit 0 to the lowest bit of
                        // data[0], which turns the packed bits into the integer.
                        int[] data = new int[1];
                        ma.CopyTo(data, 0);
                        val = data[0];
                    }
                    else
                    {
                        // byte order dinamico
                        var bytesOrder = ValueByteName.ToCharArray();
                        byte bVal = 0;
                        byte[] vals = new byte[4];

                        // Each letter shifts the earlier bytes up and puts its byte at index 0, so
                        // the first letter ends up most significant and more than four letters
                        // drop the earliest. A letter other than A to D pushes the previous byte
                        // again, or 0 if it comes first. Example: "AB" with A = 0x01 and B = 0x02
                        // gives {0x02, 0x01, 0, 0}.
                        for (int i = 0; i < bytesOrder.Length; i++)
                        {
                            if (bytesOrder[i] == 'A') bVal = arrVal[0];
                            else if (bytesOrder[i] == 'B') bVal = arrVal[1];
                            else if (bytesOrder[i] == 'C') bVal = arrVal[2];
                            else if (bytesOrder[i] == 'D') bVal = arrVal[3];
                            vals[3] = vals[2];
                            vals[2] = vals[1];
                            vals[1] = vals[0];
                            vals[0] = bVal;
                        }

                        // BitConverter reads in the machine's byte order. On a little-endian
                        // machine the example above gives 0x0102, which is 258.
                        val = BitConverter.ToInt32(vals, 0);
                    }

                    // An exact result row for this parameter and value wins and supplies a
                    // translated label. The int column is compared with the double val.
                    PidParameterResult pp = Dispaccio.Instance.PidParameterResultsList.FirstOrDefault(x => x.Value == val && x.CodPidParameter == CodPidParameter);
                    if (pp != null)
                    {
                        retVal = Dispaccio.Instance.GetTranslation(pp.CodTranslation);
                    }
                    else if (Dispaccio.Instance.PidParameterResultsList.FirstOrDefault(x => x.CodPidParameter == CodPidParameter) != null)
                    {
                        // When the parameter has result rows but none matches, the raw value is
                        // shown in parentheses, for example "( 7 )", without any scaling.
                        retVal = "( " + val.ToString() + " )";
                    }
                    else
                    {
                        // Only parameters with no result rows at all are scaled. Example: val 100
                        // with ConversionParam2 0.5 and ConversionParam1 -40 gives 10, which is
                        // formatted and followed by a space and MeasureUnit.
                        if (ConversionParam2 != 0)
                            val = val * ConversionParam2;
                        if (ConversionParam1 != 0)
                            val = val + ConversionParam1;
                        retVal = val.ToString(Format) + " " + MeasureUnit;
                    }
                    break;
                case "RAP_BIT":
                    // Unlike the RAP_INT path, no null check on ValueMask comes first, so a null
                    // mask makes Regex.Matches throw.
                    byte bitByte = 0;
                    if (ValueByteName == "A") bitByte = arrVal[0];
                    else if (ValueByteName == "B") bitByte = arrVal[1];
                    else if (ValueByteName == "C") bitByte = arrVal[2];
                    else if (ValueByteName == "D") bitByte = arrVal[3];
                    var bits = new BitArray(new byte[] { bitByte });

                    // With exactly one 1 in the mask, the result is that bit's state, 0 or 1.
                    // Otherwise it is the index of the lowest masked bit that is set. Example:
                    // mask 00001110 with byte 00001100 gives 2.
                    if (Regex.Matches(ValueMask, "1").Count == 1)
                    {
                        for (int i = 0; i < 8; i++)
                        {
                            if (ValueMask.Substring(7 - i, 1) == "1")
                            {
                                val = bits[i] ? 1 : 0;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < 8; i++)
                        {
                            if (ValueMask.Substring(7 - i, 1) == "1" && bits[i])
                            {
                                val = i;
                                break;
                            }
                        }
                    }

                    PidParameterResult pps = Dispaccio.Instance.PidParameterResultsList.FirstOrDefault(x => x.Value == val && x.CodPidParameter == CodPidParameter);
                    if (pps != null)
                    {
                        retVal = Dispaccio.Instance.GetTranslation(pps.CodTranslation);
                    }
                    else
                    {
                        // Without a result row, the number itself is shown, including -1 when no
                        // masked bit was set.
                        retVal = ((int)val).ToString();
                    }
                    break;
                // The integer is built the same way as on the byte-order path above, then handed
                // to DecodDTSData for the text. No result-table lookup or scaling happens on this
                // path.
                case "RAP_DTC":

                    var bytesOrder2 = ValueByteName.ToCharArray();
                    byte bVal2 = 0;
                    byte[] vals2 = new byte[4];

                    for (int i2 = 0; i2 < bytesOrder2.Length; i2++)
                    {
                        if (bytesOrder2[i2] == 'A') bVal2 = arrVal[0];
                        else if (bytesOrder2[i2] == 'B') bVal2 = arrVal[1];
                        else if (bytesOrder2[i2] == 'C') bVal2 = arrVal[2];
                        else if (bytesOrder2[i2] == 'D') bVal2 = arrVal[3];
                        vals2[3] = vals2[2];
                        vals2[2] = vals2[1];
                        vals2[1] = vals2[0];
                        vals2[0] = bVal2;
                    }
                    val = BitConverter.ToInt32(vals2, 0);
                    var shared = new Common.Shared();
                    retVal = shared.DecodDTSData(Common.SELTEFENConvert.ToInt32(val));
                    break;
            }
            // One object keeps a live reading and a frozen reading side by side, and each call
            // overwrites only one of them.
            if (isFreeze) FreezeValue = retVal;
            else            Value = retVal;
        }

        #endregion
    }
}
