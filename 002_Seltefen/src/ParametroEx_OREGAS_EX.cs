/*
 * Formats the total gas running time from TIMER_GAS hours and TIMER_GAS_MIN minutes as an
 * hours.minutes string.
 */
using System;
using Seltefen.Common;

namespace Seltefen
{
	/// <summary>
	/// Tempo erogazione impianto GPL.
	/// </summary>
	public class ParametroEx_OREGAS_EX : ParametroEx
	{		
		#region Constructors and Destructor
		//-Constructors and Destructor --------------	
		public ParametroEx_OREGAS_EX()
		{
			ParaNameList.Add(ParametersNameList.TIMER_GAS.ToString());
			ParaNameList.Add(ParametersNameList.TIMER_GAS_MIN.ToString());
			Init();             
		}					
		#endregion

		#region Public methods & properties
		protected override void Calculate()
		{
			int Minuti = Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TIMER_GAS.Value)*60+Common.SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TIMER_GAS_MIN.Value);
			TimeSpan TsTGas = new TimeSpan(0,Minuti,0);
			// TotalHours rather than Hours keeps counts past 24. For example, 125 hours and 7
			// minutes is 7507 minutes and gives "125.07".
			ValueInternal = Math.Floor(TsTGas.TotalHours) +"."+ TsTGas.Minutes.ToString("00");
		}

		/// <summary>
		/// Returns the formatted string itself, with nothing added.
		/// </summary>
		public override string ValueMeasure 
		{ 
			get 
			{ 
				return Value.ToString(); 
			} 
		} 
		#endregion	


	}
}
