/*
 * Reports whether the map whose Type equals the application's current map type should show this
 * axis personalization.
 */
using System;
using System.Linq;
using Seltefen.Priv;
namespace Seltefen
{
    public class AxisPersonalization13Show
    {
        public Boolean Visible
        {
            get 
            { 
                bool ret = false;
                var map = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType);
                // When no map matches the current type, the result stays false; otherwise it is
                // true only for a line carburation map whose xAxisConversionLength is zero.
                if (map != null)
                {
                    if (map.Type == (int)EnumMapType.LineMapCarburation && map.xAxisConversionLength == 0)
                    {
                        ret = true;
                    }
                    else
                    {
                        ret = false;
                    }  
                }
                return ret;
                }
        }
    }
}
