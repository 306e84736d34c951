using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Seltefen.Common;
using Seltefen.Models;

namespace Seltefen.Priv
{
    /// <summary>
    /// Motore di comunicazione con la centralina (Dispaccio.Instance.MotoreComunicazione):
    /// composizione dei frame, polling dei messaggi, letture e scritture di parametri e mappe,
    /// aggiornamento firmware. Le sottoclassi forniscono solo il trasporto (porta seriale,
    /// Bluetooth) con gli agganci astratti.
    /// Frame verso la ECU: 41 02 NB CMD dati.. XOR; risposta: 42|44 .. NB CMD ESITO dati.. XOR
    /// (NB = lunghezza - 2, XOR di tutti i byte precedenti). Un messaggio si legge senza dati e
    /// torna con il suo payload; si scrive con il payload intero e torna con il payload come la ECU
    /// lo tiene. Valori little-endian, grezzi. Mappe e assi viaggiano a porzioni di 128 byte
    /// (EnumSplitMessageMode.PortionNumbers): lettura [n] -> [n][byte], scrittura [n][byte]; una
    /// cella o un valore d'asse occupa 2 byte.
    /// </summary>
    public abstract class ComunicationBase : IDisposable
    {
        #region Trasporto (sottoclassi)

        /// <summary>
        /// Invia il frame, con tiB ms di pausa tra i byte.
        /// </summary>
        protected abstract EnumErrCom SendByte(byte[] msg, int tiB, ref string errMsg);

        /// <summary>
        /// Legge i byte disponibili (anche nessuno).
        /// </summary>
        protected abstract EnumErrCom ReadByte(ref byte[] msg, ref string errMsg);

        public abstract bool PortOpen();

        public abstract EnumErrCom ApriPorta(string port);

        public abstract EnumErrCom PortClose();

        #endregion

        #region Protocollo

        /// <summary>
        /// Comandi inviati prima che i dati della centralina siano caricati (la CommandList e'
        /// vuota fino a Dispaccio.Init): lettura versione e password.
        /// </summary>
        private const byte CodiceReadVers = 0x10;
        private const byte CodicePassword = 0x17;

        /// <summary>
        /// La risposta a CMD_READ_VERS: 46 byte di identificativo firmware (il cui testo esadecimale
        /// e' Firmware.CodFirmware), poi il codice di maschiatura in ASCII.
        /// </summary>
        private const int LunghezzaFirmware = 46;

        private const int DimensionePorzione = 128;

        /// <summary>
        /// Tempi usati senza messaggio (identificazione, frame diretti) o quando manca il Superset.
        /// </summary>
        private static readonly Superset SupersetBase = new Superset() { tiB = 0, tUendTx = 0, tBendTx = 0, tUGlb = 100, tBGlb = 300, nErrTout = 3, nErrCK = 3 };

        #endregion

        #region Stato interno

        private readonly object lineaLock = new object();
        private readonly object codaLock = new object();
        private readonly Queue<KeyValuePair<Operation, Action>> coda = new Queue<KeyValuePair<Operation, Action>>();
        private readonly TimerApi orologioBase = new TimerApi();
        private volatile Thread threadMotore;
        private volatile bool pollingAttivo;
        private int richiesteInAttesa;
        private int indicePolling;
        private Logging log;
        private bool passwordRichiesta;
        private Firmware firmwareLetto;

        #endregion

        #region Stato

        /// <summary>
        /// Scrive i frame nel log.
        /// </summary>
        public bool UseLog { get; set; }

        public EnumComunicationType ComunicationType { get; set; }

        public int ReconnectTryCounter { get; set; }

        /// <summary>
        /// Orologio usato per misurare i tempi della comunicazione.
        /// </summary>
        public TimerApi TimerApi { get; set; }

        /// <summary>
        /// Operazioni (mappe, flash) in attesa di esecuzione.
        /// </summary>
        public List<Operation> OperationsToDo { get; } = new List<Operation>();

        /// <summary>
        /// Timeout adattivo in discesa: a ogni risposta arrivata entro meta' dell'attesa, l'attesa
        /// del Superset del messaggio scende di 1 ms.
        /// </summary>
        public bool regulateTimeOutDown { get; set; }

        /// <summary>
        /// Ultima risposta ricevuta (decifrata).
        /// </summary>
        public byte[] msgReceived { get; set; } = new byte[0];

        /// <summary>
        /// Frame pronto di richiesta della versione firmware.
        /// </summary>
        public byte[] MsgRequestFWVers
        {
            get { return ComponiFrame(CodiceReadVers, new byte[0]); }
        }

        #endregion

        #region Connessione e polling

