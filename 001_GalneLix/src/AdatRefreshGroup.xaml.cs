/*
 * Refreshes every IRefresh element found among the children of btnAdat whenever btnAdat changes
 * size.
 */
using System.Linq;
using Seltefen.Priv;
using Seltefen.Common;
using Seltefen;
using System.Windows;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per AdatRefreshGroup.xaml
    /// </summary>
    public partial class AdatRefreshGroup : gcBase
    {
        public AdatRefreshGroup()
        {
            

            InitializeComponent();
        }

        
        private void btnAdat_SizeChanged(object sender, SizeChangedEventArgs e)
        {
           var w = new ChildControls();
            var wrap = w.GetChildren(btnAdat, 10);
           // OfType skips children that do not implement IRefresh, and ToList fixes the list
           // before any Refresh call runs.
           var val=wrap.OfType<IRefresh>().ToList();
            foreach (var p in val)
            {
                p.Refresh();
            }
          

        }
    }
}
