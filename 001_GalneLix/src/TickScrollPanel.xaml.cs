/*
 * On first load outside the designer, sets DelayWriteIntoECU on TICKBADBIT_EX, hides the panel and
 * runs VerifyUserLevel.
 */
using System.ComponentModel;
using System.Windows;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix;

public partial class TickScrollPanel : gcBase
{
	public TickScrollPanel()
	{
		InitializeComponent();
	}

	public override void gcBase_Loaded(object sender, RoutedEventArgs e)
	{
		if (!loaded)
		{
			// The flag is set before the design-mode check, so the designer also passes through
			// here only once.
			loaded = true;
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.TICKBADBIT_EX).DelayWriteIntoECU = true;
				base.Visibility = Visibility.Hidden;
				VerifyUserLevel();
			}
		}
	}
}
