/*
 * Shows the OBD PID 0x04 value as a percentage of 255 and exposes the shown text back as a number
 * through ValueDouble.
 */
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
	/// <summary>
	/// Description of OBDLOAD.
	/// </summary>
	public class ParametroEx_OBDLOAD: ParametroEx
	{
		Shared sh = new Shared();
		int pidIndex = -1;

		public ParametroEx_OBDLOAD()
		{
			pidIndex = sh.OBDPIDIndex(0x04);
			if(pidIndex != -1) {
				ParaNameList.Add("OBD_PID" + pidIndex.ToString("00")+ "_VAL_A");
			}
			ParaNameList.Add("OBD_NUM_ECU");
			ParaNameList.Add("OBD_MASK");
			this.Description = "txt_325";
			Init();
		}

		protected override void Calculate()
		{
			// Stays empty when OBD is enabled but no slot holds PID 0x04; it is "---" when no ECU
			// is reported or OBD_MASK is clear.
			string output = string.Empty;
			if(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value.ToInt32() < 1
			   || !Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool){
				output = "---";
			} else {
				pidIndex = sh.OBDPIDIndex(0x04);
				if (pidIndex != -1) {	
					Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Subscribe(this);
					decimal a = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("OBD_PID" + pidIndex.ToString("00") + "_VAL_A").Value.ToDecimal();
					// With 100/255 scaling, raw 51 gives "20.00 %".
					a *= 0.3921568627450980392156862745m;
					output = a.ToString("0.00") + " %";	
				}				
			}
			ValueInternal = output;
		}

		/// <summary>
		/// Parses the shown text back: "20.00 %" loses its percent sign and spaces and yields 20.
		/// Null or "---" yields 0, and assignments are ignored.
		/// </summary>
		public override double ValueDouble {
			get {
				if (ValueInternal == null)
					return 0;

				if (ValueInternal.ToString() == "---")
					return 0;

				return ValueInternal.ToString().Replace("%", string.Empty).Trim().ToDouble();
			}
			set {
				
			}
		}
	}
}
