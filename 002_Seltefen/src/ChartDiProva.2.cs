/*
 * Collects timestamped, sender-tagged numeric samples and pushes them to observers through
 * IObservable. InfoStatus wraps each reading in a ValueLine, stores it and forwards it to every
 * current observer. Subscribe replays all stored samples to a newly added observer, so late
 * subscribers see the history so far. LastSample signals completion and then empties the history,
 * and the returned Unsubscriber removes an observer from the shared list.
 */
using System;
using System.Collections.Generic;

namespace Seltefen
{
  public class ID
  {
    public string IDsender { get; set; }

    public double ValueChart { get; set; }
  }

  public class ValueLine
  {
    private System.TimeSpan TimeChart {  get; set; }
    /// <summary>
    /// Each ValueLine gets its own ID, filled by the constructor; IDSender returns this same
    /// object, whose setters are public, so a reader can change a stored sample.
    /// </summary>
    private ID IDSenderChart = new ID();

    internal ValueLine(TimeSpan time, string id, double value)
    {
      this.TimeChart = time;
      this.IDSenderChart.IDsender = id;
      this.IDSenderChart.ValueChart = value;
    }

    public System.TimeSpan Time => this.TimeChart;

    public ID IDSender => this.IDSenderChart;
  }

  public class ChartDiProva : IObservable<ValueLine>
  {
    private List<IObserver<ValueLine>> observers = new List<IObserver<ValueLine>>();
    public List<ValueLine> samples = new List<ValueLine>();

    public ChartDiProva() { }

    public IDisposable Subscribe(IObserver<ValueLine> observer)
    {
      // An observer already in the list is neither re-added nor replayed, but it still receives a
      // new Unsubscriber.
      if (!this.observers.Contains(observer))
      {
        this.observers.Add(observer);
        foreach(ValueLine valueLine in this.samples)
          observer.OnNext(valueLine);
      }
      return (IDisposable) new ChartDiProva.Unsubscriber<ValueLine>(this.observers, observer);
    }

    public void InfoStatus(TimeSpan tempo, string id, double valore)
    {
      ValueLine val = new ValueLine(tempo, id, valore);
      // Readings with zero or negative time are discarded before they are stored or sent to
      // observers.
      if (tempo.Ticks <= 0L || this.samples.Contains(val))
        return;
      this.samples.Add(val);
      foreach(IObserver<ValueLine> observer in this.observers)
        observer.OnNext(val);
    }

    public void LastSample()
    {
      // An exception from any OnCompleted is swallowed and skips the remaining observers, yet
      // samples is cleared either way; observers stay in the list afterwards.
      try
      {
        foreach (IObserver<ValueLine> observer in this.observers)
          observer.OnCompleted();
      }
      catch { }
      this.samples.Clear();
    }

    /// <summary>
    /// The type parameter named ValueLine hides the outer ValueLine class. The class keeps a
    /// reference to the publisher's own list, so Dispose changes that list directly.
    /// </summary>
    internal class Unsubscriber<ValueLine> : IDisposable
    {
      private List<IObserver<ValueLine>> _observers;
      private IObserver<ValueLine> _observer;

      internal Unsubscriber(
        List<IObserver<ValueLine>> observers,
        IObserver<ValueLine> observer)
      {
        this._observers = observers;
        this._observer = observer;
      }

      public void Dispose()
      {
        // Disposing twice does nothing more: after removal, this check returns early.
        if (!this._observers.Contains(this._observer))
          return;
        this._observers.Remove(this._observer);
      }
    }
  }
}
