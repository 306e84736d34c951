/*
 * Plain data holders filled by PIDs.LoadPIDs: a PID carries its codes and a list of PIDByte
 * entries, and each PIDByte a list of PIDBit fields. A PIDByte Size is negative for a merged
 * multi-byte value and otherwise counts its fields.
 */
using System.Collections.Generic;

namespace Seltefen
{
    public class PIDBit
    {
        public byte Position;
        public byte Size;
        public string ValueMask;
        public string CodTranslation;
        public string ConversionModel;
        public double ConversionParam1;
        public double ConversionParam2;
        public string Format;
        public string MeasureUnit;

    }

    public class PIDByte
    {
        public bool Partizionato;
        public sbyte Size;
        public string ValueByteName;
        public List<PIDBit> Bit;


    }

    public class PID
    {
        public string CodParameter;
        public string Name;
        public string CodTranslation;
        public List<PIDByte> ListaDeiByte;// creata da elementi
    }
}
