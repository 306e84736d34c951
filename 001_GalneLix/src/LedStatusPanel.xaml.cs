/*
 * On first load outside the designer, hides the panel and refreshes it. Later Loaded events do
 * nothing.
 */
using System.ComponentModel;
using System.Windows;
using Seltefen;

namespace GalneLix;

public partial class LedStatusPanel : gcBase
{
	public LedStatusPanel()
	{
		InitializeComponent();
	}

	public override void gcBase_Loaded(object sender, RoutedEventArgs e)
	{
		if (!loaded)
		{
			loaded = true;
			if (DesignerProperties.GetIsInDesignMode(this))
			{
				return;
			}
			base.Visibility = Visibility.Hidden;
			Refresh();
		}
	}
}
