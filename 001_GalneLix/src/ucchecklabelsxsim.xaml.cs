/*
 * A check box with a translated caption that reports each click through the Abilita event as its
 * PIDbitIndex plus the new checked state. Loading runs the user-level setup and Refresh once, and
 * Refresh posts the caption choice to the dispatcher: a TradCode wins, otherwise the caption comes
 * from ParamName plus ".Description".
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace GalneLix
{
    public partial class ucCheckLabelSxSIM : ucBase
    {
        public ucCheckLabelSxSIM()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Identifies which bit this box stands for, and is passed unchanged to every Abilita
        /// subscriber.
        /// </summary>
        public byte PIDbitIndex { set; get; }
        public bool Selection { get; set; }
        public delegate void Trigger(byte PIDbitIndex, bool Abilitation);

        public event Trigger Abilita;
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The loaded flag makes the setup run on the first Loaded event only, since WPF raises
            // Loaded again when the control is re-attached.
            if (!loaded)
            {
                loaded = true;
                System.ComponentModel.DesignerProperties.GetIsInDesignMode(this);
               

                SetUserLevel();
                Refresh();



            }
        }

        public override void Refresh()
        {
            // The work is queued on the UI thread, so Refresh returns before the caption changes.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                VerifyUserLevel();
                if (TradCode != null) lblTitle.TradCode = TradCode;
                else lblTitle.ParamName = ParamName + ".Description";
            }));
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            this.Abilita?.Invoke(PIDbitIndex, CheckBox.IsChecked.Value);
        }
    }
}