        /// <summary>
        /// Apre la sessione e identifica la centralina: chiede la versione (CMD_READ_VERS), cerca
        /// firmware e maschiatura, poi carica i dati (Dispaccio.Init, InizializzaParametri), legge
        /// una volta i messaggi e avvia il polling. ERR250: la centralina vuole la password
        /// (VerificaPassword); ERR249: firmware da aggiornare; ERR254: centralina sconosciuta;
        /// ERR248: la centralina ha smesso di rispondere dopo l'identificazione.
        /// </summary>
        public EnumErrCom ComunicationStart()
        {
            ComunicationStop(true);
            if (!PortOpen())
            {
                return EnumErrCom.PortaNonAperta;
            }

            passwordRichiesta = false;
            firmwareLetto = null;
            byte[] risposta = null;
            EnumErrCom err = EnumErrCom.TIMEOUT_RECEIVE;
            lock (lineaLock)
            {
                // Dopo la scrittura del firmware la centralina riparte: qualche tentativo in piu'.
                for (int i = 0; i < 3 && err == EnumErrCom.TIMEOUT_RECEIVE; i++)
                {
                    err = Scambio(MsgRequestFWVers, SupersetBase, out risposta);
                }
            }
            if (err != EnumErrCom.OK)
            {
                return err;
            }

            byte[] versione = Dati(risposta);
            if (versione.Length < LunghezzaFirmware)
            {
                return EnumErrCom.ERR254;
            }
            Dispaccio.Instance.MCUFWVers = versione;
            string codFirmware = SELTEFENConvert.ByteArrayToSingleLineString(versione.Take(LunghezzaFirmware).ToArray());
            string maschera = SELTEFENConvert.ByteArrayToString(versione.Skip(LunghezzaFirmware).ToArray()).TrimEnd('\0');
            firmwareLetto = Dispaccio.Instance.FirmwarerList.LastOrDefault(x => x.CodFirmware == codFirmware);
            Masking masking = Dispaccio.Instance.MaskingList.FirstOrDefault(x => x.TextCode == maschera);
            if (masking == null)
            {
                return EnumErrCom.ERR254;
            }
            masking.MaskTextRead = maschera;

            var firmManager = Dispaccio.Instance.ViewModelOneInstance?.FirmManager;
            if (firmManager != null)
            {
                firmManager.FirmwareInUse = firmwareLetto;
                firmManager.MaskRead = masking;
                firmManager.FirmwareMissed = firmwareLetto == null;
            }

            if (risposta[ConstComm.POS_ESITO] == (byte)EnumErrEsitoCmd.ESITO_KEYERR)
            {
                passwordRichiesta = true;
                return EnumErrCom.ERR250;
            }

            // Firmware che il programma non conosce: si puo' solo aggiornarlo.
            if (firmwareLetto == null)
            {
                CheckHasFirmwareUpdate();
                return EnumErrCom.ERR249;
            }

            return CompletaAvvio();
        }

        /// <summary>
        /// Invia alla centralina la password (CMD_PSW_ACCESS, i caratteri come byte) chiesta da
        /// ComunicationStart con ERR250; se la centralina l'accetta completa l'avvio della sessione.
        /// OK: accettata; ERR252: password errata; altrimenti l'errore di linea. Il polling lo avvia
        /// il chiamante (Dispaccio.PasswordECUVerifyAccess, poi la ricerca della connessione).
        /// </summary>
        public EnumErrCom VerificaPassword(string password)
        {
            EnumErrCom err = ConLinea(() => Scambio(ComponiFrame(CodicePassword, SELTEFENConvert.StringToByteArray(password ?? string.Empty)), SupersetBase, out byte[] risposta));
            if (err != EnumErrCom.OK)
            {
                return err;
            }
            if (msgReceived[ConstComm.POS_ESITO] != (byte)EnumErrEsitoCmd.ESITO_OK)
            {
                return EnumErrCom.ERR252;
            }

            if (passwordRichiesta && firmwareLetto != null)
            {
                passwordRichiesta = false;
                err = CompletaAvvio();
                if (err == EnumErrCom.ERR249)
                {
                    err = EnumErrCom.OK;
                }
            }
            return err;
        }

        /// <summary>
        /// Carica i dati della centralina riconosciuta, legge una volta i messaggi ciclici e avvia
        /// il polling (non con ERR249, che lascia la scelta al chiamante).
        /// </summary>
        private EnumErrCom CompletaAvvio()
        {
            Dispaccio.Instance.Init();
            Dispaccio.Instance.InizializzaParametri(string.Empty);

            EnumErrCom err = EnumErrCom.OK;
            lock (lineaLock)
            {
                foreach (Message m in Dispaccio.Instance.MessageList.ToList())
                {
                    if (m.LastRead == null)
                    {
                        m.LastRead = new byte[DimensioneDati(ParametriDi(m))];
                    }
                    if (m.CodCommandRead != null && (m.LoopType == (int)EnumMessageLoopType.Always || m.LoopType == (int)EnumMessageLoopType.OneTime))
                    {
                        err = EseguiMessaggio(m, true, false, out EnumErrEsitoCmd esito);
                        if (err != EnumErrCom.OK)
                        {
                            return EnumErrCom.ERR248;
                        }
                    }
                }
            }

            List<byte> uid = new List<byte>();
            MessageParameter mpUid;
            while ((mpUid = Dispaccio.Instance.GetMessageParameter("MCU_UID_" + uid.Count.ToString("00"))) != null)
            {
                uid.Add((byte)SELTEFENConvert.ToInt32(mpUid.Valore));
            }
            Dispaccio.Instance.MCUID = uid.ToArray();

            ImpostaModo(EnumWorkingMode.Online);
            ReconnectTryCounter = 0;

            if (CheckHasFirmwareUpdate() && Dispaccio.Instance.ViewModelOneInstance.FirmManager.UpdateFirmwareType == EnumFirmwareUpdateType.Mandatory)
            {
                return EnumErrCom.ERR249;
            }
            StartPollingProcess(true);
            return EnumErrCom.OK;
        }

        /// <summary>
        /// Chiude la sessione: ferma polling e operazioni; con attendi aspetta la fine del thread
        /// del motore (mai dal thread stesso, da cui arrivano gli errori di comunicazione).
        /// </summary>
        public void ComunicationStop(bool attendi = true)
        {
            pollingAttivo = false;
            Thread thread;
            lock (codaLock)
            {
                coda.Clear();
                OperationsToDo.Clear();
                thread = threadMotore;
                threadMotore = null;
            }
            if (attendi && thread != null && thread != Thread.CurrentThread)
            {
                thread.Join();
            }
        }

