using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Carburation line control of the line screens (named MyLine). windowBase hands it the keys
    /// that no map grid took; Space switches the fuel, as on a map grid.
    /// </summary>
    public partial class ucLineControl : UserControl
    {
        public ucLineControl()
        {
            InitializeComponent();
        }

        public void MyChart_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Same as the map grid: the switch command runs on a background STA thread.
                var t = new Thread(() =>
                {
                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=SWITCHGAS");
                });
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
            }
        }
    }
}
