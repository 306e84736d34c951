/*
 * Lets the user pick a parameter by name, see its description, block, type, conversion, limits and
 * current value, and write a new value for it. The constructor fills the list, a selection change
 * reloads the detail labels, and the button queues the typed value in Plist, executes it, then
 * reloads the labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Seltefen;
using Seltefen.Models;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for gcWriteFentalia.xaml
    /// </summary>
    public partial class gcWriteFentalia : gcBase
    {
        public gcWriteFentalia()
        {
            InitializeComponent();
            // Only parameters with non-zero accessibility are listed; a name is added once for
            // every matching message parameter, so repeated names are kept.
            List<string> paralist = new List<string>();
            foreach (MessageParameter para in Dispaccio.Instance.MessageParameterList)
                if (para.Parameter.Accessibility != 0)
                    paralist.Add(para.Parameter.Name);
            // Names are sorted ascending with the default string comparer.
            list.ItemsSource = (from g in paralist orderby g ascending select g).ToList();
        }
        private void list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ReloadVal();
        }
        private void ReloadVal()
        {
            Parametro mpara = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(list.SelectedValue.ToString());


            // The matching MessageParameter is found by CodParameter, so it is only looked up
            // when the name lookup above succeeds.
            MessageParameter par = mpara == null ? null : (from p in Dispaccio.Instance.MessageParameterList where p.CodParameter == mpara.CodParameter select p).FirstOrDefault();

            // When no parameter has the selected name, every detail label shows "-".
            if (mpara != null)
            {
                labelDesc.Content = mpara.Description;
                labelBlocco.Content = mpara.CodMessage;
                // The type text is the EnumDescription2 of the first enum entry whose
                // IDEnumParaType equals the parameter's Type.
                labelTipo.Content = (from i in Dispaccio.Instance.Rep.GetAllEnumParameterTypes() where i.IDEnumParaType == par.Parameter.Type select i).FirstOrDefault().EnumDescription2;
                labelConv.Content = par.Parameter.ConversionModel;
                labelMin.Content = par.Parameter.MinValue;
                labelMax.Content = par.Parameter.MaxValue;
                labelVal.Content = mpara.ValueMeasure;

            }
            else
            {
                labelDesc.Content = "-";
                labelBlocco.Content = "-";
                labelTipo.Content = "-";
                labelConv.Content = "-";
                labelMax.Content = labelVal.Content = labelMin.Content =
                "-";
            }

            // The input box is cleared on every reload, including right after a write.
            txVal.Text = string.Empty;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (list.SelectedValue == null)
                return;
            // The selected name and the typed text are added as a pair, then Execute runs with the
            // flags false, true, true, and the labels are reloaded to read the parameter again.
            Dispaccio.Instance.Plist.Add(list.SelectedValue.ToString(), txVal.Text);
            Dispaccio.Instance.Plist.Execute(false, true, true);
            ReloadVal();
        }
    }
}
