/*
 * Formats the NUM_ALIGN_LINE count as a label against a fixed target of 3, picks a brush key from
 * that count, and is visible only when NUM_ALIGN_LINE exists and MAT_RETTA_MASK is set. Both names
 * are listed in ParaNameList before Init. Calculate rebuilds the text from the current count.
 */
using System;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Parametro non presente in macchina, serve solo per visualizzare a schermo la label di numero di retampaggi effettuati sul 
    /// sensore in linea 2
    /// </summary>
    public class ParametroEx_NUM_ALIGN_LINE : ParametroEx
    {

        public ParametroEx_NUM_ALIGN_LINE()
        {
            ParaNameList.Add("NUM_ALIGN_LINE");
            ParaNameList.Add("MAT_RETTA_MASK");
            Init();
        }

        protected override void Calculate()
        {
            // For example, a count of 2 gives "2/3"; Brush compares against the same target of 3.
            this.ValueInternal = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.NUM_ALIGN_LINE.Value).ToString("0") + '/' + 3.ToString("0");
        }

        public string Brush
        {
            get
            {
                // The count turns green at 3 or more; below that it stays yellow.
                if (Convert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.NUM_ALIGN_LINE.Value) >= 3)
                {
                    return "VerdeAcceso";
                }
                else
                {
                    return "GialloAcceso";
                }
            }
        }

        public override bool Visible
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.NUM_ALIGN_LINE.Exist && Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool;
            }
        }
    }
}