        /// <summary>
        /// Avvia (o riprende) il polling di Dispaccio.MessageList; con ricomincia il giro riparte e
        /// ogni messaggio e' letto subito. Falso se la porta e' chiusa.
        /// </summary>
        public bool StartPollingProcess(bool ricomincia = true)
        {
            if (!PortOpen())
            {
                return false;
            }
            if (ricomincia)
            {
                Dispaccio.Instance.MessageList.ForEach(x => x.RepeatCount = 0);
                indicePolling = 0;
            }
            pollingAttivo = true;
            AvviaMotore();
            return true;
        }

        /// <summary>
        /// Sospende il polling e attende il frame in corso; con attendiOperazioni anche le
        /// operazioni in coda. Vero se il polling era attivo.
        /// </summary>
        public bool StopPollingProcess(bool attendiOperazioni = false)
        {
            bool eraAttivo = pollingAttivo;
            pollingAttivo = false;
            if (attendiOperazioni && Thread.CurrentThread != threadMotore)
            {
                while (OperationsToDo.Count > 0 && threadMotore != null)
                {
                    Thread.Sleep(5);
                }
            }
            lock (lineaLock)
            {
            }
            return eraAttivo;
        }

        /// <summary>
        /// Chiude la porta e passa al lavoro senza centralina.
        /// </summary>
        public void GoOffline()
        {
            ComunicationStop(true);
            if (PortOpen())
            {
                PortClose();
            }
            ImpostaModo(EnumWorkingMode.Offline);
        }

        /// <summary>
        /// Lavoro dimostrativo senza centralina (menu DEMO=#=codice|M o |R): carica i dati del
        /// firmware piu' recente dell'hardware indicato (24, 2N, 32, 48, 6C, 8C come nel menu) in
        /// modo mappa (M) o retta (R, MAT_RETTA_MASK).
        /// </summary>
        public void GoDemo(string subCmd)
        {
            string[] parti = (subCmd ?? string.Empty).Split('|');
            Func<Hardware, bool> scelta;
            switch (parti[0])
            {
                case "24": scelta = h => h.HWType == (int)Models.HW.eHWDemo.SELTEFEN24EVO; break;
                case "2N": scelta = h => h.HWType == (int)Models.HW.eHWDemo.SELTEFEN24EVO2; break;
                case "32": scelta = h => h.HWType == (int)Models.HW.eHWDemo.SELTEFEN32; break;
                case "48": scelta = h => h.HWType == (int)Models.HW.eHWDemo.SELTEFEN48OBD; break;
                case "6C": scelta = h => h.HWType == (int)Models.HW.eHWDemo.PPEI && h.NCil == 6; break;
                case "8C": scelta = h => h.HWType == (int)Models.HW.eHWDemo.PPEI && h.NCil == 8; break;
                default: return;
            }
            Firmware firmware = Dispaccio.Instance.FirmwarerList.Where(x => x.Hardware != null && scelta(x.Hardware)).OrderByDescending(x => x.Date).FirstOrDefault();
            if (firmware == null)
            {
                return;
            }

            GoOffline();
            var firmManager = Dispaccio.Instance.ViewModelOneInstance.FirmManager;
            firmManager.FirmwareInUse = firmware;
            firmManager.MaskRead = Dispaccio.Instance.MaskingList.FirstOrDefault(x => x.HardwareId == firmware.HardwareId);
            firmManager.FirmwareMissed = false;
            Dispaccio.Instance.Init();
            Dispaccio.Instance.InizializzaParametri(string.Empty);
            Dispaccio.Instance.MessageList.ForEach(x => x.LastRead = new byte[128]);
            MessageParameter retta = Dispaccio.Instance.GetMessageParameter("MAT_RETTA_MASK");
            if (retta != null)
            {
                retta.paraValueFromPC = parti.Length > 1 && parti[1] == "R" ? 1 : 0;
                retta.ImpostaNuovoValore();
                retta.DoChangeEvent(true);
            }
            Dispaccio.Instance.CommonUseIntance?.RefreshMainWindow(true);
        }

        /// <summary>
        /// Vero se per l'hardware della centralina c'e' un firmware piu' recente di quello in uso
        /// (FirmManager.FirmwareLastAvail); UpdateFirmwareType dice se e' obbligatorio, e lo e'
        /// sempre per un firmware che il programma non conosce.
        /// </summary>
        public bool CheckHasFirmwareUpdate()
        {
            var firmManager = Dispaccio.Instance.ViewModelOneInstance?.FirmManager;
            if (firmManager == null)
            {
                return false;
            }
            firmManager.Init();
            if (firmManager.FirmwareInUse == null && firmManager.FirmwareLastAvail != null)
            {
                firmManager.UpdateFirmwareType = EnumFirmwareUpdateType.Mandatory;
            }
            return firmManager.UpdateFirmwareType != EnumFirmwareUpdateType.None;
        }

        #endregion

        #region Messaggi

        /// <summary>
        /// Sospende il polling, invia il messaggio (o comando) indicato e ne attende la risposta.
        /// Un messaggio con valori da PC (paraValueFromPC) o senza lettura si scrive, poi si rilegge;
        /// con rispostaDallaScrittura (scambi OBD) i valori sono quelli della risposta alla
        /// scrittura. Con forzaEvento i parametri avvisano gli osservatori anche se invariati.
        /// Restituisce l'ESITO della centralina.
        /// </summary>
        public EnumErrEsitoCmd ExecuteLockingMessage(string codMessageOrCommand, bool forzaEvento = false, bool rispostaDallaScrittura = false)
        {
            return ConLinea(() =>
            {
                Message m = Messaggio(codMessageOrCommand);
                if (m != null)
                {
                    EseguiMessaggio(m, forzaEvento, rispostaDallaScrittura, out EnumErrEsitoCmd esito);
                    return esito;
                }
                Command c = Dispaccio.Instance.CommandList.FirstOrDefault(x => x.Name == codMessageOrCommand);
                if (c == null)
                {
                    return EnumErrEsitoCmd.NonEseguito;
                }
                EnumErrCom err = Scambio(ComponiFrame(Convert.ToByte(c.CommandCode, 16), new byte[0]), SupersetBase, out byte[] risposta);
                return err == EnumErrCom.OK ? (EnumErrEsitoCmd)risposta[ConstComm.POS_ESITO] : Esito(err);
            });
        }

