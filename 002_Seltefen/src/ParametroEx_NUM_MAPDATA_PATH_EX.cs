/*
 * A numeric setting that always reports itself enabled and has a fixed description. It holds a
 * count that defaults to 15 and reads back as an integer no lower than 2.
 */
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using System;

namespace Seltefen
{
    public class ParametroEx_NUM_MAPDATA_PATH_EX : ParametroEx
    {
        private object NumPath = 15;

        public ParametroEx_NUM_MAPDATA_PATH_EX()
        {
            Init();
        }
        public override string Description
        {
            get { return "N° di pallini NO TRAD"; }
            set { }
        }
        public override bool Enabled
        {
            get { return true; }
        }
        public override object Value
        {
            set { NumPath = value; ForceUPropertyChangedEvent(); }
            get
            {
                // Null reads as 15 and anything under 2 as 2; for example, a stored 0 reads as 2.
                if (NumPath == null)
                    return 15;
                else if (Convert.ToInt32(NumPath) < 2)
                    return 2;
                else
                    return Convert.ToInt32(NumPath);
            }
        }
    }
}
