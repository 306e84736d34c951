/*
 * On first load outside the designer, binds the bar's value and foreground to TABSMAGMASK_EX, then
 * hides the panel and runs VerifyUserLevel.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Seltefen;

namespace GalneLix;

public partial class SmagBarPanel : gcBase
{
	public SmagBarPanel()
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
			// Both binding paths have no explicit source, so they resolve against the DataContext.
			barSmag.SetBinding(RangeBase.ValueProperty, "TABSMAGMASK_EX.ValueDouble");
			Binding binding = new Binding("TABSMAGMASK_EX.Brush");
			// The converter turns the bound Brush value into the Brush that Foreground needs.
			binding.Converter = new BrushNameToBrushConverter();
			barSmag.SetBinding(Control.ForegroundProperty, binding);
			// The panel is hidden before VerifyUserLevel runs.
			base.Visibility = Visibility.Hidden;
			VerifyUserLevel();
		}
	}
}