        /// <summary>
        /// Invia un frame gia' composto e ne mette la risposta in msgReceived.
        /// </summary>
        public EnumErrEsitoCmd DirecSendToECU(byte[] frame)
        {
            return ConLinea(() =>
            {
                EnumErrCom err = Scambio(frame, SupersetBase, out byte[] risposta);
                return err == EnumErrCom.OK ? (EnumErrEsitoCmd)risposta[ConstComm.POS_ESITO] : Esito(err);
            });
        }

        /// <summary>
        /// Come DirecSendToECU(byte[]), un carattere per byte.
        /// </summary>
        public EnumErrEsitoCmd DirecSendToECU(string frame)
        {
            return DirecSendToECU(SELTEFENConvert.StringToByteArray(frame));
        }

        /// <summary>
        /// Scrive subito un parametro, fuori dalla coda Plist, e ne rilegge il messaggio; senza
        /// centralina il valore e' solo impostato.
        /// </summary>
        public void RichiestaAggiornamentoParametro(object value, string paramName)
        {
            MessageParameter mp = Dispaccio.Instance.GetMessageParameter(paramName);
            if (mp == null)
            {
                return;
            }
            mp.paraValueFromPC = value;
            if (!PortOpen())
            {
                mp.ImpostaNuovoValore();
                mp.DoChangeEvent(true);
                return;
            }
            RichiestaAggiornamentoMessaggio(mp.CodMessage, true);
        }

        /// <summary>
        /// Esegue subito il messaggio: scrive i valori da PC in attesa (Plist), poi lo rilegge.
        /// </summary>
        public void RichiestaAggiornamentoMessaggio(string codMessage, bool forzaEvento)
        {
            Message m = Messaggio(codMessage);
            if (m != null)
            {
                ConLinea(() => EseguiMessaggio(m, forzaEvento, false, out EnumErrEsitoCmd esito));
            }
        }

        public void RichiestaAggiornamentoMessaggioGiotto(string codMessage, bool forzaEvento)
        {
            RichiestaAggiornamentoMessaggio(codMessage, forzaEvento);
        }

        #endregion

        #region Mappe

        public void ReadMap(string codMap)
        {
            Accoda(Operation.OpTypeEnum.ReadOne, () => LeggiMappa(codMap, false));
        }

        public void ReadMapAndAxis(string codMap)
        {
            Accoda(Operation.OpTypeEnum.ReadOne, () => LeggiMappa(codMap, true));
        }

        /// <summary>
        /// Scrive la mappa (le porzioni cambiate o tutte) e la rilegge; chiude poi il messaggio di
        /// attesa aperto dal chiamante.
        /// </summary>
        public void WriteMap(string codMap, bool writeAll)
        {
            Accoda(Operation.OpTypeEnum.WMAP, () => ScriviMappa(codMap, writeAll));
            Accoda(Operation.OpTypeEnum.ReadOne, () =>
            {
                LeggiMappa(codMap, false);
                Dispaccio.Instance.CommonUseIntance?.UpdateMSGClose();
            });
        }

        public void WriteMapLocking(string codMap, bool writeAll)
        {
            ConLinea(() => ScriviMappa(codMap, writeAll));
        }

        public void WriteAxis(string codMap)
        {
            Accoda(Operation.OpTypeEnum.WMAP, () => ScriviAssi(codMap));
            Accoda(Operation.OpTypeEnum.ReadOne, () =>
            {
                LeggiAssi(codMap, true);
                Dispaccio.Instance.CommonUseIntance?.UpdateMSGClose();
            });
        }

        public void WriteAxisLocking(string codMap, bool rileggi)
        {
            ConLinea(() =>
            {
                bool ok = ScriviAssi(codMap);
                if (rileggi)
                {
                    LeggiAssi(codMap, true);
                }
                return ok;
            });
        }

        public void EraseMap(string codMap)
        {
            Accoda(Operation.OpTypeEnum.WMAP, () =>
            {
                Map map = Mappa(codMap);
                byte? cmd = Codice(map?.CodCommandErase);
                if (cmd != null)
                {
                    Scambio(ComponiFrame(cmd.Value, new byte[0]), SupersetDi(codMap), out byte[] risposta);
                }
            });
            Accoda(Operation.OpTypeEnum.ReadOne, () => LeggiMappa(codMap, false));
        }

        /// <summary>
        /// Riscrive assi e mappa (gia' riportati ai valori di default dal chiamante) e li rilegge.
        /// </summary>
        public void RestoreMapandAxis(string codMap)
        {
            Accoda(Operation.OpTypeEnum.WMAP, () =>
            {
                ScriviAssi(codMap);
                ScriviMappa(codMap, true);
            });
            Accoda(Operation.OpTypeEnum.ReadOne, () => LeggiMappa(codMap, true));
        }

        public void RestoreAxis(string codMap)
        {
            Accoda(Operation.OpTypeEnum.WMAP, () => ScriviAssi(codMap));
            Accoda(Operation.OpTypeEnum.ReadOne, () => LeggiAssi(codMap, true));
        }

