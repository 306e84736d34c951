/*
 * Presents the adaptive-map buttons as a parameter that takes over ADAPTIVITYMAPTYPE_EX's
 * dependency list at construction, so that parameter must already exist, and shows them by map
 * type and user level.
 */
using Seltefen.Common;
using Seltefen.Models;
using System.Collections.Generic;

namespace Seltefen
{
    /// <summary>
    /// Visibilità dei pulsanti della mappatura adattativa
    /// </summary>
    public class ParametroEx_ADAPTIVITYMAPBTNS_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYMAPBTNS_EX()
        {
            ParaNameList.AddRange(Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.ParaNameList);
            CheckVisibleUserLevelDB("ADAPTIVITYMAPBTNS_EX", EnumUserLevel.Standard);
            Init();
        }

        public override bool Visible
        {
            get
            {
                // Because && binds tighter than ||, a user level of 100 or more shows the buttons
                // even when the map type is 0.
                return (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.Value) != 0 && (int)Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)VisibleUserLevel || (int)Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 100);
            }
        }
    }

}
