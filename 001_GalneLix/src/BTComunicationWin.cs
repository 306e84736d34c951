/*
 * Implements the Bluetooth transport of the communication base. OttieniListaDispositivi runs
 * discovery, sends pairing requests to matching devices, publishes every device it finds to the
 * shared device list and keeps the results in peers. ApriPorta and RimuoviDispositivoAppaiato
 * search that same array by MAC address, so discovery must run first. ApriPorta stores the
 * connection stream in aStream, which SendByte and ReadByte then use with MessageCipher until
 * PortClose disposes the client.
 */
using System;
using System.Linq;
using Seltefen;
using Seltefen.Models;
using Seltefen.Priv;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;

namespace GalneLix
{
    public class BTComunicationWin : ComunicazioneBT
    {
        /// <summary>
        /// Created by discovery or on demand by ApriPorta; it is set to null after PortClose or a
        /// failed open, and PortOpen then reports the port as closed.
        /// </summary>
        private BluetoothClient cli;
        private BluetoothDeviceInfo[] peers;
        private Guid serviceClass;
        private InTheHand.Net.BluetoothAddress addr;
        private System.Net.Sockets.NetworkStream aStream;
        /// <summary>
        /// Fixed receive buffer, so each ReadByte call takes at most 128 bytes and leaves the rest
        /// of a longer burst for later calls.
        /// </summary>
        private byte[] buffRec = new byte[128];

        public BTComunicationWin()
        {
        }

		public bool ExistDevice()
		{
			try
			{
				// A null default radio means there is no usable adapter; the catch also returns
				// false on platforms without Bluetooth support.
				return BluetoothRadio.Default != null;
			}
			catch (PlatformNotSupportedException)
			{
				return false;
			}
		}

        public override void OttieniListaDispositivi()
        {
            try
            {
                Dispaccio.Instance.ViewModelOneInstance.ListaDispositivi.ResetPresente();

                cli = new BluetoothClient();
                // The discovered devices stay in peers, where later calls look them up by MAC
                // address.
                peers = cli.DiscoverDevices().ToArray();
                for (int i = 0; i < peers.Length; i++)
                {
                    // Only devices whose name contains one of the two markers and that are not yet
                    // authenticated get a pairing request, but every device is added to the list
                    // below.
                    if (peers[i].DeviceName.Contains("Free2move") || peers[i].DeviceName.Contains("BTAUTO#"))
                    {
                        if (!peers[i].Authenticated)
                        {
                            BluetoothSecurity.PairRequest(peers[i].DeviceAddress, "0000");
                        }
                    }
                    // Id is the device's index in peers for this discovery run, so it can change
                    // between runs; the MAC string is the key that ApriPorta matches.
                    DispositivoBT dispBT = new DispositivoBT() { Id = i, Name = peers[i].DeviceName, MacAddress = peers[i].DeviceAddress.ToString(), Autenticated = peers[i].Authenticated };

                    Dispaccio.Instance.ViewModelOneInstance.ListaDispositivi.Add(dispBT);
                }
            }
            catch
            {

            }

            // This runs after the try, so the list cleanup and the finish event still happen when
            // discovery or pairing throws into the empty catch.
            Dispaccio.Instance.ViewModelOneInstance.ListaDispositivi.RimuoviDispositiviMancanti();
            DoOnFinishOttieniListaEvent();
        }

        public override EnumErrCom ApriPorta(string macAddress)
        {
            try
            {
                // The lookup only works after OttieniListaDispositivi has filled peers. Calling it
                // earlier throws and lands in the catch.
                var ad = peers.FirstOrDefault(x => x.DeviceAddress.ToString() == macAddress);
                if (ad != null)
                {
                    if (cli == null)
                    {
                        cli = new BluetoothClient();
                    }
                    // A failed connect throws into the catch, which disposes the client so that
                    // the next call builds a new one.
                    cli.Connect(ad.DeviceAddress, BluetoothService.SerialPort);
                    aStream = cli.GetStream();
                    aStream.ReadTimeout = 100;
                    return cli.Connected ? EnumErrCom.OK : EnumErrCom.PortaNonAperta;
                }
                return EnumErrCom.PortaNonAperta;
            }
            catch
            {
                cli?.Dispose();
                cli = null;
                return EnumErrCom.PortaNonAperta;
            }
        }

        ///<summary>Chiudi Porta</summary>
        public override EnumErrCom PortClose()
        {
            try
            {
                if ((cli != null))
                {
                    aStream?.Close();
                    if (cli.Connected)
                    {
                        cli.Close();
                    }
                    // cli is disposed and cleared here, so a later ApriPorta creates a new client.
                    cli.Dispose();
                    cli = null;
                }
                return EnumErrCom.OK;
            }
            catch
            {
                cli?.Dispose();
                cli = null;
                return EnumErrCom.PortaNonAperta;
            }
        }

        //* Porta Fisica *
        //imposta i dati e restituisca 0 -> OK
        protected override EnumErrCom SendByte(byte[] msgWrite, int tiB, ref string errMsg)
        {
            try
            {
                aStream.Write(MessageCipher.CriptMsg(msgWrite), 0, msgWrite.Length);
                aStream.Flush();
                return 0;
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
        /// Fa pooling per chiedere se ci sono novità sulla porta e restituisce O.K. in caso affermativo
        /// </summary>
        protected override EnumErrCom ReadByte(ref byte[] MsgReceive, ref string ErrMsg)
        {
            int len = 0;
            try
            {
                // Reads only when data is waiting; a null stream before ApriPorta throws into the
                // empty catch and leaves len at 0.
                if (aStream.CanRead && aStream.DataAvailable)
                {
                    len = aStream.Read(buffRec, 0, buffRec.Length);
                }
            }
            catch { }

            // When nothing was read, the method still returns OK, but with an empty array, so
            // callers tell "no data" by its length; 40 waiting bytes give a decrypted 40-byte
            // array.
            if (len != 0)
            {
                try
                {
                    Array.Resize(ref MsgReceive, len);
                    if (len > 0)
                    {
                        Array.Copy(buffRec, MsgReceive, len);
                        MsgReceive = MessageCipher.DecriptMsg(MsgReceive);
                    }
                    return EnumErrCom.OK;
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
            MsgReceive = Array.Empty<byte>();
            return EnumErrCom.OK;
        }

        public override bool PortOpen()
        {
            return (cli != null && cli.Connected);
        }

        public override void RimuoviDispositivoAppaiato(string macAddress)
        {
            // peers must be filled by discovery first; because there is no catch here, any
            // exception from the lookup or the removal reaches the caller.
            var ad = peers.FirstOrDefault(x => x.DeviceAddress.ToString() == macAddress);
            if (ad != null)
            {
                BluetoothSecurity.RemoveDevice(ad.DeviceAddress);
            }
        }
    }

}