        /// <summary>
        /// Celle (ed eventualmente assi) dalla centralina in dataOriginalFromEcu: righe = asse Y,
        /// colonna 0 = intestazione, colonne 1.. = asse X.
        /// </summary>
        private bool LeggiMappa(string codMap, bool conAssi)
        {
            Map map = Mappa(codMap);
            byte? cmd = Codice(Messaggio(codMap)?.CodCommandRead);
            if (map == null || cmd == null)
            {
                return false;
            }
            byte[] celle = LeggiPorzioni(cmd.Value, map.xAxisLength * map.yAxisLength * 2, SupersetDi(codMap));
            if (celle == null)
            {
                return false;
            }
            if (map.dataOriginalFromEcu == null)
            {
                map.Init();
            }
            DataTable tabella = map.dataOriginalFromEcu;
            for (int r = 0; r < map.yAxisLength && r < tabella.Rows.Count; r++)
            {
                for (int c = 0; c < map.xAxisLength && c + 1 < tabella.Columns.Count; c++)
                {
                    tabella.Rows[r][c + 1] = Parola(celle, (r * map.xAxisLength + c) * 2, map.SignedValues);
                }
            }
            if (conAssi)
            {
                LeggiAssi(codMap, false);
            }
            map.DoChangeEvent();
            return true;
        }

        private bool ScriviMappa(string codMap, bool tutto)
        {
            Map map = Mappa(codMap);
            byte? cmd = Codice(map?.CodCommandWrite);
            if (cmd == null || map.dataToUse == null)
            {
                return false;
            }
            // Come nel lavoro senza centralina: ricalcolo e copia per l'annulla.
            map.RecalcMap();
            map.dataUndo = map.dataOriginalFromEcu?.Copy();
            byte[] precedenti = map.dataOriginalFromEcu == null ? null : Celle(map, map.dataOriginalFromEcu);
            return ScriviPorzioni(cmd.Value, Celle(map, map.dataToUse), tutto ? null : precedenti, SupersetDi(codMap));
        }

        private bool LeggiAssi(string codMap, bool avvisa)
        {
            Map map = Mappa(codMap);
            if (map == null)
            {
                return false;
            }
            byte? cmdX = Codice(map.CodCommandReadAxisX);
            byte? cmdY = Codice(map.CodCommandReadAxisY);
            byte[] x = cmdX == null ? null : LeggiPorzioni(cmdX.Value, map.xAxisConversionLength * 2, SupersetDi(codMap));
            byte[] y = cmdY == null ? null : LeggiPorzioni(cmdY.Value, map.yAxisConversionLength * 2, SupersetDi(codMap));
            if (x != null)
            {
                map.xAxisConversion = Enumerable.Range(0, map.xAxisConversionLength).ToDictionary(i => i * map.xAxisMultiplier, i => Parola(x, i * 2, true));
            }
            if (y != null)
            {
                map.yAxisConversion = Enumerable.Range(0, map.yAxisConversionLength).ToDictionary(i => i * map.yAxisMultiplier, i => Parola(y, i * 2, true));
            }
            if (avvisa)
            {
                map.DoChangeEvent();
            }
            return x != null || y != null;
        }

        private bool ScriviAssi(string codMap)
        {
            Map map = Mappa(codMap);
            if (map == null)
            {
                return false;
            }
            bool ok = true;
            byte? cmdX = Codice(map.CodCommandWriteAxisX);
            byte? cmdY = Codice(map.CodCommandWriteAxisY);
            if (cmdX != null)
            {
                ok &= ScriviPorzioni(cmdX.Value, Parole(map.xAxisConversion, map.xAxisConversionLength, map.xAxisMultiplier), null, SupersetDi(codMap));
            }
            if (cmdY != null)
            {
                ok &= ScriviPorzioni(cmdY.Value, Parole(map.yAxisConversion, map.yAxisConversionLength, map.yAxisMultiplier), null, SupersetDi(codMap));
            }
            return ok;
        }

        /// <summary>
        /// Legge lunghezza byte a porzioni: richiesta [n], risposta [n][fino a 128 byte].
        /// </summary>
        private byte[] LeggiPorzioni(byte cmd, int lunghezza, Superset ss)
        {
            byte[] memoria = new byte[lunghezza];
            for (int p = 0; p * DimensionePorzione < lunghezza; p++)
            {
                EnumErrCom err = Scambio(ComponiFrame(cmd, new byte[] { (byte)p }), ss, out byte[] risposta);
                byte[] dati = err == EnumErrCom.OK ? Dati(risposta) : null;
                if (dati == null || risposta[ConstComm.POS_ESITO] != (byte)EnumErrEsitoCmd.ESITO_OK || dati.Length < 1 || dati[0] != p)
                {
                    return null;
                }
                Array.Copy(dati, 1, memoria, p * DimensionePorzione, Math.Min(dati.Length - 1, lunghezza - p * DimensionePorzione));
            }
            return memoria;
        }

        /// <summary>
        /// Scrive a porzioni [n][fino a 128 byte]; con precedenti salta le porzioni invariate.
        /// </summary>
        private bool ScriviPorzioni(byte cmd, byte[] memoria, byte[] precedenti, Superset ss)
        {
            for (int p = 0; p * DimensionePorzione < memoria.Length; p++)
            {
                byte[] parte = memoria.Skip(p * DimensionePorzione).Take(DimensionePorzione).ToArray();
                if (precedenti != null && precedenti.Skip(p * DimensionePorzione).Take(DimensionePorzione).SequenceEqual(parte))
                {
                    continue;
                }
                EnumErrCom err = Scambio(ComponiFrame(cmd, new byte[] { (byte)p }.Concat(parte).ToArray()), ss, out byte[] risposta);
                if (err != EnumErrCom.OK || risposta[ConstComm.POS_ESITO] != (byte)EnumErrEsitoCmd.ESITO_OK)
                {
                    return false;
                }
            }
            return true;
        }

