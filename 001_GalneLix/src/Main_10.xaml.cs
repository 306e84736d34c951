/*
 * Handles a single button that asks the communication engine to update four view-model messages.
 * It does this only in Corretto mode. In any other mode it shows a message box naming the current
 * mode, and no request is sent.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for Main_10.xaml
    /// </summary>
    public partial class Main_10 : UserControl
    {
        public Main_10()
        {
            this.InitializeComponent();
        }

        private void Update_Param_OnBtnClick(object sender, EventArgs e)
        {
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Corretto)
            {
                // The four requests are issued in this fixed order. Each one uses a CodMessage
                // from the view model and passes false as the second argument.
                Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoMessaggio(Dispaccio.Instance.ViewModelOneInstance.TEMPOINIETTATA_0.CodMessage, false);
                Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoMessaggio(Dispaccio.Instance.ViewModelOneInstance.VAL_PID_00.CodMessage, false);
                Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoMessaggio(Dispaccio.Instance.ViewModelOneInstance.VAL_PID_01_A.CodMessage, false);
                Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoMessaggio(Dispaccio.Instance.ViewModelOneInstance.VAL_PID_21_A.CodMessage, false);
            }
            else
            {
                // This uses the Windows Forms MessageBox, and the text includes the mode through
                // ToString().
                System.Windows.Forms.MessageBox.Show("Sono " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode.ToString() + ", solo quando sono collegato al simulatore posso aggiornare.", "Impossibile aggiornare parametri");
            }
        }
    }
}
