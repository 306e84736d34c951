using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// Parametro all'interno di un messaggio: la riga di database che lega Message e Parameter,
    /// con la posizione del dato nella risposta, piu' il valore di lavoro (letto dalla ECU, da
    /// inviare, da file). Gli osservatori iscritti sono avvisati a ogni cambio.
    /// </summary>
    public class MessageParameter : ISubject
    {
        [Key]
        [Column(Order = 0)]
        [ForeignKey("Message")]
        [Required]
        [Display(Name = "Codice messaggio")]
        public string CodMessage { get; set; }

        [Key]
        [Column(Order = 1)]
        [ForeignKey("Parameter")]
        [Required]
        [Display(Name = "Codice Univoco Parametro")]
        public string CodParameter { get; set; }

        /// <summary>
        /// Posizione (byte) del dato nel payload del messaggio.
        /// </summary>
        [Display(Name = "Posizione nel messaggio")]
        public int Position { get; set; }

        /// <summary>
        /// Numero di byte del dato.
        /// </summary>
        [Display(Name = "Lunghezza (byte)")]
        public int Length { get; set; }

        [XmlIgnore]
        public virtual Message Message { get; set; }

        [XmlIgnore]
        public virtual Parameter Parameter { get; set; }

        /// <summary>
        /// Valore corrente (letto dalla ECU o impostato in offline).
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public object Valore { get; set; }

        /// <summary>
        /// Valore da inviare alla ECU alla prossima scrittura del messaggio.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public object paraValueFromPC { get; set; }

        [NotMapped]
        [XmlIgnore]
        public object ValoreFromDefaultFile { get; set; }

        [NotMapped]
        [XmlIgnore]
        public object ValoreFromLoadedFile { get; set; }

        private readonly List<IObserver> observers = new List<IObserver>();

        public void Subscribe(IObserver observer)
        {
            if (!observers.Contains(observer)) observers.Add(observer);
        }

        public void Unsubscribe(IObserver observer)
        {
            observers.Remove(observer);
        }

        public void Notify()
        {
            foreach (IObserver o in observers.ToArray()) o.ForceUPropertyChangedEvent();
        }

        /// <summary>
        /// Avvisa gli osservatori del valore corrente; con force anche se non e' cambiato.
        /// </summary>
        public void DoChangeEvent(bool force)
        {
            object valore = Valore;
            if (force || !Equals(valore, valoreNotificato))
            {
                valoreNotificato = valore;
                Notify();
            }
        }

        /// <summary>
        /// Ultimo valore di cui gli osservatori sono stati avvisati.
        /// </summary>
        private object valoreNotificato;

        /// <summary>
        /// Applica paraValueFromPC come valore corrente (modo offline).
        /// </summary>
        public void ImpostaNuovoValore()
        {
            Valore = paraValueFromPC;
        }
    }
}
