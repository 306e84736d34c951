/*
 * Implements the serial-port transport of the communication base over a SerialPort that the
 * constructor creates. ApriPorta configures it for 38400 baud, 8 data bits, no parity, one stop
 * bit and no handshake, then opens it. SendByte encrypts outgoing data with MessageCipher and
 * ReadByte decrypts incoming data. PortClose disposes the port and sets the property to null,
 * after which ApriPorta creates a fresh one.
 */
using System;
using System.IO.Ports;
using System.Threading;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    public class SerialComunication : ComunicationBase
    {
        /// <summary>
        /// The property is public and settable, so outside code can replace it or set it to null;
        /// every method here checks it for null first.
        /// </summary>
        public SerialPort SerialPort { get; set; }

        public SerialComunication()
        {
            SerialPort = new SerialPort();
        }
        //imposta i dati e restituisca 0 -> OK
        protected override EnumErrCom SendByte(byte[] msgSend, int tiB, ref string errMsg)
        {
            try
            {
                if (SerialPort != null)
                {
                    if (SerialPort.IsOpen)
                    {
                        // Drops bytes still pending from an earlier write so they are not sent
                        // ahead of this message.
                        SerialPort.DiscardOutBuffer();
                        var fizzData = MessageCipher.CriptMsg(msgSend);
                        // With tiB at 5 and a 10-byte encrypted message, each byte waits 5 ms
                        // before it is written, the first one included, so sending takes at least
                        // 50 ms.
                        if (tiB > 0)
                        {
                            //Inserisci delay tra ogni bite
                            for (var i = 0; i < fizzData.Length; i++)
                            {
                                Thread.Sleep(tiB);
                                SerialPort.Write(fizzData, i, 1);
                            }
                        }
                        else
                        {
                            SerialPort.Write(fizzData, 0, msgSend.Length);
                        }
                        return 0;
                    }
                    return EnumErrCom.PortaNonAperta;
                }
                return EnumErrCom.PortaNonAperta;
            }
            catch (Exception exc)
            {
                if (exc != null)
                {
                    errMsg = exc.ToString();
                }
                return EnumErrCom.PortaNonAperta;
            }
        }

        /// <summary>
        /// Ritorna se porta seriale attiva
        /// </summary>
        /// <returns></returns>
        public override bool PortOpen()
        {
            return (SerialPort != null && SerialPort.IsOpen);
        }

        /// <summary>
        /// Fa pooling per chiedere se ci sono novità sulla porta e restituisce 0 in caso affermativo
        /// </summary>
        protected override EnumErrCom ReadByte(ref byte[] MsgReceive, ref string ErrMsg)
        {
            try
            {
                if (SerialPort != null && SerialPort.IsOpen)
                {
                    // The array is sized to exactly the bytes already waiting; with none waiting,
                    // the result is an empty decrypted array and the return value is still 0,
                    // while a closed port gives PortaNonAperta.
                    Array.Resize(ref MsgReceive, SerialPort.BytesToRead);
                    //Leggi solo se ci sono dati sulla porta
                    SerialPort.Read(MsgReceive, 0, MsgReceive.Length);
                    MsgReceive = MessageCipher.DecriptMsg(MsgReceive);
                    return 0;
                }
                return EnumErrCom.PortaNonAperta;
            }
            catch (Exception exc)
            {
                if (exc != null)
                {
                    ErrMsg = exc.ToString();
                }
                return EnumErrCom.PortaNonAperta;
            }
        }

        ///<summary>Apri Porta</summary>
        public override EnumErrCom ApriPorta(string NamePort)
        {
            try
            {
                if (SerialPort == null) SerialPort = new SerialPort();
                SerialPort.BaudRate = 38400;
                SerialPort.Parity = Parity.None;
                SerialPort.DataBits = 8;
                SerialPort.StopBits = StopBits.One;
                SerialPort.Handshake = Handshake.None;
                // Reads and writes give up after 50 ms, and a threshold of 1 raises DataReceived
                // for each arriving byte.
                SerialPort.ReadTimeout = 50;
                SerialPort.WriteTimeout = 50;
                SerialPort.ReceivedBytesThreshold = 1;
                // Setting PortName on a port that is already open throws, and the first catch
                // turns that into PortaNonAperta.
                SerialPort.PortName = NamePort;
            }
            catch
            {
                return EnumErrCom.PortaNonAperta;
            }

            try
            {
                // Open fails when the name is wrong or the port is in use, and that failure is
                // reported only as PortaNonAperta.
                SerialPort.Open();
            }
            catch
            {
                return EnumErrCom.PortaNonAperta;
            }
            return 0;
        }

        ///<summary>Chiudi Porta</summary>
        public override EnumErrCom PortClose()
        {
            try
            {
                if (SerialPort != null)
                {
                    if (SerialPort.IsOpen == true)
                    {
                        SerialPort.Close();
                        // The caller is held for 500 ms after closing, before the port is
                        // disposed.
                        System.Threading.Thread.Sleep(500);
                    }
                    SerialPort.Dispose();
                    SerialPort = null;
                }
                else
                {
                    // A second close after a successful one therefore returns PortaNonAperta
                    // instead of 0.
                    return EnumErrCom.PortaNonAperta;
                }
            }
            catch
            {
                return EnumErrCom.PortaNonAperta;
            }
            return 0;
        }
    }
}
