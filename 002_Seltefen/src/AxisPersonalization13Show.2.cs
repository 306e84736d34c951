using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Linq;
using System.Windows.Controls;

namespace Seltefen
{
    /// <summary>
    /// Visibility timing
    /// </summary>
    public class AxisPersonalization13Show
    {
        /// <summary>
        /// visibility
        /// </summary>
        public bool Visible
        {
            get
            {
                bool show = false;

                // The map is matched on the current map type. If no map matches, the result is
                // false.
                Map m = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType);

                // The setting is shown only for a TMRWL map whose xAxisConversionLength is 0.
                if (m != null)
                {
                    //13 / A0 TMR WL MAP, mando il settaggio sullasse solo per le mappe non tempo normalizzate
                    //can volume e vettore di tempo attivo
                    if ((m.Type == (int)MapType.TMRWL) && (m.xAxisConversionLength == 0))
                    {
                        show = true;
                    }
                    else
                    {
                        show = false;
                    }
                }
                
                return show;
            }
        }
    }
}
