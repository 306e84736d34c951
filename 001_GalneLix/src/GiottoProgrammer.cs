/*
 * Shows a window that previews LED colours from a list of 16-bit config values and sends that list
 * to a device over the communication engine when a key is pressed. The constructor checks the list
 * and paints the preview through the shared SwitchRound instance. A keypress builds a fixed
 * 39-byte frame in SendCfgToSwitch and passes it to SendMsgToEcu. SendMsgToEcu pauses polling
 * around the direct send. The success and error counters are bindable through DataContext.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{

    public partial class GiottoProgrammer : Window, System.ComponentModel.INotifyPropertyChanged
    {
        private readonly byte[] baseCmd = { 0x41, 0x02, 0x25, 0xBA };
        /// <summary>
        /// Reused for every send: 4 header bytes, 2 mask bytes, 32 data bytes (16 items at two
        /// bytes each) and 1 checksum byte make 39.
        /// </summary>
        private readonly byte[] cmdToSend = new byte[39];

        private const int CfgMsgStartDataPos = 6;


        /// <summary>
        /// Each value is an index into CfgData, so it also fixes where that item sits in the frame:
        /// item i goes to bytes 6+2i and 7+2i.
        /// </summary>
        private enum CfgDataPositions
        {
            LEDReserve = 0,
            LEDOneQuarter = 1,
            LEDTwoQuarter = 2,
            LEDThreeQuarter = 3,
            LEDFourQuarter = 4,
            LEDPetrol = 5,
            LEDError = 6,
            LEDBacklight = 7,

            LightSensor = 8,
            Buzzer = 9,

            NOTImplemented_1 = 10,

            Debug = 11,
        }

        private int cfgSentSuccessfully;
        public int CfgSentSuccessfully
        {
            get => cfgSentSuccessfully;
            set
            {
                // The change event is raised only when the value really changes, so bound counters
                // refresh once per send.
                if (cfgSentSuccessfully != value)
                {
                    cfgSentSuccessfully = value;
                    OnPropertyChanged();
                }
            }
        }
        private int cfgSentError;
        public int CfgSentError
        {
            get => cfgSentError;
            set
            {
                if (cfgSentError != value)
                {
                    cfgSentError = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<UInt16> CfgData { get; }

        public GiottoProgrammer(List<UInt16> cfgData)
        {
            if (cfgData == null) { throw new ArgumentNullException("cfgData"); }
            // At least 10 items are required; the preview loop below reads only indices 0 through
            // 7.
            if (cfgData.Count <= 9) { throw new ArgumentException("Cannot send cfg, less items than needed.", "cfgData"); }

            InitializeComponent();
            DataContext = this;

            CfgSentSuccessfully = 0;
            CfgSentError = 0;
            SwitchRound.Instance.LiveUpdate = false;

            CfgData = cfgData;
            // Each entry is read as 4-bit-per-channel RGB and turned into a brush on the shared
            // SwitchRound preview.
            for (int index = 0; index <= ((int)CfgDataPositions.LEDBacklight); ++index)
            {
                SetSwitchPreviewColor((CfgDataPositions)index, GiottoColor.InstantiateFromRGB4Bit(CfgData[index]).Color);
            }

        }



        #region "INotifyPropertyChanged"

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        #endregion


        private void SetSwitchPreviewColor(CfgDataPositions position, Color color)
        {
            switch (position)
            {
                case CfgDataPositions.LEDReserve:
                    SwitchRound.Instance.LedReserve = new SolidColorBrush(color);
                    break;

                case CfgDataPositions.LEDOneQuarter:
                    SwitchRound.Instance.LedOneQuarter = new SolidColorBrush(color);
                    break;

                case CfgDataPositions.LEDTwoQuarter:
                    SwitchRound.Instance.LedTwoQuarters = new SolidColorBrush(color);
                    break;

                case CfgDataPositions.LEDThreeQuarter:
                    SwitchRound.Instance.LedThreeQuarters = new SolidColorBrush(color);
                    break;

                case CfgDataPositions.LEDFourQuarter:
                    SwitchRound.Instance.LedFourQuarters = new SolidColorBrush(color);
                    break;

                case CfgDataPositions.LEDPetrol:
                    SwitchRound.Instance.LedPetrol = new SolidColorBrush(color);
                    break;

                case CfgDataPositions.LEDError:
                    SwitchRound.Instance.LedError = new SolidColorBrush(color);
                    break;
            }
        }



        private bool SendCfgToSwitch(UInt16 whatToSend)
        {
            // A zero mask sends nothing and is reported as a failure.
            if (whatToSend == 0) { return false; }

            int index;

            // Clearing the buffer matters because the checksum is XORed into the last byte; a
            // value left from an earlier send would corrupt it.
            for (int i = 0; i < cmdToSend.Length; i++)
            { cmdToSend[i] = 0x00; }

            for (index = 0; index < baseCmd.Length; index++)
            {
                cmdToSend[index] = baseCmd[index];
            }

            // The mask is written little-endian: 0x3ff gives byte 4 = 0xFF and byte 5 = 0x03.
            cmdToSend[index] = (byte)(whatToSend & 0xff);
            index++;
            cmdToSend[index] = (byte)((whatToSend >> 8) & 0xff);
            index++;

            // Items are written little-endian from byte 6. For example, 0x0A31 gives 0x31 and then
            // 0x0A.
            for (int i = 0; i < CfgData.Count; i++)
            {
                cmdToSend[index] = (byte)(CfgData[i] & 0xff);
                index++;
                cmdToSend[index] = (byte)((CfgData[i] >> 8) & 0xff);
                index++;
            }

            // Bytes 20 and 21 hold item 7 (6 + 2×7 = 20), the LEDBacklight entry, so users below
            // level 100 send it as zero.
            if ((Int32)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < 100)
            {
                cmdToSend[20] = 0;
                cmdToSend[21] = 0;
            }

            // Byte 38 starts at zero, so after the loop it holds the XOR of bytes 0 to 37.
            index = cmdToSend.Length - 1;
            for (int i = 0; i < index; i++)
            {
                cmdToSend[index] ^= cmdToSend[i];
            }

            return SendMsgToEcu(cmdToSend);
        }

        private bool SendMsgToEcu(byte[] message)
        {
            bool res = false;

            // Nothing is sent unless the application is in CMD_PROGRAM mode, and then the result
            // stays false.
            if (message != null && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.CMD_PROGRAM)
            {
                // Polling is stopped before the direct send and started again afterwards, whether
                // or not the send succeeded.
                Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);

                if (!Dispaccio.Instance.MotoreComunicazione.PortOpen())
                {
                    // If the port is closed, it is reopened on the last COM port stored in the
                    // user profile.
                    Dispaccio.Instance.MotoreComunicazione.ApriPorta(Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);
                }
                if (Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(message) == EnumErrEsitoCmd.CMD_NO_ERROR)
                {
                    res = true;
                }
                Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
            }

            return res;
        }



        private void Window_Deactivated(object sender, EventArgs e)
        {
            Close();
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape and End close the window; any other key sends the full configuration with
            // mask 0x3ff and counts the outcome.
            if (e.Key == Key.Escape || e.Key == Key.End)
            {
                Close();
            }
            else
            {
                if (SendCfgToSwitch(0x3ff))
                {
                    CfgSentSuccessfully++;
                }
                else
                {
                    CfgSentError++;
                }
            }
        }



        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unhooking first stops the deactivation that happens during closing from calling
            // Close again on a window that is already closing.
            Deactivated -= Window_Deactivated;
        }
    }
}
