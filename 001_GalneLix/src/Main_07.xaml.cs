/*
 * Drives the main menu bar and the firmware-update label. Exit closes StaticInfo.MainWin. Connect
 * and Disconnect work through ucCon's checkbox. Save and Load set FileManagerSaveMode. On Loaded,
 * the language menu is built from Dispaccio's dictionary list and the menu headers are translated.
 * Refresh translates the headers again and then queues, on the dispatcher, the choice of the
 * label's translation code from the working mode and the firmware update state.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using Image = System.Windows.Controls.Image;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for Main_07.xaml
    /// </summary>
    public partial class Main_07 : UserControl, IRefresh
    {
        public Main_07()
        {
            InitializeComponent();
            // The shared flag is set as soon as the control is constructed, before Loaded runs.
            StaticInfo.ReturnTomain = true;
        }

        private void bExit_ItemClick(object sender, RoutedEventArgs e)
        {
            StaticInfo.MainWin.Close();
        }

        private void bConnetti_ItemClick(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so "!= true" also treats an indeterminate (null)
            // checkbox as disconnected. The handler is called directly because setting IsChecked
            // in code does not raise Click.
            if (ucCon.ckConnetti.IsChecked != true)
            {
                ucCon.ckConnetti.IsChecked = true;
                ucCon.ckConnetti_Click(null, null);
            }
        }

        private void bDisconnetti_ItemClick(object sender, RoutedEventArgs e)
        {
            // Only an explicit true triggers a disconnect. A null or false state leaves the
            // checkbox and the connection alone.
            if (ucCon.ckConnetti.IsChecked == true)
            {
                ucCon.ckConnetti.IsChecked = false;
                ucCon.ckConnetti_Click(null, null);
            }
        }

        /// <summary>
        /// The menu items are created first, and then all headers are filled with the current
        /// translations.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Lingue();
            TraduzioniBarra();
        }

        /// <summary>
        /// Save and Load share this one flag: true selects save mode and false selects load mode.
        /// </summary>
        private void ucPulsanteSalva_OnBtnClick(object sender, EventArgs e)
        {
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode = true;
        }

        private void ucPulsanteCarica_OnBtnClick(object sender, EventArgs e)
        {
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileManagerSaveMode = false;
        }
        public void Refresh()
        {
            // The headers are translated right away. The label update is queued with BeginInvoke,
            // so Refresh returns before the label changes.
            TraduzioniBarra();
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    // Boot mode takes precedence: the update type is not checked in that mode.
                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Boot)
                    {
                        this.lblFirmUpdate.TradCode = "txt_595";
                    }
                    else
                    {
                        switch (Dispaccio.Instance.ViewModelOneInstance.FirmManager.UpdateFirmwareType)
                        {
                            case EnumFirmwareUpdateType.Remote:
                                this.lblFirmUpdate.TradCode = "txt_018";
                                break;
                            case EnumFirmwareUpdateType.UsbFile:
                                this.lblFirmUpdate.TradCode = "txt_017";
                                break;
                            default:
                                // Under the default case, txt_494 is set only when the mode is
                                // Corretto, FirmwareLastAvail exists, and the read date is later
                                // than that entry's Date. If the read date is one day after the
                                // last available date, txt_494 is set. If any condition fails, the
                                // previous TradCode is kept.
                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Corretto
                                        && Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail != null
                                        && Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareReadDate > Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail.Date)
                                {
                                    this.lblFirmUpdate.TradCode = "txt_494";
                                }
                                break;
                        }
                    }
                }

                // This runs even when ViewModelOneInstance is null, which redraws the label with
                // its existing code.
                this.lblFirmUpdate.Refresh();
            }));
        }
        #region "Lingue & Traduzioni"
        /// <summary>
        /// Crea i menu di selezione delle lingue
        /// </summary>
        private void Lingue()
        {
            // The method returns in the designer before Dispaccio is touched.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            // Clearing the menu first stops repeated Loaded events from adding duplicate language
            // entries.
            bLingua.Items.Clear();
            for (int count = 0; count < Dispaccio.Instance.DictionarList.Count; count++)
            {
                MenuItem btn = new MenuItem();
                btn.Header = Dispaccio.Instance.DictionarList[count].Name;
                // The parameter carries the dictionary code after the "LANGUAGE=#=" prefix, for
                // the bound btnCommand to read.
                btn.CommandParameter = "LANGUAGE=#=" + Dispaccio.Instance.DictionarList[count].CodDictionar;
                // An icon is attached only when ImgName is neither null nor empty. Otherwise the
                // item shows text only.
                if (Dispaccio.Instance.DictionarList[count].ImgName != null && Dispaccio.Instance.DictionarList[count].ImgName != string.Empty)
                {
                    var assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName();
                    // For example, an ImgName of "x.png" resolves to component/Img/x.png inside
                    // this assembly's resources.
                    var uri = new Uri("pack://application:,,,/" + assemblyName.Name + ";component/Img/" + Dispaccio.Instance.DictionarList[count].ImgName);
                    BitmapImage bitmap = new BitmapImage(uri);
                    btn.Icon = new Image { Source = bitmap, Height = 20 };
                }
                // Because the binding path has no source, it resolves against the item's
                // DataContext.
                btn.SetBinding(MenuItem.CommandProperty, "btnCommand");
                bLingua.Items.Add(btn);
            }
        }

        private void TraduzioniBarra()
        {
            // Each header is looked up by its own key, so a language change only needs this method
            // to run again.
            this.bsFile.Header = Dispaccio.Instance.GetTranslation("txt_556");
            this.bExit.Header = Dispaccio.Instance.GetTranslation("menu_016");
            this.bsConnetti.Header = Dispaccio.Instance.GetTranslation("txt_557");
            this.bConnetti.Header = Dispaccio.Instance.GetTranslation("txt_558");
            this.bDisconnetti.Header = Dispaccio.Instance.GetTranslation("txt_008");
            this.bsImpostazioni.Header = Dispaccio.Instance.GetTranslation("txt_560");
            this.bLingua.Header = Dispaccio.Instance.GetTranslation("menu_007");
            this.bsAiuto.Header = Dispaccio.Instance.GetTranslation("txt_559");
            this.bIstruzioni.Header = Dispaccio.Instance.GetTranslation("txt_481");
            this.bInformazioni.Header = Dispaccio.Instance.GetTranslation("menu_017");
        }
        #endregion
    }
}
