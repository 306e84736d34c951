/*
 * Boolean chart option kept in a private field. Setting ValueBool stores it and calls
 * ForceUPropertyChangedEvent, SetValore ignores its argument, and Enabled always returns true.
 * ValueDouble reports the flag inverted: 0 when true, 1 when false.
 */
using System;

namespace Seltefen
{
    public class ParametroEx_CHARTLINE_SHOWPIVOT : ParametroEx
    {
        private bool val = false;

        #region CTOR

        public ParametroEx_CHARTLINE_SHOWPIVOT():base()
        {
            Init();
            Description = "txt_468"; /*Punti pivot*/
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

        public override double ValueDouble
        {
            get
            {
                return val==true?0:1;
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
