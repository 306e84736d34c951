using System.Collections.Generic;
using Seltefen.Priv;

namespace Seltefen
{
    /// <summary>
    /// Classe per la gestione del valore ADAPTIVITYMAPBTNS_EX
    /// </summary>
    public class ParametroEx_ADAPTIVITYMAPBTNS_EX : ParametroEx
    {
        /// <summary>
        /// Uses the same unit parameters as ADAPTIVITYMAPTYPE_EX, so that parameter must already
        /// exist on ViewModelOneInstance when this one is built.
        /// </summary>
        public ParametroEx_ADAPTIVITYMAPBTNS_EX() : base()
        {
            // Parametri letti dalla centralina
            ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.ParaNameList);

            CheckVisibleUserLevelDB("ADAPTIVITYMAPBTNS_EX", EnumUserLevel.Standard);
        
            Init();
        }

        public override bool Visible
        {
            get
            {
                // Visibile se valore è diverso da 0 e che lo userLevel sia >= a quello definito tramite stringa di configurazione in DB
                // oppure che l'userLevel sia almeno 100
                return ((Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.Value) != 0 && (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)VisibleUserLevel) || (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 100);
            }
        }
    }
}
