/*
 * Turns the current load reading into a row index of the main map. The reading is PRESS_MAP or,
 * when PTRLOADVALVETR_MASK is on, an OBD PID value scaled by conv and 10. It is then divided by
 * the step from ParametroEx_ADATMAPTOLLVCM_EX, reduced by 1 and clamped to the map's height.
 */
using Seltefen.Common;
using Seltefen.Models;
using System.Linq;

namespace Seltefen
{
	/// <summary>
	/// Determina in che RIGA della mappa di adaptivity si trova attualmente il motore.
	/// </summary>
	public class ParametroEx_ADATMAPVCMPOINTER_EX : ParametroEx
	{		
        /// <summary>
        /// Stays 15 unless a Main map exists when the constructor runs; it is not reread later.
        /// </summary>
        private int mapRow = 15;
        private double conv = 0.39215686274509803;
		#region Constructors and Destructor
		//-Constructors and Destructor --------------	
		public ParametroEx_ADATMAPVCMPOINTER_EX()
		{
			ParaNameList.Add(ParametersNameList.PRESS_MAP.ToString());
			ParaNameList.Add(ParametersNameList.PTRLOADVALVETR_MASK.ToString());
            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            ParaNameList.Add(ParametersNameList.OBD_NUM_ECU.ToString());
            var map = Priv.Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == EnumMapType.Main);
            if (map != null)
            {
                mapRow = map.yAxisLength;
            }
            ConversionModel = string.Empty;
            Description = "VCM";
			Init();         
		}
		#endregion

		#region Public methods & properties
		protected override void Calculate()
		{
            Shared sh = new Shared();
			int vcm = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.PRESS_MAP.Value);

            if (Priv.Dispaccio.Instance.ViewModelOneInstance.PTRLOADVALVETR_MASK.ValueBool)
            {
                // A result of -1 is treated as no slot. With no slot, no ECU count or the OBD mask
                // off, the reading becomes 0, which ends as row 0 after the clamp.
                int i = sh.OBDPIDIndex(4);
                if (i != -1 && Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value) > 0 && Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
                {
                    // The slot index is only known here, so the value parameter is looked up and
                    // subscribed to by its formatted name; for example, index 3 gives
                    // OBD_PID03_VAL_A.
                    Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_VAL_A").Subscribe(this);
                    vcm = Common.SELTEFENConvert.ToInt32(Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + i.ToString("00") + "_VAL_A").Value) * conv * 10);
                }
                else
                {
                    vcm = 0;
                }
            }
           
			// Example: PRESS_MAP 700 with a step of 64 gives 10 - 1 = 9; with a step of 128 it
			// gives 5 - 1 = 4.
			vcm = (vcm / Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ADATMAPTOLLVCM_EX.Value))-1;
            if (vcm < 0)
            {
                vcm = 0;
            }
            if (vcm > mapRow - 1)
            {
                vcm = mapRow - 1;
            }
			ValueInternal = vcm;
        }				

		public override void SetValore(object Key)
		{
			
		}
        #endregion

    }
}
