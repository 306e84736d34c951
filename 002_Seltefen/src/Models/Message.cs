using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    /// <summary>
    /// Entita' Messaggio, gestisce una comunicazione elementare verso una ECU SL, costituita da uno o più comandi.
    /// </summary>
    public class Message
    {

        /// <summary>
        /// Parameterless constructor required by Entity Framework and XmlSerializer; RepeatCount
        /// and LastRead start at 0 and null on each new instance.
        /// </summary>
        public Message()
        {
        }

        /// <summary>
        /// Codice Messaggio Database, deve essere unico
        /// Rappresenta il codice non gestito dal SW se non nominalmente, e' la chiave univoca al mondo del database messaggi
        /// che viene ad associarsi ai firmware, utile per organizzare le richieste verso la ECU.
        /// </summary>
        [Key]
        [Required]
        [Display(Name = "Codice messaggio Database")]
        public string CodMessage { get; set; }

        /// <summary>
        /// Descrizione help del Messaggio
        /// </summary>
        [Display(Name = "Descrizione")]
        [XmlElement(IsNullable = true)]
        [XmlIgnore]
        public string Description { get; set; }

        /// <summary>
        /// Comando scrittura ECU ** CON ** Risposta, quindi scrittura che richiede anche di discutere con la ECU.
        /// </summary>
        [ForeignKey("CommandWrite")]
        [Display(Name = "Comando di scrittura")]
        [XmlElement(IsNullable = true)]
        public string CodCommandWrite { get; set; }

        /// <summary>
        /// Comando lettura ECU ** CON ** Risposta, quindi lettura discutendo con la ECU.
        /// </summary>
        [ForeignKey("CommandRead")]
        [Display(Name = "Comando di lettura")]
        [XmlElement(IsNullable = true)]
        public string CodCommandRead { get; set; }

        /// <summary>
        /// Questo comando interroga la ECU solo ogni x cicli, quindi non sempre. E' utile per mandare/ricevere pacchetti particolari solo in certi cicli.
        /// </summary>
        [Display(Name = "Esecuzione ogni xx cicli")]
        public int RepeatRate { get; set; }

        /// <summary>
        /// Dopo l'esecuzione di un comando in lettura attende il valore qui espresso in ms, prima dell'esecuzione del comando successivo.
        /// Viene caricato nel timerInterval per la prossima esecuzione.
        /// Ovviamente e' il tempo di attesa fra un comando e quello successivo dopo questa lettura.
        /// </summary>
        [Display(Name = "Intervallo dopo l'esecuzione (ms)")]
        public int? Interval { get; set; }

        /// <summary>
        /// Va in errore durante i comandi messi in lista se non ci sta il Timeout superset associato
        /// </summary>
        [Display(Name = "Impostazione dei Timeout")]
        public int? IDSuperset { get; set; }

        /// <summary>
        /// Nel caso dell'invio di memorie ROM in ECU, specifica l'intesta da scrivere prima del blocco, utile nella gestione del ca4.
        /// <para>Default file name = "00000000_XXXXX_E000_XXXX…DATI: "#RELOC"… </para>
        /// ** Questo formato verra' rispettato se non specificato, lascia vuoto questo campo per le tabelle specifiche.
        /// </summary>
        [Display(Name = "Intestazione Blocco File ca4")]
        [XmlElement(IsNullable = true)]
        public string DefaultBlockName { get; set; }

        /// <summary>
        /// Per argomenti relativi alle logiche di gestione... questo Messaggio ECU è ciclico..? va ripetuto.
        /// A = Una volta all'inizio fuori da ogni altra gestione (messaggio speciale, da non interferire)
        /// C = Ciclico
        /// S = Inizio Sincrono (messaggio speciale, da non interferire)
        /// D = Dentro scambio specifico (Continua task precedente e ritorna a quello, messaggi speciali, da non interferire)
        /// F = Dentro Scambio Finale (Finito il task interno esegue questo e ritorna all'inizio, messaggi speciali, da non interferire)
        /// Serve per capire se ripetere o meno la ROM (solo in START_TAR), NON serve il tipo della tabella visto che la segue..
        /// </summary>
        [Display(Name = "Tipo di ciclicità")]
        public int LoopType { get; set; }

        /// <summary>
        /// Data inserimento
        /// </summary>
        [Display(Name = "Data Inserimento")]
        [XmlIgnore]
        public DateTime InsDate { get; set; }
        /// <summary>
        /// Optional navigation for IDSuperset, lazy-loaded; it is null when no timeout set is
        /// linked, which the IDSuperset comment says causes an error for queued commands.
        /// </summary>
        public virtual Superset Superset { get; set; }

        /// <summary>
        /// Linked through CodCommandWrite by the ForeignKey name; it is null when the message has
        /// no write command.
        /// </summary>
        public virtual Command CommandWrite { get; set; }

        /// <summary>
        /// Linked through CodCommandRead; it is null when the message has no read command, and a
        /// message may have both commands or only one.
        /// </summary>
        public virtual Command CommandRead { get; set; }

        /// <summary>
        /// Qui ci sta la relazione optional con tutte le caratteristiche specifiche del firmware che richiede il messaggio.
        /// </summary>
        public virtual List<FirmwareMessage> FirmwaresMessages { get; set; }

        /// <summary>
        /// Insieme parametri del messaggio, messaggi composti da parametri multipli da inviare o ricevere.
        /// </summary>
        public virtual List<MessageParameter> MessageParameters { get; set; }

        /// <summary>
        /// Argomenti da inviare o ricevere per comporre il messaggio e il dato da trasferire
        /// </summary>
        public virtual List<MessageArgument> MessageArguments { get; set; }

        /// <summary>
        /// Se falso il messaggio puo' essere modificato dal db online, se true no.
        /// </summary>
        [Display(Name = "Modifiche Bloccate")]
        public bool Locked { get; set; }

        /// <summary>
        /// Non utilizzato a DB
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool IsEditing { get; set; }

        /// <summary>
        /// Per capire a che punto siamo, richiesta sempre uguale ma risposta diversa ad esempio il comando new_setup.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public byte[] LastRead { get; set; }

        /// <summary>
        /// Non utilizzato a DB
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public int RepeatCount { get; set; }
    }
}