        private static byte[] Celle(Map map, DataTable tabella)
        {
            byte[] memoria = new byte[map.xAxisLength * map.yAxisLength * 2];
            for (int r = 0; r < map.yAxisLength && r < tabella.Rows.Count; r++)
            {
                for (int c = 0; c < map.xAxisLength && c + 1 < tabella.Columns.Count; c++)
                {
                    int valore = SELTEFENConvert.ToInt32(tabella.Rows[r][c + 1]);
                    memoria[(r * map.xAxisLength + c) * 2] = (byte)valore;
                    memoria[(r * map.xAxisLength + c) * 2 + 1] = (byte)(valore >> 8);
                }
            }
            return memoria;
        }

        private static byte[] Parole(Dictionary<int, int> valori, int quanti, int passo)
        {
            byte[] memoria = new byte[quanti * 2];
            for (int i = 0; i < quanti; i++)
            {
                valori.TryGetValue(i * passo, out int valore);
                memoria[i * 2] = (byte)valore;
                memoria[i * 2 + 1] = (byte)(valore >> 8);
            }
            return memoria;
        }

        private static int Parola(byte[] memoria, int posizione, bool conSegno)
        {
            int valore = memoria[posizione] | memoria[posizione + 1] << 8;
            return conSegno ? (short)valore : valore;
        }

        #endregion

        #region Scambio dei frame

        /// <summary>
        /// Esegue un messaggio gia' sotto lineaLock; il risultato e' quello della linea, l'ESITO
        /// quello della centralina (o l'errore di linea tradotto).
        /// </summary>
        private EnumErrCom EseguiMessaggio(Message m, bool forzaEvento, bool rispostaDallaScrittura, out EnumErrEsitoCmd esito)
        {
            List<MessageParameter> parametri = ParametriDi(m);
            Superset ss = m.Superset ?? SupersetBase;
            byte? scrivi = Codice(m.CodCommandWrite);
            byte? leggi = Codice(m.CodCommandRead);
            EnumErrCom err;
            byte[] risposta;
            esito = EnumErrEsitoCmd.NonEseguito;

            if (scrivi != null && (leggi == null || parametri.Any(x => x.paraValueFromPC != null)))
            {
                err = Scambio(ComponiFrame(scrivi.Value, DatiDaScrivere(m, parametri)), ss, out risposta);
                parametri.ForEach(x => x.paraValueFromPC = null);
                esito = err == EnumErrCom.OK ? (EnumErrEsitoCmd)risposta[ConstComm.POS_ESITO] : Esito(err);
                if (err != EnumErrCom.OK || esito != EnumErrEsitoCmd.ESITO_OK)
                {
                    return err;
                }
                if (rispostaDallaScrittura || leggi == null)
                {
                    if (Dati(risposta).Length > 0)
                    {
                        Distribuisci(m, parametri, Dati(risposta), forzaEvento);
                    }
                    return err;
                }
            }
            if (leggi == null)
            {
                return EnumErrCom.OK;
            }

            err = Scambio(ComponiFrame(leggi.Value, new byte[0]), ss, out risposta);
            esito = err == EnumErrCom.OK ? (EnumErrEsitoCmd)risposta[ConstComm.POS_ESITO] : Esito(err);
            if (esito == EnumErrEsitoCmd.ESITO_OK)
            {
                Distribuisci(m, parametri, Dati(risposta), forzaEvento);
            }
            return err;
        }

        /// <summary>
        /// Il payload del messaggio come la centralina lo tiene (LastRead) con sopra i valori da PC.
        /// </summary>
        private static byte[] DatiDaScrivere(Message m, List<MessageParameter> parametri)
        {
            byte[] dati = new byte[DimensioneDati(parametri)];
            if (m.LastRead != null)
            {
                Array.Copy(m.LastRead, dati, Math.Min(m.LastRead.Length, dati.Length));
            }
            foreach (MessageParameter mp in parametri.Where(x => x.paraValueFromPC != null))
            {
                long valore = (long)Math.Round(SELTEFENConvert.ToDecimal(mp.paraValueFromPC));
                for (int i = 0; i < mp.Length; i++)
                {
                    dati[mp.Position + i] = (byte)(valore >> (8 * i));
                }
            }
            return dati;
        }

        /// <summary>
        /// Mette il payload in LastRead e in ogni parametro (Valore: byte se di un byte, altrimenti
        /// int), poi ne avvisa gli osservatori.
        /// </summary>
        private static void Distribuisci(Message m, List<MessageParameter> parametri, byte[] dati, bool forzaEvento)
        {
            m.LastRead = dati;
            foreach (MessageParameter mp in parametri)
            {
                if (mp.Position + mp.Length > dati.Length)
                {
                    continue;
                }
                if (mp.Length == 1)
                {
                    mp.Valore = dati[mp.Position];
                }
                else
                {
                    int valore = 0;
                    for (int i = mp.Length - 1; i >= 0; i--)
                    {
                        valore = valore << 8 | dati[mp.Position + i];
                    }
                    mp.Valore = valore;
                }
                mp.DoChangeEvent(forzaEvento);
            }
        }

