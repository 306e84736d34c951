/*
 * Exposes the ABIL_FLEET_MANAGEMENT flag as a boolean setting. Its setter switches MONOFUEL_EX off
 * before storing true, so the two options are not left on together.
 */
using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
    /// <summary>
    /// HOME --> SERVIZI/Fleet management
    /// </summary>
    public class ParametroEx_ABIL_FLEET_MANAGEMENT_EX : ParametroEx
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ParametroEx_ABIL_FLEET_MANAGEMENT_EX()
        {
            this.ParaNameList.Add("ABIL_FLEET_MANAGEMENT");
            Init();
        }

        /// <summary>
        /// ValueBool: check per disabilitare la monoalimentazione
        /// </summary>
        public override bool ValueBool
        {
            get
            {
                return base.ValueBool;
            }
            set
            {
                // Only turning the flag on clears monofuel, and that goes through MONOFUEL_EX's
                // own SetValore; storing false leaves MONOFUEL_EX as it is.
                if (value && Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_EX.ValueBool)
                {
                    Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_EX.SetValore(false);
                }
                base.ValueBool = value;
            }
        }
    }
}
