/*
 * Exposes the gas pressure at the compensation row whose percentage is 0, in units of 16. Writing
 * it sets the centre pressure and triggers a pressure recalculation.
 */
using System.Collections.Generic;
using Seltefen.Common;
using Seltefen.Priv;

namespace Seltefen
{
	public class ParametroEx_RTMediaPressioneSet : ParametroEx
	{
		public ParametroEx_RTMediaPressioneSet()
		{
			Description = "txt_410";
			ParaNameList.Add("COMP_PRESS_GAS_ACTIVE_1");
			ParaNameList.Add("COMP_PRESS_GAS_PERC_0");
			ParaNameList.Add("COMP_PRESS_GAS_VAL_0");

			// Shall be at the end
			Init();
		}

		/// <summary>
		/// Scans rows 0 to 55 for the first COMP_PRESS_GAS_PERC of 0. It falls back to row 0 when
		/// no row matches or when the COMP_PRESS_GAS data is missing. The pressure of that row is
		/// then divided by 16.
		/// </summary>
		protected override void Calculate()
		{
			#region Trova lo Zero Center
			var data = Dispaccio.Instance.ViewModelOneInstance.GetCompDataByName("COMP_PRESS_GAS");
			int zeroCentro = 0;
			if (data != null)
			{
				for (int i = 0; i < 56; i++)
				{
					if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_PRESS_GAS_PERC_" + i.ToString()).Value) == 0)
					{
						zeroCentro = i;
						break;
					}
				}
			}
			#endregion

			ValueInternal = (double)Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_PRESS_GAS_VAL_" + zeroCentro.ToString()).ValueDouble / 16d;
		}

		public override void SetValore( object Key )
		{
			// The key is multiplied by 16, reversing the division in Calculate, so option 100
			// stores 1600.
			Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.Value = (SELTEFENConvert.ToInt32(Key) * 16);

			new Shared().RecalcPressure( true );
		}

		public override void SetOptions() 
		{
			if( this.Options == null )
				this.Options = new Dictionary<object, ComboboxItemDefinition>();

			this.Options.Clear();

			// Keys run from 37 to 249. Each label is key×16/1000 with two decimals, so 37 shows
			// "0.59" and 249 shows "3.98".
			for( int i = 37 ; i < 250 ; i++ )
			{
				var key = i;
				var val = (SELTEFENConvert.ToDecimal(i * 16) / 1000).ToString("0.00");
				this.Options.Add(key, new ComboboxItemDefinition(val));
			}
		}

		public override bool Visible
		{
			get
			{
				return true;
			}
		}

		public override bool Enabled
		{
			get
			{
				return true;
			}
        }
    }
}
