/*
 * Boolean chart option kept in a private field. Setting ValueBool stores the value and calls
 * ForceUPropertyChangedEvent, SetValore ignores its argument, and Enabled always returns true.
 */
using System;

namespace Seltefen
{
    public class ParametroEx_CHARTLINE_SHOWMINTIMEINJ : ParametroEx
    {
        private bool val = false;

        #region CTOR


       public ParametroEx_CHARTLINE_SHOWMINTIMEINJ():base()
        {
            Init();
            Description = "par_028"; //Mostra tempo minimo iniezione benzina
        }

        #endregion

        #region Properties

        public override bool ValueBool
        {
            get
            {
                return val;
            }
            set
            {
                val = value;
                ForceUPropertyChangedEvent();
            }
        }

        public override void SetValore(Object Key)
        {
        }

        public override bool Enabled
        {
            get
            {
                return true;
            }
        }      

        #endregion
    }
}
