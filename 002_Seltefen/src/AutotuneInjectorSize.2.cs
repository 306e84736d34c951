/*
 * Holds three integer min/max pairs, a current integer value and a display string, and raises
 * change notifications whenever any of them is assigned. Each setter stores the new value and then
 * calls Notify, which fires OnChange first and PropertyChanged second with the property's name. No
 * setter compares the old and new values, so assigning an unchanged value still raises both
 * events.
 */
using System;
using System.ComponentModel;

namespace Seltefen
{
  public class AutotuneInjectorSize : INotifyPropertyChanged
  {
    /// <summary>
    /// Val starts at 4000, which lies inside both the 1000–7000 Val range and the 2000–6000 Lim
    /// range.
    /// </summary>
    private int valMax = 7000;
    private int valMin = 1000;
    private int gialMax = 500;
    private int gialMin = 250;
    private int limMax = 6000;
    private int limMin = 2000;
    private int val = 4000;
    /// <summary>
    /// StrVal starts as a fixed three-dash string, and nothing in this class derives it from Val.
    /// </summary>
    private string strVal = "---";

    public event PropertyChangedEventHandler PropertyChanged;

    public event EventHandler OnChange;

    public AutotuneInjectorSize() { }

    /// <summary>
    /// OnChange passes null EventArgs, so its handlers must not read the args; the null checks let
    /// either event have no subscribers.
    /// </summary>
    private void Notify(string propertyName)
    {
      if (this.OnChange != null)
        this.OnChange((object) this, (EventArgs) null);
      if (this.PropertyChanged != null)
        this.PropertyChanged((object) this, new PropertyChangedEventArgs(propertyName));
    }

    public int ValMax
    {
      get => this.valMax;
      set
      {
        this.valMax = value;
        this.Notify(nameof (ValMax));
      }
    }

    public int ValMin
    {
      get => this.valMin;
      set
      {
        this.valMin = value;
        this.Notify(nameof (ValMin));
      }
    }

    public int GialMax
    {
      get => this.gialMax;
      set
      {
        this.gialMax = value;
        this.Notify(nameof (GialMax));
      }
    }

    public int GialMin
    {
      get => this.gialMin;
      set
      {
        this.gialMin = value;
        this.Notify(nameof (GialMin));
      }
    }

    public int LimMax
    {
      get => this.limMax;
      set
      {
        this.limMax = value;
        this.Notify(nameof (LimMax));
      }
    }

    public int LimMin
    {
      get => this.limMin;
      set
      {
        this.limMin = value;
        this.Notify(nameof (LimMin));
      }
    }

    public int Val
    {
      get => this.val;
      set
      {
        this.val = value;
        this.Notify(nameof (Val));
      }
    }

    public string StrVal
    {
      get => this.strVal;
      set
      {
        this.strVal = value;
        this.Notify(nameof (StrVal));
      }
    }
  }
}
