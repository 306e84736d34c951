/*
 * Walks the user through choosing a kit across three panels: pag1 picks the kind of kit, pag2
 * lists the kits as buttons, and pag3 picks a pressure sensor. The constructor sorts kits by their
 * MAT_RETTA_MASK value, true as line and false as table. It records the result in
 * MenuBtnManager.MapLineBothAvail (0 table only, 1 line only, 2 otherwise) and skips pag1 when
 * only one kind exists. MapLineBothSelected carries the chosen kind into PopolateCombo, which
 * fills buttons btn1 to btn9. A kit choice ends in Kit_EX.SetValore, called either directly or
 * after the sensor panel. When ECU_VERGINE reads 0 or 255 the window drops its system menu and
 * cancels closing while canClose stays false.
 */
using Seltefen;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using GalneLix;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace GalneLix
{
    public partial class FirmwareUpdateReqConfig : Window
    {
        /// <summary>
        /// Win32 index of the window style and the style bit for the title-bar system menu, which
        /// carries the close button.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x00080000;
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        /// <summary>
        /// Read by Window_Closing and set in Window_ContentRendered; it is a public field, so
        /// outside code can change it too.
        /// </summary>
        public bool canClose = false;
        /// <summary>
        /// Tag (CodKit) of the last kit button pressed; btn_OnBtnSensClick reuses it, so a kit must
        /// be clicked before a sensor.
        /// </summary>
        object selKit = null;
        private bool hasLineKit = false;
        private bool hasTableKit = false;
        /// <summary>
        /// Parameter code of MAT_RETTA_MASK, resolved once here and reused by PopolateCombo to read
        /// each kit's flag.
        /// </summary>
        private string cpRetta = string.Empty;
        public FirmwareUpdateReqConfig()
        {
            InitializeComponent();
            // The window starts on pag1; the code below may switch straight to pag2.
            this.pag2.Visibility = System.Windows.Visibility.Collapsed;
            this.pag3.Visibility = System.Windows.Visibility.Collapsed;
            this.titOp.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_486");
            cpRetta = Dispaccio.Instance.ParameterList.FirstOrDefault(x => x.Name == ParametersNameList.MAT_RETTA_MASK.ToString()).CodParameter;

            // A kit with no stored value falls back to the view model default, and an empty value
            // counts as neither kind. Both flags can end up true.
            foreach (var kit in Dispaccio.Instance.KitList)
            {
                var kitParVal = Dispaccio.Instance.Rep.GetAllKitParameterValuesByKitID(kit.CodKit);
                var val = kitParVal.FirstOrDefault(x => x.CodParameter == cpRetta)?.Value ?? Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.DefaultValue;
                if (!string.IsNullOrEmpty(val))
                {
                    if (SELTEFENConvert.ToBoolean(val))
                    {
                        hasLineKit = true;
                    }
                    else
                    {
                        hasTableKit = true;
                    }
                }
            }
            // Without any map of type Line, line kits are not offered even when some kit is
            // flagged as line.
            if (Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.Line) == null)
                hasLineKit = false;

            // An ECU_VERGINE of 0 or 255 also disables line kits unless the distribution allows
            // line reset on a brand-new ECU.
            int ecuStatus = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.Value);
            if (ecuStatus == 255 || ecuStatus == 0)
            {
                if (!Dispaccio.Instance.DistributionInUse.AllowLineResetWithBrandNewEcu)
                {
                    hasLineKit = false;
                }
            }
            // With exactly one kind available, pag1 is skipped and that kind is preselected (0
            // table, 1 line). With both kinds, or neither, MapLineBothAvail becomes 2 and pag1
            // stays visible.
            if (hasTableKit == true && hasLineKit == false)
            {
                Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothAvail = 0;
                Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothSelected = 0;
                this.pag1.Visibility = System.Windows.Visibility.Collapsed;
                this.pag2.Visibility = System.Windows.Visibility.Visible;
                this.PopolateCombo();
            }
            else if (hasTableKit == false && hasLineKit == true)
            {
                Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothAvail = 1;
                Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothSelected = 1;
                this.pag1.Visibility = System.Windows.Visibility.Collapsed;
                this.pag2.Visibility = System.Windows.Visibility.Visible;
                this.PopolateCombo();

            }
            else
            {
                Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothAvail = 2;
            }

            // Each sensor button is hidden when its sensor code is missing from the list or the
            // user's level is below UserLevelMin. Code "4" maps to btnSensPT, "2" to btnSens44 and
            // "3" to btnSens42.
            Seltefen.Models.PressureSensor PT = Dispaccio.Instance.PressureSensorList.FirstOrDefault(x => x.CodPressureSensor == "4");
            if (PT == null || PT.UserLevelMin > (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
            {
                this.btnSensPT.Visibility = System.Windows.Visibility.Hidden;
                this.btnSensPT.AlwaysVisible = false;
            }

            PT = Dispaccio.Instance.PressureSensorList.FirstOrDefault(x => x.CodPressureSensor == "2");
            if (PT == null || PT.UserLevelMin > (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
            {
                this.btnSens44.Visibility = System.Windows.Visibility.Hidden;
                this.btnSens44.AlwaysVisible = false;
            }

            PT = Dispaccio.Instance.PressureSensorList.FirstOrDefault(x => x.CodPressureSensor == "3");
            if (PT == null || PT.UserLevelMin > (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
            {
                this.btnSens42.Visibility = System.Windows.Visibility.Hidden;
                this.btnSens42.AlwaysVisible = false;
            }
        }

        /// <summary>
        /// The same ECU check as in the constructor runs after the first render, when the window
        /// handle exists for SetWindowLong. Clearing WS_SYSMENU removes the title-bar close button.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            int ecuStatus = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.Value);
            if (ecuStatus == 255 || ecuStatus == 0)
            {
                canClose = false;
                IntPtr hwnd = new WindowInteropHelper(this).Handle;

                // Aggiorna lo stile della finestra per nascondere il pulsante di chiusura
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);

                this.tit.TradCode = "txt_245";
               
            }
            else 
            {
                this.tit.TradCode = "txt_491";
                canClose = true;
            }

            this.tit.Refresh();
            this.titOp.Refresh();
        }

        /// <summary>
        /// Cancels every close attempt while canClose is false, including the system close keys.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!canClose)
            {
                e.Cancel = true;
            }
        }

        private void Mappa_OnBtnClick(object sender, EventArgs e)
        {
            // Acts only while pag1 alone is showing, and records 0 (table kits) as the choice.
            if(this.pag1.Visibility == System.Windows.Visibility.Visible && this.pag2.Visibility == System.Windows.Visibility.Collapsed && this.pag3.Visibility == System.Windows.Visibility.Collapsed)
            {
                Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothSelected = 0;
                this.pag1.Visibility = System.Windows.Visibility.Collapsed;
                this.pag2.Visibility = System.Windows.Visibility.Visible;
                this.PopolateCombo();
            }
        }

        /// <summary>
        /// Acts only while pag1 alone is showing, and records 1 (line kits) as the choice.
        /// </summary>
        private void Retta_OnBtnClick(object sender, EventArgs e)
        {
            if (this.pag1.Visibility == System.Windows.Visibility.Visible && this.pag2.Visibility == System.Windows.Visibility.Collapsed && this.pag3.Visibility == System.Windows.Visibility.Collapsed)
            {
                Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothSelected = 1;
                this.pag1.Visibility = System.Windows.Visibility.Collapsed;
                this.pag2.Visibility = System.Windows.Visibility.Visible;
                this.PopolateCombo();
            }
        }

        /// <summary>
        /// Keeps the kits whose flag matches MapLineBothSelected (false for 0, true for 1); kits
        /// with an empty value are never listed. Button btnN shows filtered kit N-1 and surplus
        /// buttons are hidden, so 4 kits leave btn1–btn4 visible and btn5–btn9 hidden. Kits past
        /// the ninth get no button.
        /// </summary>
        private void PopolateCombo()
        {
            this.titOp.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_016");

            ChildControls ch = new ChildControls();
            List<Kit> filteredKitList = new List<Kit>();
            foreach (var kit in Dispaccio.Instance.KitList)
            {
                var kitParVal = Dispaccio.Instance.Rep.GetAllKitParameterValuesByKitID(kit.CodKit);
                var val = kitParVal.FirstOrDefault(x => x.CodParameter == cpRetta)?.Value ?? Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.DefaultValue;
                if (!string.IsNullOrEmpty(val))
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothSelected == 0 && SELTEFENConvert.ToBoolean(val) == false)
                    {
                        filteredKitList.Add(kit);
                    }
                    else if (Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothSelected == 1 && SELTEFENConvert.ToBoolean(val) == true)
                    {
                        filteredKitList.Add(kit);
                    }
                }
            }

            // Runs i from 1 to 9, matching buttons btn1 to btn9 inside gridKit.
            int i = 1;
            do
            {
                var child = ch.GetChildControlByName(this.gridKit, "btn" + i.ToString());
                if (child != null)
                {
                    if (child.GetType() == typeof(ucPulsanteText))
                    {
                        if (i > filteredKitList.Count)
                            ((ucPulsanteText)child).Visibility = System.Windows.Visibility.Hidden;
                        else
                        {
                            ((ucPulsanteText)child).Visibility = System.Windows.Visibility.Visible;
                            ((ucPulsanteText)child).TradCode = filteredKitList[i - 1].Name;
                            ((ucPulsanteText)child).Tag = filteredKitList[i - 1].CodKit;
                        }
                    }
                    ((ucPulsanteText)child).Tx.lblTitle.TextAlignment = System.Windows.TextAlignment.Center;
                    ((ucPulsanteText)child).Refresh();
                }
                i++;
            }
            while (i < 10);
        }

        /// <summary>
        /// Back button: from pag3 it returns to pag2 and refills the list; from pag2 it returns to
        /// pag1 and restores the kind-choice title.
        /// </summary>
        private void ucPulsanteImgSx_OnBtnClick(object sender, EventArgs e)
        {
            if (this.pag1.Visibility == System.Windows.Visibility.Collapsed && this.pag2.Visibility == System.Windows.Visibility.Collapsed && this.pag3.Visibility == System.Windows.Visibility.Visible)
            {
                this.pag2.Visibility = System.Windows.Visibility.Visible;
                this.pag3.Visibility = System.Windows.Visibility.Collapsed;
                this.PopolateCombo();
            }
            else if (this.pag1.Visibility == System.Windows.Visibility.Collapsed && this.pag2.Visibility == System.Windows.Visibility.Visible && this.pag3.Visibility == System.Windows.Visibility.Collapsed)
            {
                this.pag1.Visibility = System.Windows.Visibility.Visible;
                this.pag2.Visibility = System.Windows.Visibility.Collapsed;
                this.titOp.lblTitle.Text = Dispaccio.Instance.GetTranslation("txt_486");
            }
        }
        
        /// <summary>
        /// When btnSens42 is the only visible sensor button, its sensor is chosen and the kit is
        /// applied at once. Otherwise, if the distribution disallows resetting the sensor
        /// selection, sensor 0 is applied with the kit. Only when resetting is allowed and pag2 is
        /// showing does the user move on to pag3.
        /// </summary>
        private void btn_OnBtnClick(object sender, EventArgs e)
        {
            selKit = ((ucPulsanteText)sender).Tag;
            if (this.btnSensPT.Visibility == System.Windows.Visibility.Hidden &&
                this.btnSens44.Visibility == System.Windows.Visibility.Hidden &&
                this.btnSens42.Visibility == System.Windows.Visibility.Visible)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor = SELTEFENConvert.ToInt32(this.btnSens42.Tag);
                Dispaccio.Instance.ViewModelOneInstance.Kit_EX.SetValore(selKit);
            }
            else
            {
                if (!Dispaccio.Instance.DistributionInUse.AllowResetSensPressSelection)
                {
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor = SELTEFENConvert.ToInt32(0);
                    Dispaccio.Instance.ViewModelOneInstance.Kit_EX.SetValore(selKit);
                }
                else
                if (this.pag1.Visibility == System.Windows.Visibility.Collapsed && this.pag2.Visibility == System.Windows.Visibility.Visible && this.pag3.Visibility == System.Windows.Visibility.Collapsed)
                {
                    this.pag2.Visibility = System.Windows.Visibility.Collapsed;
                    this.pag3.Visibility = System.Windows.Visibility.Visible;
                    this.titOp.lblTitle.Text = Dispaccio.Instance.GetTranslation("par_036");
                }
            }
        }

        /// <summary>
        /// The sensor button's Tag becomes the selected sensor before Kit_EX.SetValore applies the
        /// kit stored in selKit.
        /// </summary>
        private void btn_OnBtnSensClick(object sender, EventArgs e)
        {
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedPressureSensor = SELTEFENConvert.ToInt32(((ucPulsanteImgSopra)sender).Tag);
            Dispaccio.Instance.ViewModelOneInstance.Kit_EX.SetValore(selKit);
        }

        /// <summary>
        /// Acts only when pag2 becomes visible. BeginInvoke queues the update after the current
        /// work. The back button appears only when MapLineBothAvail is 2, since otherwise pag1 was
        /// skipped and there is nowhere to go back to.
        /// </summary>
        private void pag2_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool val = (bool)e.NewValue;
            if (val)
            {
                this.Dispatcher.BeginInvoke(new Action(()=> { 
                if (Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothAvail == 2)
                {
                    this.btnback.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.btnback.Visibility = System.Windows.Visibility.Collapsed;
                }
                }));
            }
        }
    }
}
