/*
 * Boolean chart option kept in a private field. Setting ValueBool stores it, calls
 * ForceUPropertyChangedEvent and then Notify, which the other chart options shown do not call.
 * SetValore ignores its argument, and Enabled always returns true.
 */
using System;

namespace Seltefen
{
    public class ParametroEx_CHARTLINE_SHOWREALGASTIME : ParametroEx
    {
        private bool val = false;

        #region CTOR

        public ParametroEx_CHARTLINE_SHOWREALGASTIME():base()
        {
            Init();
            Description = "par_150"; //Mostra tempo reale iniezione gas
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
                Notify();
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
