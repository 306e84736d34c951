/*
 * Reports 1 only when both the OBD enable mask and the OBD communication status mask are true, and
 * 0 otherwise; the constructor appends both mask names to ParaNameList before calling Init.
 */
using Seltefen;
using Seltefen.Priv;
using Seltefen.Common;

namespace Seltefen
{
	/// <summary>
	/// Custom
	/// </summary>
	public class ParametroEx_ADAPTIVITIOBDLED : ParametroEx
  {
		public ParametroEx_ADAPTIVITIOBDLED() : base()
  {
      ParaNameList.Add(ParametersNameList.STATUSOBDCOM_MASK.ToString());
      ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
      Init();
		}

    /// <summary>
    /// Calculate the Value
    /// </summary>
    public override double ValueDouble
    {
      get
      {
            double ret = 1;
            // If either mask is false the result drops to 0, so OBD_MASK true with
            // STATUSOBDCOM_MASK false yields 0.
            if ( Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool == false ||
                Dispaccio.Instance.ViewModelOneInstance.STATUSOBDCOM_MASK.ValueBool == false)
            {
                ret = 0;
            }
            return ret;
        }
    }
  }
}