        /// <summary>
        /// Un frame e la sua risposta, sotto lineaLock: svuota l'ingresso, invia, attende la
        /// risposta entro tUGlb (tBGlb su Bluetooth) riunendo i pezzi in cui arriva, ne controlla
        /// lunghezza, XOR e comando. Ripete fino a nErrTout timeout (di invio o di risposta) o
        /// nErrCK checksum errati.
        /// </summary>
        private EnumErrCom Scambio(byte[] frame, Superset ss, out byte[] risposta)
        {
            bool bluetooth = ComunicationType == EnumComunicationType.Bluetooth;
            int attesa = (bluetooth ? ss.tBGlb ?? SupersetBase.tBGlb : ss.tUGlb ?? SupersetBase.tUGlb).Value;
            int fineInvio = (bluetooth ? ss.tBendTx : ss.tUendTx) ?? 0;
            int erroriTimeout = 0, erroriChecksum = 0;
            string errMsg = string.Empty;
            risposta = null;

            while (true)
            {
                byte[] scarto = new byte[0];
                do
                {
                    ReadByte(ref scarto, ref errMsg);
                }
                while (scarto.Length > 0);

                Log("TX", frame);
                EnumErrCom err = SendByte(frame, ss.tiB ?? 0, ref errMsg);
                if (err != EnumErrCom.OK)
                {
                    // Un invio non riuscito a porta aperta (scaduto) conta come un timeout.
                    if (!PortOpen())
                    {
                        return err;
                    }
                    if (++erroriTimeout < (ss.nErrTout ?? SupersetBase.nErrTout))
                    {
                        continue;
                    }
                    return EnumErrCom.TIMEOUT_SEND;
                }
                if (fineInvio > 0)
                {
                    Thread.Sleep(fineInvio);
                }

                double inizio = Adesso();
                err = RiceviRisposta(frame[ConstComm.POS_CMD], inizio + attesa, out risposta);
                if (err == EnumErrCom.OK)
                {
                    Log("RX", risposta);
                    msgReceived = risposta;
                    if (regulateTimeOutDown && ss != SupersetBase && (Adesso() - inizio) * 2 < attesa)
                    {
                        if (bluetooth)
                        {
                            ss.tBGlb = attesa - 1;
                        }
                        else
                        {
                            ss.tUGlb = attesa - 1;
                        }
                    }
                    return err;
                }
                if (err == EnumErrCom.TIMEOUT_RECEIVE && ++erroriTimeout < (ss.nErrTout ?? SupersetBase.nErrTout))
                {
                    continue;
                }
                if (err == EnumErrCom.CHECKSUM_RECEIVE && ++erroriChecksum < (ss.nErrCK ?? SupersetBase.nErrCK))
                {
                    continue;
                }
                return err;
            }
        }

        /// <summary>
        /// Riunisce i pezzi della risposta (gia' decifrati dal trasporto) fino a NB + 2 byte.
        /// </summary>
        private EnumErrCom RiceviRisposta(byte cmd, double scadenza, out byte[] risposta)
        {
            List<byte> ricevuti = new List<byte>();
            string errMsg = string.Empty;
            risposta = null;
            while (Adesso() < scadenza)
            {
                byte[] pezzo = new byte[0];
                EnumErrCom err = ReadByte(ref pezzo, ref errMsg);
                if (err != EnumErrCom.OK)
                {
                    return err;
                }
                if (pezzo.Length == 0)
                {
                    Thread.Sleep(1);
                    continue;
                }
                ricevuti.AddRange(pezzo);
                while (true)
                {
                    int inizio = ricevuti.FindIndex(x => x == ConstComm.ECU1toPC || x == ConstComm.ECU2toPC);
                    ricevuti.RemoveRange(0, inizio < 0 ? ricevuti.Count : inizio);
                    if (ricevuti.Count <= ConstComm.POS_NBYTE || ricevuti.Count < ricevuti[ConstComm.POS_NBYTE] + 2)
                    {
                        break;
                    }
                    risposta = ricevuti.Take(ricevuti[ConstComm.POS_NBYTE] + 2).ToArray();
                    ricevuti.RemoveRange(0, risposta.Length);
                    if (risposta.Length <= ConstComm.POS_DATARECEIVE)
                    {
                        return EnumErrCom.NBYTE_RECEIVE;
                    }
                    if (!SELTEFENConvert.CheckCheckSum(risposta))
                    {
                        return EnumErrCom.CHECKSUM_RECEIVE;
                    }
                    // Una risposta a un comando precedente (arrivata in ritardo) si scarta.
                    if (risposta[ConstComm.POS_CMD] == cmd)
                    {
                        return EnumErrCom.OK;
                    }
                }
            }
            return EnumErrCom.TIMEOUT_RECEIVE;
        }

        private static byte[] ComponiFrame(byte cmd, byte[] dati)
        {
            byte[] frame = new byte[dati.Length + 5];
            frame[ConstComm.POS_HEADER] = ConstComm.PCtoECU;
            frame[ConstComm.POS_ID] = ConstComm.ID_ECU1;
            frame[ConstComm.POS_NBYTE] = (byte)(frame.Length - 2);
            frame[ConstComm.POS_CMD] = cmd;
            Array.Copy(dati, 0, frame, ConstComm.POS_DATASEND, dati.Length);
            frame[frame.Length - 1] = SELTEFENConvert.MakeCkSumXor(frame.Take(frame.Length - 1).ToArray());
            return frame;
        }

        /// <summary>
        /// I dati della risposta: tra ESITO e XOR.
        /// </summary>
        private static byte[] Dati(byte[] risposta)
        {
            return risposta.Skip(ConstComm.POS_DATARECEIVE).Take(risposta.Length - ConstComm.POS_DATARECEIVE - 1).ToArray();
        }

        private static EnumErrEsitoCmd Esito(EnumErrCom err)
        {
            switch (err)
            {
                case EnumErrCom.TIMEOUT_RECEIVE:
                case EnumErrCom.TIMEOUT_SEND:
                    return EnumErrEsitoCmd.TimeExpired;
                case EnumErrCom.CHECKSUM_RECEIVE:
                    return EnumErrEsitoCmd.ESITO_CKSUM;
                default:
                    return EnumErrEsitoCmd.ES_COM_ERR;
            }
        }

        #endregion

        #region Motore (polling e operazioni in coda)

