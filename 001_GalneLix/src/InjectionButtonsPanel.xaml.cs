/*
 * Sends an injection on/off command for the clicked button, taking the number from the button's
 * name with "Btn" removed. Clicks are ignored while IsInjOnOff is true.
 */
using System;
using System.Threading;
using System.Windows.Controls;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix;

public partial class InjectionButtonsPanel : gcBase
{
	public InjectionButtonsPanel()
	{
		InitializeComponent();
	}

	private void ucInj_OnBtnClick(object sender, EventArgs e)
	{
		// For example, a button named Btn3 gives "3", and the command sent is "FUNC=#=InjOnOff#3".
		string num = ((ucPulsanteImg)sender).Name.Replace("Btn", string.Empty);
		if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsInjOnOff)
		{
			// The flag is set and the command is sent on a new thread, so the click handler
			// returns at once.
			new Thread((ThreadStart)delegate
			{
				Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsInjOnOff = true;
				Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=InjOnOff#" + num);
			}).Start();
		}
	}
}
