/*
 * Code-behind for a ViewBase view; the constructor calls InitializeComponent to build the
 * XAML-declared content and does nothing else.
 */
using System.Windows;
using System.Windows.Controls;

using Seltefen.Common;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for LambdaList_01.xaml
    /// </summary>
    public partial class LambdaList_01 : ViewBase
    {
        #region Constructors

        public LambdaList_01()
        {
            InitializeComponent();
        }

        #endregion
    }
}