        /// <summary>
        /// Esegue l'azione con la linea riservata: il polling cede il passo a chi aspetta.
        /// </summary>
        private T ConLinea<T>(Func<T> azione)
        {
            Interlocked.Increment(ref richiesteInAttesa);
            lock (lineaLock)
            {
                Interlocked.Decrement(ref richiesteInAttesa);
                return azione();
            }
        }

        private void Accoda(Operation.OpTypeEnum tipo, Action azione)
        {
            if (!PortOpen())
            {
                return;
            }
            lock (codaLock)
            {
                Operation op = new Operation() { OpType = tipo };
                OperationsToDo.Add(op);
                coda.Enqueue(new KeyValuePair<Operation, Action>(op, azione));
            }
            AvviaMotore();
        }

        private void AvviaMotore()
        {
            lock (codaLock)
            {
                if (threadMotore == null)
                {
                    threadMotore = new Thread(CicloMotore) { IsBackground = true, Name = "MotoreComunicazione" };
                    threadMotore.Start();
                }
            }
        }

        /// <summary>
        /// Il thread del motore: prima le operazioni in coda, poi un messaggio di polling alla
        /// volta. Finisce quando ComunicationStop lo sostituisce.
        /// </summary>
        private void CicloMotore()
        {
            while (threadMotore == Thread.CurrentThread)
            {
                try
                {
                    KeyValuePair<Operation, Action> prossima = default(KeyValuePair<Operation, Action>);
                    lock (codaLock)
                    {
                        if (coda.Count > 0)
                        {
                            prossima = coda.Peek();
                        }
                    }
                    if (prossima.Value != null)
                    {
                        try
                        {
                            ConLinea(() => { prossima.Value(); return true; });
                        }
                        finally
                        {
                            lock (codaLock)
                            {
                                if (OperationsToDo.Remove(prossima.Key))
                                {
                                    coda.Dequeue();
                                }
                            }
                        }
                    }
                    else if (pollingAttivo && richiesteInAttesa == 0)
                    {
                        PassoPolling();
                    }
                    else
                    {
                        Thread.Sleep(5);
                    }
                }
                catch (Exception ex)
                {
                    Dispaccio.Instance.WriteErr(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Legge il prossimo messaggio ciclico (LoopType Always, OneTime una volta) ogni RepeatRate
        /// giri, poi attende il suo Interval. Se la linea non risponde piu' ferma il polling e lo
        /// segnala (Dispaccio.OnComunicatioError: ERR19 invio, ERR20 timeout).
        /// </summary>
        private void PassoPolling()
        {
            List<Message> lista = Dispaccio.Instance.MessageList;
            if (lista.Count == 0)
            {
                Thread.Sleep(5);
                return;
            }
            if (indicePolling >= lista.Count)
            {
                indicePolling = 0;
            }
            Message m = lista[indicePolling++];
            bool ciclico = m.LoopType == (int)EnumMessageLoopType.Always || (m.LoopType == (int)EnumMessageLoopType.OneTime && m.RepeatCount == 0);
            if (m.CodCommandRead == null || !ciclico)
            {
                return;
            }
            bool tocca = m.RepeatCount % Math.Max(1, m.RepeatRate) == 0;
            m.RepeatCount++;
            if (!tocca)
            {
                return;
            }

            EnumErrCom err;
            lock (lineaLock)
            {
                if (!pollingAttivo)
                {
                    return;
                }
                err = EseguiMessaggio(m, false, false, out EnumErrEsitoCmd esito);
            }
            if (err != EnumErrCom.OK)
            {
                pollingAttivo = false;
                Dispaccio.Instance.DoComunicatioError(err == EnumErrCom.TIMEOUT_RECEIVE || err == EnumErrCom.CHECKSUM_RECEIVE ? err : EnumErrCom.ERR19);
                return;
            }
            if (m.Interval > 0)
            {
                Thread.Sleep(m.Interval.Value);
            }
        }

        #endregion

        #region Supporto

        private static Message Messaggio(string codMessage)
        {
            return Dispaccio.Instance.MessageList.FirstOrDefault(x => x.CodMessage == codMessage);
        }

        private static Map Mappa(string codMap)
        {
            return Dispaccio.Instance.Maps.FirstOrDefault(x => x.CodMap == codMap);
        }

        private static Superset SupersetDi(string codMessage)
        {
            return Messaggio(codMessage)?.Superset ?? SupersetBase;
        }

        /// <summary>
        /// Codice (byte 3 del frame) del comando con questo CodCommand; null se non c'e'.
        /// </summary>
        private static byte? Codice(string codCommand)
        {
            Command c = codCommand == null ? null : Dispaccio.Instance.CommandList.FirstOrDefault(x => x.CodCommand == codCommand);
            return c == null ? (byte?)null : Convert.ToByte(c.CommandCode, 16);
        }

        private static List<MessageParameter> ParametriDi(Message m)
        {
            return m.MessageParameters ?? Dispaccio.Instance.MessageParameterList.Where(x => x.CodMessage == m.CodMessage).ToList();
        }

        private static int DimensioneDati(List<MessageParameter> parametri)
        {
            return parametri.Count == 0 ? 0 : parametri.Max(x => x.Position + x.Length);
        }

        private static void ImpostaModo(EnumWorkingMode modo)
        {
            if (Dispaccio.Instance.ViewModelOneInstance != null)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode = modo;
            }
        }

        private double Adesso()
        {
            return (TimerApi ?? orologioBase).AbsoluteTimemSec;
        }

        private void Log(string header, byte[] frame)
        {
            if (UseLog)
            {
                if (log == null)
                {
                    log = new Logging();
                }
                log.WriteLog(header, Adesso().ToString("0"), ref frame, true, true);
            }
        }

        #endregion

        public virtual void Dispose()
        {
            ComunicationStop(true);
            if (PortOpen())
            {
                PortClose();
            }
            log?.Dispose();
            log = null;
        }
    }
}
