/*
 * Shows the fifteen cells TAB_OBD_CORR_0 to TAB_OBD_CORR_14 as a single combo box value. Calculate
 * reduces them to their common value, or to -1 when any cell differs. SetOptions then picks an
 * option list to match, and adds a -1 entry only in the mixed case. Choosing a real value through
 * SetValore writes it to all fifteen cells before one Execute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_ADATOBDMAXCORRSAME : ParametroEx
    {
        /// <summary>
        /// Value seen at the last options rebuild. Starting at -2, a first SetOptions call with
        /// value -1 still passes the second test and rebuilds.
        /// </summary>
        int lastV = -2;
        public ParametroEx_ADATOBDMAXCORRSAME():base()
        {
            Description = "txt_597";
            ParaNameList.Add("TAB_OBD_CORR_0");
            ParaNameList.Add("TAB_OBD_CORR_1");
            ParaNameList.Add("TAB_OBD_CORR_2");
            ParaNameList.Add("TAB_OBD_CORR_3");
            ParaNameList.Add("TAB_OBD_CORR_4");
            ParaNameList.Add("TAB_OBD_CORR_5");
            ParaNameList.Add("TAB_OBD_CORR_6");
            ParaNameList.Add("TAB_OBD_CORR_7");
            ParaNameList.Add("TAB_OBD_CORR_8");
            ParaNameList.Add("TAB_OBD_CORR_9");
            ParaNameList.Add("TAB_OBD_CORR_10");
            ParaNameList.Add("TAB_OBD_CORR_11");
            ParaNameList.Add("TAB_OBD_CORR_12");
            ParaNameList.Add("TAB_OBD_CORR_13");
            ParaNameList.Add("TAB_OBD_CORR_14");
            Init();
            SetOptions();
        }
        /// <summary>
        /// sets the value shared by all the cells, or -1 if they differ
        /// </summary>
        protected override void Calculate()
        {
            bool ret = true;
            // Each cell is compared to cell 0 with exact double equality. For example, cells all
            // at 3 give 3, while a single cell at 5 gives -1.
            double first =  Dispaccio.Instance.ViewModelOneInstance.TAB_OBD_CORR_0.ValueDouble;
            for (int j = 1; j < 15; j++)
            {
                if (first != Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TAB_OBD_CORR_" +  j.ToString()).ValueDouble)
                {
                    ret = false; break;
                
                }
            }
            if (ret)
            {
                ValueInternal = first;
            }
            else
            {
                ValueInternal = -1;
            }
            // The options depend on whether the value is -1, so they are refreshed after every
            // recalculation.
            SetOptions();
            ForceUpdateOptions();
        }

        public override void SetValore(object Key)
        {
            // -1 is the mixed-state entry; picking it adds nothing and skips Execute.
            if (Key.ToInt32() != -1)
            {
                for (int j = 0; j < 15; j++)
                {
                    Dispaccio.Instance.Plist.Add("TAB_OBD_CORR_" + j.ToString(), Key);
                }
                Dispaccio.Instance.Plist.Execute();
            }
        }

        public override void SetOptions()
        {
            // Rebuilds only when the value crosses between -1 and a real value, or when Options is
            // null. lastV is updated only here, at a rebuild.
            if ((lastV == -1 && Value.ToInt32() != -1) || (lastV != -1 && Value.ToInt32() == -1) || Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
                lastV = Value.ToInt32();
            }
            
            
            
            // An empty dictionary means a rebuild just happened; otherwise the current list is
            // kept.
            if (Options.Count == 0)
            {
                if (Value.ToInt32() == -1)
                {
                    // Copied, so the -1 entry goes into this new dictionary and not into the
                    // cell's own options.
                    Options = new Dictionary<object, ComboboxItemDefinition>(Dispaccio.Instance.ViewModelOneInstance.TAB_OBD_CORR_0.Options);
                    // A default pair has a null Key, so null here means no key reads "-1".
                    if (Options.FirstOrDefault(x => x.Key.ToString() == "-1").Key == null)
                    {
                        Options.Add(-1, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_589")));
                    }
                }
                else
                {
                    // A real common value needs no extra entry, so the cell's options are used as
                    // they are.
                    Options = Dispaccio.Instance.ViewModelOneInstance.TAB_OBD_CORR_0.Options;
                }
            }
        }

    }
}
