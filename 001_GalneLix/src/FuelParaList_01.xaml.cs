/*
 * Code-behind for a ViewBase view whose constructor only loads its XAML-declared content through
 * InitializeComponent and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;

using Seltefen.Common;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for FuelParaList_01.xaml
    /// </summary>
    public partial class FuelParaList_01 : ViewBase
    {
        #region Constructors

        public FuelParaList_01()
        {
            InitializeComponent();

        }

        #endregion
    }
}
