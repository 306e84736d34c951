/*
 * Sends an InjOnOff command for the clicked injector button on a new thread, only when
 * AUTOTUNESTEP converts to 0 and IsInjOnOff is not already set.
 */
using Seltefen.Common;
using System;
using System.Windows;
using Seltefen.Priv;
using System.Threading;
using System.Windows.Controls;
using Seltefen;


namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per InjectorButtonsGroupA.xaml
    /// </summary>
    public partial class InjectorButtonsGroupA : gcBase
    {

        public InjectorButtonsGroupA()
        {
            InitializeComponent();
        }


        #region BUTTON
        //----------------------Personalizzazione pulsanti------------------------
        private void ucInj_OnBtnClick(object sender, EventArgs e)
        {
            // Any AUTOTUNESTEP other than 0 makes the click do nothing.
            if (SELTEFENConvert.ToInt32((Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP as ParametroEx).Value) == 0)
            {
                ucPulsanteImg btn = (ucPulsanteImg)sender;
                // The injector id is the button name without "Btn", e.g. Btn3 gives "3" and the
                // command FUNC=#=InjOnOff#3.
                string i = btn.Name.Replace("Btn", string.Empty);
                if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsInjOnOff)
                {
                    // The command runs off the UI thread so the handler returns at once;
                    // IsInjOnOff is set there and is not cleared in this handler.
                    new Thread(() =>
                    {
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsInjOnOff = true;
                        Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=InjOnOff#" + i);
                    }).Start();
                }


            }
        }

   
        #endregion
    }
}
