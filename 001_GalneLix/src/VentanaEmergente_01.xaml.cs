/*
 * Shows two live values from the shared view model in read-only text boxes and derives extra
 * figures from them each time they change. One-way bindings with target notification raise
 * TargetUpdated on every pushed value, and the handlers recompute the derived boxes from flags and
 * values on Dispaccio.Instance.ViewModelOneInstance. Each handler first writes "---" placeholders,
 * so a cleared flag or a failed calculation leaves them visible. Label text comes from translation
 * keys, and a loop-message call runs once the window has rendered.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Lógica de interacción para VentanaEmergente_01.xaml
    /// </summary>
    public partial class VentanaEmergente_01
    {
        #region Constructor de la clase
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="VentanaEmergente_01" />.
        /// </summary>
        public VentanaEmergente_01()
        {
            InitializeComponent();
            // Bindings and labels are set up after InitializeComponent, because they use the named
            // controls it creates.
            InitBinding();
            
            // When the application defines a "StyleWindow" resource, it replaces the window's
            // Style; otherwise the default style stays.
            if (System.Windows.Application.Current.Resources["StyleWindow"] != null)
            {
                Style = (System.Windows.Style)System.Windows.Application.Current.Resources["StyleWindow"];
            }
        }
        #endregion Constructor de la clase

        #region Metodos Privados
        /// <summary>
        /// Inicializa procesamiento de Bindings.
        /// </summary>
        private void InitBinding()
        {
            // NotifyOnTargetUpdated = true makes each new ValueConverted raise TargetUpdated,
            // which drives the derived-value recalculation below.
            Binding bind = new Binding() { Source = Dispaccio.Instance.ViewModelOneInstance.TIME_ON_INJ_N0, Path = new System.Windows.PropertyPath("ValueConverted"), Mode = BindingMode.OneWay, NotifyOnTargetUpdated = true };
            text_TInjB.SetBinding(TextBox.TextProperty, bind);
            bind = new Binding() { Source = Dispaccio.Instance.ViewModelOneInstance.RIS_INJ_N0, Path = new System.Windows.PropertyPath("ValueConverted"), Mode = BindingMode.OneWay, NotifyOnTargetUpdated = true };
            text_TInjG.SetBinding(TextBox.TextProperty, bind);
            label_TInjB.Content = Dispaccio.Instance.GetTranslation("txt_449");
            label_TInjBC.Content = Dispaccio.Instance.GetTranslation("txt_093");
            label_TInjG.Content = Dispaccio.Instance.GetTranslation("txt_450");
        }

        /// <summary>
        /// Maneja el Windows despues de que su ventana es Renderizada.
        /// </summary>
        /// <param name="sender">Elemento que envia el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void DXWindow_ContentRendered(object sender, EventArgs e)
        {
            // Runs after the first render, so it sees the window's content already displayed.
            Dispaccio.Instance.CommonUseIntance.BindingsSetLoopMessage();
        }
        #endregion Metodos Privados

        #region Controles eventos

        private void text_TInjB_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            // Placeholders are written first, so any branch that is skipped or fails still shows
            // "---".
            text_TInjBC.Text = "---";
            text_DTInjBC.Text = "---";
            text_DTInjB.Text = "---";
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
            {
               // Example: a converted value of 2.0 and a PERIOD_GM of 500 give 2.0 × 100 / (500 ×
               // 0.008) = 50, shown as "50.00". The value is rounded to three places, but the
               // format prints two.
               double var_dvalue = Convert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.TIME_ON_INJ_N0.ValueConverted) * 100;
               var_dvalue = var_dvalue / (Convert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PERIOD_GM.Value) * 0.008);
               text_DTInjB.Text = Math.Round(var_dvalue, 3).ToString("0.00");

                 // Contribution figures are computed only when CONTRIB_MASK and MAXPWR_MASK are
                 // both set; otherwise their boxes keep "---".
                 if (Dispaccio.Instance.ViewModelOneInstance.CONTRIB_MASK.ValueBool &&
                    Dispaccio.Instance.ViewModelOneInstance.MAXPWR_MASK.ValueBool)
                 {
                     if (Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.ValueBool)
                     {                       
                         // Any exception in this block, including a missing map or a failed
                         // lookup, is swallowed and leaves the placeholders.
                         try
                         {
                             int indexX = 0;
                             int indexY = 0;
                             MapsData mapasCont = Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName("Contribution");
                             if (mapasCont != null)
                             {
                                 // Each axis index comes from the parameter named by the map. The
                                 // normal parameter list is checked before the EX list, and an
                                 // index stays 0 when the name is empty or found in neither list.
                                 if (mapasCont.ParaNameCurrValueX != string.Empty)
                                 {
                                     if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mapasCont.ParaNameCurrValueX) != null)
                                     {
                                        indexX = Seltefen.Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mapasCont.ParaNameCurrValueX).Value);
                                     }
                                     else if (Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(mapasCont.ParaNameCurrValueX) != null)
                                     {
                                         indexX = Seltefen.Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.
                                            GetParametroEXByName(mapasCont.ParaNameCurrValueX).Value);
                                     }
                                 }

                                 if (mapasCont.ParaNameCurrValueY != string.Empty)
                                 {
                                     if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mapasCont.ParaNameCurrValueY) != null)
                                     {
                                        indexY = Seltefen.Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(mapasCont.ParaNameCurrValueY).Value);
                                     }
                                     else if (Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(mapasCont.ParaNameCurrValueY) != null)
                                     {
                                         indexY = Seltefen.Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.
                                            GetParametroEXByName(mapasCont.ParaNameCurrValueY).Value);
                                     }
                                 }
                             }
                             // Integer division halves the X index, so 7 becomes 3.
                             if (mapasCont.UseOnlyRecuced)
                             {
                                 indexX = indexX / 2;
                             }
                             double var_ContribOninj =  mapasCont.GetCurrentPointerValue(indexX, indexY);
                             // Example: a map value of 64 gives 64 × 100 / 128 = "50.00".
                             text_DTInjBC.Text = ((var_ContribOninj*100) / 128.0).ToString("0.00");
                             // The same map value scales the converted time, so 2.0 × 64 / 128 =
                             // "1.00".
                             var_ContribOninj = Convert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.TIME_ON_INJ_N0.ValueConverted) * var_ContribOninj;
                             var_ContribOninj /= 128.0;
                             text_TInjBC.Text = var_ContribOninj.ToString("0.00");
                         }
                         catch { }
                     }
                     else
                     {
                         // Without the map, CONTRB_ONINJ is scaled instead. Example: 125 × 32 /
                         // 1000 = 4.00, and with a converted time of 8.0, 4 × 100 / 8 = "50.00".
                         var_dvalue = Convert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.CONTRB_ONINJ.Value) * 32.0 / 1000.0;
                         text_TInjBC.Text = var_dvalue.ToString("0.00");
                         var_dvalue = (var_dvalue * 100.0) / Convert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.TIME_ON_INJ_N0.ValueConverted);
                         text_DTInjBC.Text = Math.Round(var_dvalue, 3).ToString("0.00");
                     }
                 }
            }
        }

        private void text_TInjG_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            // Uses the same formula as the value above, applied to RIS_INJ_N0, and shows "---"
            // unless VK_MASK is set.
            text_DTInjG.Text = "---";
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
            {
                double var_dvalue = Convert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.RIS_INJ_N0.ValueConverted) * 100;
                var_dvalue = var_dvalue / (Convert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PERIOD_GM.Value) * 0.008);
                text_DTInjG.Text = Math.Round(var_dvalue, 3).ToString("0.00");
            }
        }
        #endregion Controles eventos
    }
}
