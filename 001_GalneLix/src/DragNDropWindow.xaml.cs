/*
 * Window that accepts a dropped firmware file. On a file drop it takes the first dropped path; if
 * its extension is .mhx or .khx, it parses the file through Shared.FrmwFromString and shows the
 * description, version and date for confirmation. On a yes, it places the raw file data in the
 * firmware manager and then runs the firmware-update command. A file that fails to parse raises an
 * error box, while other extensions and non-file drops are ignored without any message.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Data;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows.Threading;
using System.Security.Principal;

using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;
using Seltefen.Models;
using System.Runtime.InteropServices.ComTypes;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for DragNDropWindow.xaml
    /// </summary>
    public partial class DragNDropWindow : Window
    {
        bool cripta = false;
        public DragNDropWindow(bool Cripta)
        {
            InitializeComponent();
            cripta = Cripta;
        }
        private void DragHere_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                DataObject o = new DataObject();
                o.GetFileDropList();

                // Assuming you have one file that you care about, pass it off to whatever
                // handling code you have defined.
                FileInfo f = new FileInfo(((string[])e.Data.GetData(DataFormats.FileDrop))[0]);

                // The comparison is case-sensitive string equality, so an extension such as .MHX
                // does not match and the drop does nothing.
                if (f.Extension == ".mhx"|| f.Extension == ".khx")
                {
                    Firmware fmw = new Shared().FrmwFromString(f.FullName, Execution.Ver);
                    // A null result means the file could not be read as firmware; the user sees a
                    // generic error and nothing is changed.
                    if (fmw != null)
                    {
                        string msg = "Dati del file: " + Environment.NewLine +
                                    "Firmware : " + fmw.Description + Environment.NewLine +
                                        "Versione : " + fmw.Version + Environment.NewLine +
                                        "Data : " + fmw.Date.ToShortDateString() + Environment.NewLine +
                                        "CONTINUARE ???? ";
                        if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(msg, (int)EnumButtonsType.SiNo) == true)
                        {
                            // The parsed raw data is handed over through the shared
                            // FirmwareLastAvail object before the command string is executed,
                            // because the command itself carries no file reference.
                            Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail.RawFile = fmw.RawFile;
                            Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=OpenFirmwareUpdate");
                        }
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Firmware Error, contact your dealer.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return;
                }
            }
        }
        /// <summary>
        /// Returns true only when the whole string is one or more hexadecimal characters (0-9, a-f,
        /// A-F): "1aF" passes, while "12 3" fails because the space is outside the allowed set.
        /// </summary>
        public static bool IsDigit(string c)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(c, @"\A\b[0-9a-fA-F]+\b\Z");
        }

    }
}
