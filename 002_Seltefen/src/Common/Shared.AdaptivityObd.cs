using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Threading;
using System.Linq;

namespace Seltefen.Common
{
	public partial class Shared
	{
		/// <summary>
		/// Setta i bit della maschera prevalenza per la OBD
		/// </summary>
		/// <param name="reset">True per reset</param>
		public void AccodaMascheraBitOBD(bool reset)
		{
			// Esce se in autotuning
			if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) > 0)
			{
				return;
			}

			// Trova la mappa per il tipo 5 (RisBox) dalla collezione.
			Models.Map mapToModify = Priv.Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.AdaptOBDRis);

			//Costruisce maschera a partire dalle abilitazioni
			BitArray turboMask = Priv.Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.ValueBool ? new BitArray(SELTEFENConvert.StringHexToArrByte("FFFF00000000000000000000000000000000000000000000000000000000")) : new BitArray(SELTEFENConvert.StringHexToArrByte("FFFFFFFF0000000000000000000000000000000000000000000000000000"));

			int bitArrayCntr = 0;
			int COORD_X_RPM_MIN = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.COORD_X_RPM_MIN.Value);
			int COORD_Y_VAC_MIN = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.COORD_Y_VAC_MIN.Value);

			// Scrittura di ogni bit della Maschera di bit rispetto alle abilitazioni della prevalenza
			for (int j = 0; j < mapToModify.yAxisLength; j++)
			{
				// A map of type 5 must exist, or this loop fails on a null map.
				for (int i = 0; i < mapToModify.xAxisLength; i++)
				{
					// Two-digit indices: row 3, column 12 gives "MRISOBDEN03_12".
					string param = "MRISOBDEN" + j.ToString("00") + "_" + i.ToString("00");
					Models.MessageParameter m = Priv.Dispaccio.Instance.GetMessageParameter(param);

					if (m != null)
					{
						// The inclusive limits force cells at or below both minimum coordinates
						// on. A reset skips this, so every cell follows the mask.
						if (!reset && i <= COORD_X_RPM_MIN && j <= COORD_Y_VAC_MIN) {
							Priv.Dispaccio.Instance.Plist.Add(m.Parameter.Name, true);
						}
						else {
							Priv.Dispaccio.Instance.Plist.Add(m.Parameter.Name, turboMask[bitArrayCntr]);
						}
					}
					// Counts every cell, even those with no parameter, so cell (j, i) always reads
					// mask bit j * xAxisLength + i. For example, with xAxisLength 8, cell (2, 3)
					// reads bit 19.
					bitArrayCntr++;
				}
			}
		}

		// Aggiorno gli sfondi delle celle per gestire la trasparenza
		public void RefreshAdatBoxOBD()
		{
			// Se non lo faccio non ho trasparenza sulla mappa
			Thread th = new Thread(() => {
				Thread.Sleep(1000);
				Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_0.ForceUPropertyChangedEvent();
				Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_1.ForceUPropertyChangedEvent();
				Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_2.ForceUPropertyChangedEvent();
				Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_3.ForceUPropertyChangedEvent();
				Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_4.ForceUPropertyChangedEvent();
				Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_5.ForceUPropertyChangedEvent();
				Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_6.ForceUPropertyChangedEvent();
				Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_7.ForceUPropertyChangedEvent();
				Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDRISBOX_8.ForceUPropertyChangedEvent();
			});
			// Background, so the pending refresh does not keep the process alive at exit.
			th.IsBackground=true;
			th.Start();
		}

	}
}
