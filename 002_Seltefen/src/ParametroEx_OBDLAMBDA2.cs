/*
 * Shows byte A of the OBD request slot for PID 25 scaled by 0.005. Users at ISP level and above
 * also see byte B as a percentage on a second line. It shows "---" without a reported OBD ECU or
 * with OBD_MASK clear.
 */
using System;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
	/// <summary>
	/// Description of OBDLAMBDA2.
	/// </summary>
	public class ParametroEx_OBDLAMBDA2 : ParametroEx
	{
		Shared sh = new Shared();
		int pidIndex = -1;
		
		public ParametroEx_OBDLAMBDA2()
		{
			pidIndex = sh.OBDPIDIndexDATA3(25);
			if(pidIndex != -1) {
				ParaNameList.Add("VALPIDREQOBD_" + pidIndex.ToString("00")+ "_A");
			}
			ParaNameList.Add("OBD_NUM_ECU");
			ParaNameList.Add("OBD_MASK");
			Init();
		}

		protected override void Calculate()
		{
			string output = "---";
			if (Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value.ToInt32() >= 1
			    && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool){
				pidIndex = sh.OBDPIDIndexDATA3(25);
				if(pidIndex != -1) {
					string vname = "VALPIDREQOBD_" + pidIndex.ToString("00")+ "_A";
					// The slot is looked up again on each pass, and its A name is added only once,
					// because the constructor lists it only if the slot existed then.
					if(!ParaNameList.Contains(vname)) {
						ParaNameList.Add(vname);
					}
				}
				if (pidIndex != -1) {
					Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("VALPIDREQOBD_" + pidIndex.ToString("00")+ "_A").Subscribe(this);
					decimal a = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("VALPIDREQOBD_" + pidIndex.ToString("00")+ "_A").Value.ToDecimal();
					// Raw 180 shows "0.90".
					a *= 0.005m;
					output = a.ToString("0.00");
					
					if(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.ISP)
					{
						a = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("VALPIDREQOBD_" + pidIndex.ToString("00") + "_B").Value.ToDecimal();
						// B is an offset from 128 in percent: raw 128 gives "0 %", 160 gives "25
						// %" and 96 gives "-25 %".
						a = (((a / 128) * 100) - 100);
						output += Environment.NewLine;
						output += a.ToString("0") + " %";
						
					}
				}
			}
			ValueInternal = output;

		}

		public override string Description {
			get {
				// The three translations are joined with single spaces.
				return Dispaccio.Instance.GetTranslation("txt_322") + " " + Dispaccio.Instance.GetTranslation("txt_323") + " " + Dispaccio.Instance.GetTranslation("txt_373");
			}
		}
	}
}
