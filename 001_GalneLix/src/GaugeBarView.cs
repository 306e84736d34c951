/*
 * Draws a horizontal gauge for the shared AUTOTUNEINJECTORSIZE value by setting the margins of the
 * bar's rectangles and its circle marker. On its first load outside the designer it subscribes to
 * the value's OnChange event, draws, hides itself and refreshes. After that, value changes and
 * size changes redraw it.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.ComponentModel;
using System.Windows;

namespace GalneLix
{
  public partial class GaugeBarView : gcBase
  {
    public GaugeBarView() => this.InitializeComponent();

    public override void gcBase_Loaded(object sender, RoutedEventArgs e)
    {
      // Loaded can fire more than once, so the OnChange handler is attached only once.
      if (this.loaded)
        return;
      this.loaded = true;
      if (DesignerProperties.GetIsInDesignMode(this))
        return;
      Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.OnChange += new EventHandler(this.p_OnChange);
      this.Disegna();
      this.Visibility = Visibility.Hidden;
      this.Refresh();
    }

    private void p_OnChange(object sender, EventArgs e) => this.Disegna();

    private void gcBase_SizeChanged(object sender, SizeChangedEventArgs e) => this.Disegna();

    private void gcBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) => DesignerProperties.GetIsInDesignMode(this);

    /// <summary>
    /// The work is queued on the dispatcher so it reads the ActualWidth and ActualHeight values of
    /// the laid-out bar.
    /// </summary>
    private void Disegna() => this.Dispatcher.BeginInvoke((Delegate) new Action(() =>
    {
      if (DesignerProperties.GetIsInDesignMode(this))
        return;
      double span = Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMax - Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMin;
      // Gives pixels per unit. With ValMin 0, ValMax 200 and a width of 400, scale is 2.
      double scale = this.barra.recRosso.ActualWidth / span;
      Thickness margin1 = this.barra.recGiallo.Margin;
      // The green band spans LimMin to LimMax. With LimMin 50 and LimMax 150, both margins are
      // 100.
      margin1.Left = Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMin * scale - Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMin * scale;
      margin1.Right = this.barra.recRosso.ActualWidth - (Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMax * scale - Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMin * scale);
      this.barra.recVerde.Margin = margin1;
      Thickness margin2 = this.barra.recVerde.Margin;
      // The yellow band widens the green one by GialMin and GialMax units. With GialMin 10, the
      // left margin is 100-20=80.
      margin2.Left = this.barra.recVerde.Margin.Left - Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.GialMin * scale;
      margin2.Right = this.barra.recVerde.Margin.Right - Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.GialMax * scale;
      this.barra.recGiallo.Margin = margin2;
      double position = Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val * scale - Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMin * scale;
      // The diameter is the green height minus the 3-pixel top and bottom margins. A height of 26
      // gives a radius of 10.
      int radius = SELTEFENConvert.ToInt32((object) (this.barra.recVerde.ActualHeight - 6.0)) / 2;
      // Clamps the marker centre to the range radius to width-radius so the circle stays inside
      // the bar.
      if (position - radius < 0.0)
        position = radius;
      if (position + radius > this.barra.recRosso.ActualWidth)
        position = this.barra.recRosso.ActualWidth - radius;
      margin2.Top = 3.0;
      margin2.Bottom = 3.0;
      margin2.Left = position - radius;
      // This right margin leaves exactly 2*radius between the margins, so the marker is a circle
      // of that diameter.
      margin2.Right = this.barra.recRosso.ActualWidth - margin2.Left - radius - radius;
      this.barra.circle.Margin = margin2;
    }), Array.Empty<object>());
  }
}
